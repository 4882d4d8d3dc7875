using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuabeTo.Common.Entities.DTO
{
    /// <summary>
    /// One money or token movement for an investor. Which optional ids are set depends on the
    /// transaction type.
    /// </summary>
    public class InvestorTransactionDTO
    {
        public int Id { get; set; }

        public int InvestorId { get; set; }
        public InvestorDTO Investor { get; set; }

        public int InvestorTransactionTypeId { get; set; }
        public InvestorTransactionTypeDTO InvestorTransactionType { get; set; }

        /// <summary>
        /// Two decimals in the currency given by CurrencyId.
        /// </summary>
        [Column(TypeName = "decimal(18,2)")]
        public decimal TransactionAmount { get; set; }

        public int CurrencyId { get; set; }
        public CurrencyDTO Currency { get; set; }

        /// <summary>
        /// Set only for token transactions. NumberOfTokens goes with it.
        /// </summary>
        public int? TokenId { get; set; }

        public decimal? NumberOfTokens { get; set; }

        /// <summary>
        /// The payment ids are nullable because a transaction uses at most one funding source, and
        /// transfers may use none.
        /// </summary>
        public int? PaymentTypeId { get; set; }

        public int? CryptoWalletId { get; set; }

        public int? PaymentCardId { get; set; }

        public int? BankAccountId { get; set; }

        /// <summary>
        /// Used to identify the investor transferring the funds to another investor
        /// </summary>
        public int? TransferSenderInvestorId { get; set; }
        public InvestorDTO TransferSenderInvestor { get; set; }

        /// <summary>
        /// Field may support more than 1 investor in the future
        /// </summary>
        public int? TransferReceiverInvestorId { get; set; }

        /// <summary>
        /// Separate from TransferReceiverInvestorId. It can name an external recipient record
        /// instead of an investor.
        /// </summary>
        public int? TransferRecipientId { get; set; }

        /// <summary>
        /// Set on a fee row to point at the transaction that caused the fee.
        /// </summary>
        public int? FeeSourceTransactionId { get; set; }

        /// <summary>
        /// The reference field is the bank generated control file number.
        /// </summary>
        public string ReferenceNumber { get; set; }

        /// <summary>
        /// Used so we can retrieve data about the client who's device was used
        /// </summary>
        public string DeviceID { get; set; }

        /// <summary>
        /// Can be for example, the date of the transaction
        /// </summary>
        public DateTime TimeStamp { get; set; }
    }
}
