/*
 * Request for a password reset code, carrying contact details, language, first name and the
 * delivery preference.
 */
using static QuabeTo.Common.Utils.Enums;

namespace QuabeTo.Common.Entities.Models
{
    public class RequestPasswordResetCodeModel
    {
        public string Email { get; set; }
        public string FullPhoneNumber { get; set; }
        public string LangCode { get; set; }
        public string FirstName { get; set; }
        public NotificationPreferenceType NotificationPreferenceType { get; set; }
        /// <summary>
        /// Picks the identifier by preference: Email for email, FullPhoneNumber for SMS, and null
        /// for any other value, so callers must handle a null result.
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
