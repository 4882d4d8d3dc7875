using System.ComponentModel.DataAnnotations.Schema;

namespace QuabeTo.Common.Entities.DTO
{
    /// <summary>
    /// Sets the maximum amount of an investor transaction that can be done for a specific payment gateway
    /// </summary>
    public class InvestorTransactionLimitDTO
    {
        public int Id { get; set; }

        public int InvestorTransactionTypeId { get; set; }
        public InvestorTransactionTypeDTO InvestorTransactionType { get; set; }

        public int CurrencyId { get; set; }
        public CurrencyDTO Currency { get; set; }

        /// <summary>
        /// This identifies the interval size like 'Per Week', 'Per Day', ect..
        /// </summary>
        public string IntervalTypeCode { get; set; }

        /// <summary>
        /// This identifies a limit for a criteria. The criteria used depends on the calling application.
        /// </summary>
        public string ContexTypeCode { get; set; }

        /// <summary>
        /// Two decimals. It is the total allowed within one interval.
        /// </summary>
        [Column(TypeName = "decimal(18,2)")]
        public decimal MaxAmount { get; set; }

        public bool IsActive
        {
            get; set;
        }
    }
}
