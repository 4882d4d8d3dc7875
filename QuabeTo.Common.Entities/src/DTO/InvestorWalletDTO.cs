/*
 * Holds one investor's cash balance in one currency, with the time it last changed.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuabeTo.Common.Entities.DTO
{
    public class InvestorWalletDTO
    {
        public int Id { get; set; }

        public int InvestorId { get; set; }
        public InvestorDTO Investor { get; set; }

        public int CurrencyId { get; set; }
        public CurrencyDTO Currency { get; set; }

        /// <summary>
        /// Stored as decimal(18,2), so the balance keeps two places after the point.
        /// </summary>
        [Column(TypeName = "decimal(18,2)")]
        public decimal CashAmount { get; set; }

        public DateTime DateLastModified { get; set; }
    }
}
