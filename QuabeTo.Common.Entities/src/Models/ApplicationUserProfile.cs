/*
 * Carries an app user's profile: name, phone, country id, address, language, notification
 * preference, device details, app version and IP number, with no logic of its own.
 */
using static QuabeTo.Common.Utils.Enums;

namespace QuabeTo.Common.Entities.Models
{
    /// <summary>
    /// This is the Entitiy class for the App Client Profile
    /// </summary>
    public class ApplicationUserProfile
    {
        public string Id { get; set; }
        public int CountryId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PhoneNumber { get; set; }
        /// <summary>
        /// The label properties of AddressModel read Country.Name, so Country must be set on this
        /// address before those labels are used.
        /// </summary>
        public AddressModel Address { get; set; }
        public string LanguageCode { get; set; }
        public NotificationPreferenceType NotificationPreferenceType { get; set; }
        public UserDeviceInfoModel DeviceInfo { get; set; }
        public string AppVersion { get; set; }
        public string IPNumber { get; set; }

    }
}
