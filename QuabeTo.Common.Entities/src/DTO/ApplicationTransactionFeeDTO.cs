/*
 * Fee rule for one transaction type in one currency. It has an optional fixed Amount, an optional
 * Percent, and an optional From and To amount range, plus an IsCalculated flag.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuabeTo.Common.Entities.DTO
{
    public class ApplicationTransactionFeeDTO
    {
        public int Id { get; set; }
        public int ApplicationTransactionTypeId { get; set; }
        public ApplicationTransactionTypeDTO ApplicationTransactionType { get; set; }
        public int CurrencyId { get; set; }
        public CurrencyDTO Currency { get; set; }
        [Column(TypeName = "decimal(18,2)")]
        public decimal? Amount { get; set; }
        /// <summary>
        /// decimal(5,2) stores values up to 999.99, with two decimal places.
        /// </summary>
        [Column(TypeName = "decimal(5,2)")]
        public decimal? Percent { get; set; }
        /// <summary>
        /// From and To are both nullable, so either end of the range may be absent.
        /// </summary>
        [Column(TypeName = "decimal(18,2)")]
        public decimal? From { get; set; }
        [Column(TypeName = "decimal(18,2)")]
        public decimal? To { get; set; }
        public bool IsCalculated { get; set; }
    }
}
