using static QuabeTo.Common.Utils.Enums;

namespace QuabeTo.Common.Entities.Models
{
    public class InvestorModel
    {
        /// <summary>
        /// Id is the investor key, while IdentityId links to the identity user.
        /// </summary>
        public int Id { get; set; }
        public string IdentityId { get; set; }
        /// <summary>
        /// This is nullable because an investor may exist before an address is recorded.
        /// </summary>
        public int? AddressId { get; set; }
        public AddressModel Address { get; set; }

        public int CountryId { get; set; }

        public CountryModel Country { get; set; }

        /// <summary>
        /// The notification preference of the user.
        /// </summary>
        public NotificationPreferenceType NotificationPreferenceType { get; set; }

        /// <summary>
        /// If this investor object is no longer in use, IsActive value is set to false
        /// </summary>
        public bool IsActive { get; set; }

        
    }
}
