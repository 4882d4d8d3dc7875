namespace QuabeTo.Common.Entities.DTO
{
    /// <summary>
    /// Sets how many failures a transaction type allows before a lockout, and for how long.
    /// </summary>
    public class InvestorTransactionFailureLimitDTO
    {
        public int Id { get; set; }

        /// <summary>
        /// This identifies "Buy","Sell", "Transfer", "Deposit", "Withdraw" transactions ect...
        /// </summary>
        public InvestorTransactionTypeDTO InvestorTransactionType { get; set; }

        public int MaxFailures { get; set; }

        public bool IsActive { get; set; }

        /// <summary>
        /// Whole hours. For example, 24 locks the account for one day from LockoutDate.
        /// </summary>
        public int LockoutLengthHours { get; set; }
    }
}
