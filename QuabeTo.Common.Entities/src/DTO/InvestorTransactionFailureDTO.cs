/*
 * Tracks failed attempts by one investor at one transaction type, with a lock flag and an optional
 * lockout time.
 */
using System;

namespace QuabeTo.Common.Entities.DTO
{
    public class InvestorTransactionFailureDTO
    {
        public int Id { get; set; }

        public int InvestorId { get; set; }

        public int InvestorTransactionTypeId { get; set; }
        public InvestorTransactionTypeDTO InvestorTransactionType { get; set; }

        /// <summary>
        /// Number of consecutive failures
        /// </summary>
        public int FailedCount { get; set; }
        public bool IsLocked { get; set; }
        /// <summary>
        /// Nullable, so it can stay empty while no lockout is set.
        /// </summary>
        public DateTime? LockoutDate { get; set; }
    }
}
