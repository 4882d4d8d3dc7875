using System;

namespace QuabeTo.Common.Entities.DTO
{
    /// <summary>
    /// PayPal details for one identity account.
    /// </summary>
    public class PayPalAccountDTO
    {
        public int Id { get; set; }

        public string IdentityId { get; set; }

        public int AccountHomeCountryId { get; set; }
        public CountryDTO AccountHomeCountry { get; set; }

        /// <summary>
        /// Used to fill user's bank account to receive transfer amounts
        /// </summary>
        public string ReceiveFundsLink { get; set; }

        public DateTime DateCreated { get; set; }

        public bool IsActive { get; set; }
    }
}
