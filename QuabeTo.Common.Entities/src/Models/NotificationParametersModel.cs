/*
 * Notification contact data whose required field is checked by VerifyData against the chosen
 * preference.
 */
using Newtonsoft.Json;
using static QuabeTo.Common.Utils.Enums;
using System;

namespace QuabeTo.Common.Entities.Models
{
    public class NotificationParametersModel
    {
        public string Email { get; set; }
        public string FullPhoneNumber { get; set; }
        public NotificationPreferenceType NotificationPreferenceType { get; set; }

        /// <summary>
        /// Throws when the field the preference needs is null or empty, for example SMS with no
        /// FullPhoneNumber. Otherwise, including for any other preference, it returns true, so it
        /// never returns false.
        /// </summary>
        public bool VerifyData()
        {
            if (NotificationPreferenceType == NotificationPreferenceType.Email && String.IsNullOrEmpty(Email))
                throw new Exception("Missing email value in RequestVerificationCodeModel");
            if (NotificationPreferenceType == NotificationPreferenceType.SMS && String.IsNullOrEmpty(FullPhoneNumber))
                throw new Exception("Missing phone number value in RequestVerificationCodeModel");
            return true;
        }
    }
}
