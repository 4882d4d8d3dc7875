/*
 * Gathers what is shown about a customer: names, contact details, country, address, language,
 * notification preference, and account state such as last login, device verification and lock.
 */
using static QuabeTo.Common.Utils.Enums;
using System;

namespace QuabeTo.Common.Entities.Models
{
    public class CustomerInfoModel
    {
        /// <summary>
        /// FullName is stored beside FirstName and LastName; nothing here keeps the three in step.
        /// </summary>
        public string FullName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        /// <summary>
        /// Being a DateTime, this holds DateTime.MinValue when never set.
        /// </summary>
        public DateTime LastLogin { get; set; }
        public bool DeviceVerified { get; set; }
        public bool AccountLocked { get; set; }
        public AddressModel Address { get; set; }
        public CountryModel Country { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public string LangCode { get; set; }

        /// <summary>
        /// The notification preference of the user.
        /// </summary>
        public NotificationPreferenceType NotificationPreferenceType { get; set; }
    }
}
