using System.ComponentModel.DataAnnotations.Schema;

namespace QuabeTo.Common.Entities.DTO
{
    /// <summary>
    /// A fee rule for a transaction type and currency, selected by a context code.
    /// </summary>
    public class InvestorTransactionFeeDTO
    {
        public int Id { get; set; }

        public int InvestorTransactionTypeId { get; set; }
        public InvestorTransactionTypeDTO InvestorTransactionType { get; set; }

        /// <summary>
        /// This identifies a fee application for a criteria. The criteria used depends on the calling application. For instance the INV contrex type name is "ForTransfer" which indicates a fee applies for a transfer. These values are stored in a contex type table.
        /// </summary>
        public string ContexTypeCode { get; set; }

        public int CurrencyId { get; set; }
        public CurrencyDTO Currency { get; set; }

        /// <summary>
        /// If this value is non-zero, then Percent and From values will not be used.
        /// </summary>
        [Column(TypeName = "decimal(18,2)")]
        public decimal? Amount { get; set; }

        /// <summary>
        /// Ten decimal places. For example, 0.015 on 2000.00 gives 30.00.
        /// </summary>
        [Column(TypeName = "decimal(20,10)")]
        public decimal? Percent { get; set; }

        /// <summary>
        /// This is the smallest amount used to calulate a fee. For instance, a fee of $1.45 is taken on any amount greater than $1000.
        /// If this value is zero, it is ignored.
        /// </summary>
        [Column(TypeName = "decimal(18,2)")]
        public decimal? From { get; set; }

        /// <summary>
        /// This is the largest amount used to calulate a fee. For instance, a fee of $0.90 is taken on any amount less than $90000.
        /// This value is exclusive. 
        /// If this value is zero, it is ignored and all amounts greater or equal to the From value will qualify for this fee.
        /// </summary>
        [Column(TypeName = "decimal(18,2)")]
        public decimal? To { get; set; }

        public bool IsActive { get; set; }
    }
}
