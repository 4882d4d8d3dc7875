using QuabeTo.Common.Utils;
using static QuabeTo.Common.Utils.Enums;


namespace QuabeTo.Common.Entities.Models
{
    /// <summary>
    /// This is the Application Model for an application user.
    /// </summary>
    public class ApplicationUserRegistrationModel
    {
        public string Id { get; set; }
        public string UserName { get; set; }

        /// <summary>
        /// Being a foreign key
        /// </summary>
        public int CountryId { get; set; }
        /// <summary>
        /// Country must be populated, not just CountryId, for FullPhoneNumber to include the dial
        /// code.
        /// </summary>
        public CountryModel Country { get; set; }

        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }


        /// <summary>
        /// You want to make sure that in this field, the person entered the mobile number without the
        /// area code. So for example the person living in the US, could enter a US Mobile Number here, such as 512-555-5555, 
        /// however the area code will be 1 for the US, so the fill phone number will be 1 +512-555-5555.
        /// 
        /// Now this is a system requirement. The user can format his mobile number however they like, 
        /// using different types of formatting (including '-', '(', ')', ' ', etc).We will always remove 
        /// any of these formatting tags before the value is passed to us.
        ///
        /// In this case, the fields 'PhoneNumber' and the 'CountryCode' are mandatory at all times.
        ///
        /// Validation on the phone number on the mobile app should occur against the specific 
        /// format for that country. The country specific phone number formattings are all
        /// implemented behind the scenes on the application client. This information just to 
        /// make sure you are well aware of what is going on.

        ///  Note that a lot of times te values PhoneNumber and CountryCode are two different entities, how ever
        ///  in this case they are somehow linked.Example: mobile number 512-555-5555, and he country code 1 (USA)

        /// This approach and pattern will be very similar at the Cloud Level for the DST, and the Local
        /// and Partners Levels for the DLT
        /// </summary>
        public string PhoneNumber { get; set; }

        public string FullPhoneNumber
        {
            get
            {

                // The country dial code is prefixed before cleaning, so a US number "512-555-5555"
                // with AreaCode "1" becomes the cleaned form of "1512-555-5555". When Country is
                // null, only the local number is cleaned.
                return Common.Utils.Helpers.CleanPhoneNumber(this.Country?.AreaCode + this.PhoneNumber);
            }
        }
        /// <summary>
        /// Both password fields travel together. Nothing in this model compares them.
        /// </summary>
        public string Password { get; set; }
        public string ConfirmPassword { get; set; }
        public AddressModel Address { get; set; }
        public string LanguageCode { get; set; }

        /// <summary>
        /// You can ignore this for now!
        /// </summary>
        public string UserRole { get; set; }

        /// <summary>
        /// You can ignore this for now!
        /// </summary>
        public string PIN { get; set; }

        /// <summary>
        /// This is device details captured at registration, the same shape used by the event log
        /// and the transaction request.
        /// </summary>
        public UserDeviceInfoModel DeviceInfo { get; set; }

        /// <summary>
        /// The version of the app - for example it is 1.0.2024.1 for current version.
        /// </summary>
        public string AppVersion { get; set; }

        /// <summary>
        /// This is the public IP number from the device that is registering the application.
        /// </summary>
        public string IPNumber { get; set; }

        /// <summary>
        /// The notification preference of the user.
        /// </summary>
        public NotificationPreferenceType NotificationPreferenceType { get; set; }

    }
}
