using System;

namespace QuabeTo.Common.Entities.DTO
{
    /// <summary>
    /// For country we require a billing address for the specified payment method
    /// </summary>
    public class PaymentTypeBillingAddressRequiredInCountryDTO
    {
        public int Id { get; set; }

        public int PaymentTypeId { get; set; }
        public PaymentTypeDTO PaymentType { get; set; }

        public int CountryId { get; set; }
        public CountryDTO Country { get; set; }
        public DateTime DateCreated { get; set; }
    }
}
