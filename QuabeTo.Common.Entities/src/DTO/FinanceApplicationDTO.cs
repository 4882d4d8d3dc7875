using System;
using System.ComponentModel.DataAnnotations.Schema;
using static QuabeTo.Common.Utils.Enums;

namespace QuabeTo.Common.Entities.DTO
{
    /// <summary>
    /// A request to borrow money for a finance client. It may later be linked from an inventory
    /// listing.
    /// </summary>
    public class FinanceApplicationDTO : IApplication
    {
        public int Id { get; set; }

        public int ClientId { get; set; }
        public FinanceClientDTO Client { get; set; }

        public string Description { get; set; }

        public string ApplicationLabel { get; set; }

        /// <summary>
        /// Stored with two decimals, so amounts are rounded to cents.
        /// </summary>
        [Column(TypeName = "decimal(18,2)")]
        public decimal AmountToBorrow { get; set; }

        public int CurrencyId { get; set; }
        public CurrencyDTO Currency { get; set; }

        public int CollateralTypeId { get; set; }
        public CollateralTypeDTO CollateralType { get; set; }

        public int ApplicationReasonTypeId { get; set; }
        public ApplicationReasonTypeDTO ApplicationReasonType { get; set; }

        /// <summary>
        /// Nullable, so an application can exist before a listing type is chosen.
        /// </summary>
        public int? ListingTypeId { get; set; }
        public ListingTypeDTO ListingType { get; set; }

        /// <summary>
        /// Number of Months for payment of loan
        /// </summary>
        public int LoanTermNumberOfMonths { get; set; }

        /// <summary>
        /// Four decimal places with one integer digit, so the stored rate must be below 10. For
        /// example, 0.0125 stores 1.25 percent per month.
        /// </summary>
        [Column(TypeName = "decimal(5,4)")]
        public decimal InterestRatePerMonth { get; set; }

        public int RiskFactor { get; set; }

        /// <summary>
        /// This is normalized based bytes on the current risk factor statistics. The UI will not need to calculate the max value.
        /// Values are between 0 to 100.
        /// </summary>
        public string RiskFactorNormalized { get; set; }

        /// <summary>
        /// Can be for example, the date of the application
        /// </summary>
        public DateTime TimeStamp { get; set; }

        public bool IsApproved { get; set; }
    }
}
