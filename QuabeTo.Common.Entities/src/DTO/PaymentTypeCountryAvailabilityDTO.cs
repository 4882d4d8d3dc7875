using System;

namespace QuabeTo.Common.Entities.DTO
{
    /// <summary>
    /// For this country, make this Payment method IgnoreQuerryFilter = false (available for investor's to use)
    /// </summary>
    public class PaymentTypeCountryAvailabilityDTO
    {
        /// <summary>
        /// Each row makes a payment type available in one country.
        /// </summary>
        public int Id { get; set; }

        public int PaymentTypeId { get; set; }
        public PaymentTypeDTO PaymentType { get; set; }

        public int CountryId { get; set; }
        public CountryDTO Country { get; set; }
        public DateTime DateCreated { get; set; }
    }
}
