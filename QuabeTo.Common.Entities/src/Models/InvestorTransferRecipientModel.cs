/*
 * Transfer recipient with contact details, a notification preference and display helpers that JSON
 * serialization skips. UserName picks either the email or the area code plus phone, depending on
 * the preference. The HTML labels combine UserName with FullName, HTML-encoding each part.
 * FullName is formatted by Helpers using the country's culture, or an empty culture string when no
 * country is set.
 */
using Newtonsoft.Json;
using System;
using System.Net;
using QuabeTo.Common.Utils;
using static QuabeTo.Common.Utils.Enums;

namespace QuabeTo.Common.Entities.Models
{
    public class InvestorTransferRecipientModel
    {
        public int Id { get; set; }
        public int CountryId { get; set; }
        public CountryModel Country { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }

        public NotificationPreferenceType NotificationPreferenceType { get; set; }
        public bool IsActive { get; set; }

        [JsonIgnore]
        public string FullName
        {
            get
            {
                return Helpers.GetFullName(FirstName, LastName, Country != null ? Country.CultureInfo : "");
            }
        }

        [JsonIgnore]
        public string RecipientLabel
        {
            get
            {
                // Without a country the label is empty, even when the name and contact details are
                // known.
                if (Country != null)
                    return "<span><b>" + WebUtility.HtmlEncode(FullName) + "</b><br>" + WebUtility.HtmlEncode(UserName) + "<br>" + WebUtility.HtmlEncode(Country.Name) + "</span>";
                else
                    return "";
            }
        }

        [JsonIgnore]
        public string NameAndEmailLabel
        {
            get
            {
                // Returns the same empty result without a country, although this label does not
                // display the country name.
                if (Country != null)
                    return "<span><b>" + WebUtility.HtmlEncode(FullName) + "</b><br>" + WebUtility.HtmlEncode(UserName) + "</span>";
                else
                    return "";
            }
        }

        [JsonIgnore]
        public string NameInitials
        {
            get
            {
                // Both names must be non-empty; for example, first and last names starting with A
                // and L give AL, while a missing last name gives an empty string.
                if (!String.IsNullOrEmpty(FirstName) && !String.IsNullOrEmpty(LastName) &&
                        FirstName.Length > 0 && LastName.Length > 0)
                    return FirstName[0].ToString() + LastName[0].ToString();
                else
                    return "";
            }
        }

        [JsonIgnore]
        public string FullPhoneNumber
        {
            get
            {
                // Country?. keeps a missing country from throwing, and the phone number is then
                // cleaned without an area code.
                return Helpers.CleanPhoneNumber(Country?.AreaCode + this.PhoneNumber);
            }
        }

        [JsonIgnore]
        public string UserName
        {
            get
            {
                // The SMS branch reads Country.AreaCode directly, so Country must be set for SMS;
                // any preference other than Email or SMS gives an empty string.
                if (NotificationPreferenceType == NotificationPreferenceType.Email)
                    return this.Email;
                else if (NotificationPreferenceType == NotificationPreferenceType.SMS)
                    return Country.AreaCode + this.PhoneNumber;
                else
                    return "";
            }
        }


    }
}
