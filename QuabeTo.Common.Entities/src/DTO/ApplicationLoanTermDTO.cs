/*
 * One selectable loan term in a currency: a month count, a monthly interest rate, a display label
 * and an active flag.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace QuabeTo.Common.Entities.DTO
{
    public class ApplicationLoanTermDTO
    {
        public int Id { get; set; }
        public int CurrencyId { get; set; }
        public CurrencyDTO Currency { get; set; }
        public int NumberOfMonths { get; set; }
        /// <summary>
        /// decimal(5,4) keeps four decimal places, so the largest rate it stores is 9.9999.
        /// </summary>
        [Column(TypeName = "decimal(5,4)")]
        public decimal InterestPerMonth { get; set; }
        public string Label { get; set; }
        public bool IsActive { get; set; }
    }
}
