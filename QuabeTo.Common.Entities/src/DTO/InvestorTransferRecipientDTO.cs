using System.ComponentModel.DataAnnotations.Schema;
using static QuabeTo.Common.Utils.Enums;

namespace QuabeTo.Common.Entities.DTO
{
    /// <summary>
    /// A saved transfer recipient belonging to an investor.
    /// </summary>
    public class InvestorTransferRecipientDTO
    {
        public int Id { get; set; }

        public int InvestorId { get; set; }
        public InvestorDTO Investor { get; set; }

        public int CountryId { get; set; }
        public CountryDTO Country { get; set; }

        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }

        /// <summary>
        /// Must hold an enum name such as Email or SMS. Any other value makes UserName empty.
        /// </summary>
        public string NotificationPreferenceType { get; set; }

        public bool IsActive { get; set; }

        /// <summary>
        /// Not saved to database. Indicates the members email or mobile phone number for communications. 
        /// </summary>
        [NotMapped]
        public string UserName
        {
            // Email returns the email address. SMS returns the area code followed by the
            // number, for example "1" + "5550100". If Country is not loaded, only the number is
            // returned.
            get
            {
                if (NotificationPreferenceType == QuabeTo.Common.Utils.Enums.NotificationPreferenceType.Email.ToString())
                    return Email;
                else if (NotificationPreferenceType == QuabeTo.Common.Utils.Enums.NotificationPreferenceType.SMS.ToString())
                    return Country?.AreaCode + PhoneNumber;
                else
                    return "";

            }
        }
    }
}
