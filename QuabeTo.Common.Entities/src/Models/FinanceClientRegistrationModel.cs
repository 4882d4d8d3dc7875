namespace QuabeTo.Common.Entities.Models
{
    public class FinanceClientRegistrationModel
    {
        public int Id { get; set; }
        /// <summary>
        /// These four ids refer to lookup tables; the model holds only the keys.
        /// </summary>
        public int LeadTypeId { get; set; }
        public int IndustryTypeId { get; set; }
        public int CompanyTypeId { get; set; }
        public int CompanySizeTypeId { get; set; }
        public string BusinessName { get; set; }
        public string BusinessNumber { get; set; }
        public string WebSite { get; set; }
        public string Description { get; set; }
        public AddressModel Address { get; set; }
        /// <summary>
        /// Months and years at the address are separate fields. Presumably together they give the
        /// total time, such as 2 years and 3 months.
        /// </summary>
        public int MonthsAtCurrentAddress { get; set; }
        public int YearsAtCurrentAddress { get; set; }

        /// <summary>
        /// Month of Establishment for the corporation.
        /// </summary>
        public int MonthEstablished { get; set; }

        /// <summary>
        /// Year of Establishment for the corporation.
        /// </summary>
        public int YearEstablished { get; set; }

        /// <summary>
        /// Annual Sales for the last 12 months.
        /// </summary>
        public decimal AvgAnnualSales { get; set; }

        /// <summary>
        /// Currency used for <see cref="AvgAnnualSales"/>
        /// </summary>
        public int CurrencyId { get; set; }

        /// <summary>
        /// This is stored as entered, without the dial-code prefixing used for user registration.
        /// </summary>
        public string PhoneNumber { get; set; }
    }
}
