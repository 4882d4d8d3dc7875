/*
 * Each row pairs an investor transaction with a status type and a time stamp, so one transaction
 * can have many status rows over time.
 */
using System;

namespace QuabeTo.Common.Entities.DTO
{
    public class InvestorTransactionStatusDTO
    {
        public int Id { get; set; }

        public int InvestorTransactionId { get; set; }
        public InvestorTransactionDTO InvestorTransaction { get; set; }

        public int TransactionStatusTypeId { get; set; }
        public TransactionStatusTypeDTO TransactionStatusType { get; set; }
        public DateTime TimeStamp { get; set; }
    }
}
