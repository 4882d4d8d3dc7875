/*
 * Records a token's price in one currency at a point in time, with a return percentage, linking
 * Token and Currency by both id and navigation object.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuabeTo.Common.Entities.DTO
{
    public class TokenPriceDTO
    {
        public int Id { get; set; }
        public int TokenId { get; set; }
        public TokenDTO Token { get; set; }
        [Column(TypeName = "decimal(18,2)")]
        public decimal Price { get; set; }
        public int CurrencyId { get; set; }
        public CurrencyDTO Currency { get; set; }
        /// <summary>
        /// decimal(5,2) caps values at 999.99 in either sign.
        /// </summary>
        [Column(TypeName = "decimal(5,2)")]
        public decimal ReturnPercent { get; set; }
        public DateTime TimeStamp { get; set; }
    }
}
