/*
 * A PayPal account owned by an identity id, with its home country by id, a receive-funds link, a
 * creation date and an active flag.
 */
using System;
using QuabeTo.Common.Entities.DTO;

namespace QuabeTo.Common.Entities.Models
{
    public class PayPalAccountModel
    {
        public int Id { get; set; }
        public string IdentityId { get; set; }
        public int AccountHomeCountryId { get; set; }
        public CountryModel AccountHomeCountry { get; set; }
        public string ReceiveFundsLink { get; set; }
        public DateTime DateCreated { get; set; }
        public bool IsActive { get; set; }
    }
}
