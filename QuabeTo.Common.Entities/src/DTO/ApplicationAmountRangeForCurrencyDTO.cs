/*
 * Amount bounds and step size for applications in one currency, which is linked by id.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace QuabeTo.Common.Entities.DTO
{
    public class ApplicationAmountRangeForCurrencyDTO
    {
        public int Id { get; set; }
        public int CurrencyId { get; set; }
        public CurrencyDTO Currency { get; set; }
        /// <summary>
        /// decimal(18,0) has no scale, so MinAmount, MaxAmount and Increments store whole amounts
        /// only.
        /// </summary>
        [Column(TypeName = "decimal(18,0)")]
        public decimal MinAmount { get; set; }
        [Column(TypeName = "decimal(18,0)")]
        public decimal MaxAmount { get; set; }
        [Column(TypeName = "decimal(18,0)")]
        public decimal Increments { get; set; }
    }
}
