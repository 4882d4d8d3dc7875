/*
 * Holds an investor's profile: an identity link, an optional address (AddressId is nullable), a
 * required country and currency, a notification preference name and an active flag.
 */
namespace QuabeTo.Common.Entities.DTO
{
    public class InvestorDTO
    {
        public int Id { get; set; }

        public string IdentityId { get; set; }

        public int? AddressId { get; set; }
        public AddressDTO Address { get; set; }

        public int CountryId { get; set; }
        public CountryDTO Country { get; set; }

        public int CurrencyId { get; set; }
        public CurrencyDTO Currency { get; set; }

        public string NotificationPreferenceType { get; set; }

        public bool IsActive { get; set; }
    }
}
