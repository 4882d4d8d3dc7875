/*
 * Request for a verification code, with contact details, language, first name and delivery
 * preference. It also carries the requester's device info, app version, IP number and country
 * code.
 */
using static QuabeTo.Common.Utils.Enums;

namespace QuabeTo.Common.Entities.Models
{
    public class RequestVerificationCodeModel
    {
        public string Email { get; set; }
        public string FullPhoneNumber { get; set; }
        public string LangCode { get; set; }
        public string FirstName { get; set; }
        public NotificationPreferenceType NotificationPreferenceType { get; set; }
        public UserDeviceInfoModel DeviceInfo { get; set; }
        public string AppVersion { get; set; }
        public string IPNumber { get; set; }
        public string CountryCode { get; set; }

        /// <summary>
        /// Returns Email for the email preference, FullPhoneNumber for SMS and null otherwise, the
        /// same field choice that NotificationParametersModel.VerifyData checks.
        /// </summary>
        public string GetUserName()
        {
            if (this.NotificationPreferenceType == NotificationPreferenceType.Email)
                return this.Email;
            else if (this.NotificationPreferenceType == NotificationPreferenceType.SMS)
                return this.FullPhoneNumber;
            else
                return null;
        }

    }
}
