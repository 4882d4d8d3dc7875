/*
 * Holds one business client's profile for finance applications: its identity link, industry,
 * company type and size, address, business details, time at the current address, founding month
 * and year, yearly sales in a chosen currency, an optional sales agent and an active flag.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace QuabeTo.Common.Entities.DTO
{
    public class FinanceClientDTO
    {
        public int Id { get; set; }

        public string IdentityId { get; set; }

        public int IndustryTypeId { get; set; }
        public IndustryTypeDTO IndustryType { get; set; }

        public int CompanyTypeId { get; set; }
        public CompanyTypeDTO CompanyType { get; set; }

        public int CompanySizeTypeId { get; set; }
        public CompanySizeTypeDTO CompanySizeType { get; set; }

        public int AddressId { get; set; }
        public AddressDTO Address { get; set; }

        public string BusinessName { get; set; }
        public string BusinessNumber { get; set; }
        public string WebSite { get; set; }
        public string PhoneNumber { get; set; }
        public string Description { get; set; }

        public int MonthsAtCurrentAddress { get; set; }
        public int YearsAtCurrentAddress { get; set; }

        public int MonthEstablished { get; set; }
        public int YearEstablished { get; set; }

        /// <summary>
        /// Stored as decimal(18,2), so the column holds up to 16 digits before the point and 2
        /// after.
        /// </summary>
        [Column(TypeName = "decimal(18,2)")]
        public decimal AvgAnnualSales { get; set; }

        public int CurrencyId { get; set; }
        public CurrencyDTO Currency { get; set; }

        /// <summary>
        /// Nullable, so a client can exist with no sales agent assigned.
        /// </summary>
        public int? SalesAgentId { get; set; }
        public SalesAgentDTO SalesAgent { get; set; }

        public bool IsActive { get; set; }
    }
}
