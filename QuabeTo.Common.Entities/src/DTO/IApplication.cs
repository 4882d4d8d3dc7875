/*
 * Describes a loan application: the client, the amount and currency to borrow, the term in months,
 * a monthly interest rate, a risk factor, a timestamp and an approval flag.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuabeTo.Common.Entities.DTO
{
    public interface IApplication
    {
        int Id { get; set; }
        int ClientId { get; set; }        
        decimal AmountToBorrow { get; set; }
        /// <summary>
        /// Nullable, so an application may have no listing type.
        /// </summary>
        int? ListingTypeId { get; set; }
        
        int CurrencyId { get; set; }
        int LoanTermNumberOfMonths { get; set; }
        /// <summary>
        /// decimal(5,4) allows one digit before the point and four after, such as 0.0125.
        /// </summary>
        [Column(TypeName = "decimal(5,4)")]
        decimal InterestRatePerMonth { get; set; }
        int RiskFactor { get; set; }
        DateTime TimeStamp { get; set; }
        bool IsApproved { get; set; }
    }
}
