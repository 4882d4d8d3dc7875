using System;

namespace QuabeTo.Common.Entities.DTO
{
    /// <summary>
    /// Stores the number of times an investor transaction failed because of payment method errors only
    /// </summary>
    public class InvestorPaymentFailureDTO
    {
        public int Id { get; set; }

        /// <summary>
        /// There is no navigation property, only ids, so the payment type must be resolved
        /// separately.
        /// </summary>
        public int InvestorId { get; set; }
        public int PaymentTypeId { get; set; }
        /// <summary>
        /// Counts failures for one investor and payment type pair.
        /// </summary>
        public int PaymentFailedCount { get; set; }
        public bool IsLocked { get; set; }
        public DateTime TimeStamp { get; set; }
    }
}
