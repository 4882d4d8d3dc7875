/*
 * Provides stateless string, formatting and validation helpers: culture-based name order, case and
 * whitespace clean-up, amount formatting, email and phone checks, and a fixed blocking delay. A
 * formatted phone number only passes IsValidPhoneNumber after CleanPhoneNumber strips its
 * punctuation.
 */
using System;
using System.Linq;
using System.Net.Mail;
using System.Text.RegularExpressions;

namespace QuabeTo.Common.Utils
{
    public static class Helpers
    {
        /// <summary>
        /// Culture "hu" or any "hu-" prefix, in any case, puts the last name first: ("First",
        /// "Last", "hu-HU") gives "Last First"; null parts join as empty, leaving a stray space.
        /// </summary>
        public static string GetFullName(string sFirstName, string sLastName, string cultureInfo)
        {
            if (!String.IsNullOrEmpty(cultureInfo)
                && (cultureInfo.Equals("hu", StringComparison.OrdinalIgnoreCase)
                    || cultureInfo.StartsWith("hu-", StringComparison.OrdinalIgnoreCase)))
            {
                return sLastName + " " + sFirstName; //hungarian names start with last name
            }
            else
            {
                return sFirstName + " " + sLastName; //everything else has first name first
            }
        }

        public static string CapitalizeFirstLetter(string str)
        {
            if (!string.IsNullOrEmpty(str) && str.Length > 0)
            {
                // The whole string is lowered first, so "mcDONALD" becomes "Mcdonald".
                str = str.ToLower();
                if (str.Length > 1)
                    return char.ToUpper(str[0]) + str.Substring(1);

                return char.ToUpper(str[0]).ToString();
            }
            return string.Empty;
        }

        public static string RemoveAllSpaces(string str)
        {
            if (!string.IsNullOrEmpty(str) && str.Length > 0)
                return string.Join("", str.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));

            return string.Empty;
        }

        public static string FormatForUSD(this decimal amount)
        {
            // N2 uses the current culture, so 1234.5 gives "$1,234.50 USD" under en-US but other
            // separators elsewhere.
            return String.Format("${0:N2} USD", amount);
        }

        /// <summary>
        /// Get rid of decimals and use comma separator instead
        /// </summary>
        /// <param name="amount"></param>
        /// <returns></returns>
        public static string FormatTokenAmount(this decimal amount)
        { 
            // N0 rounds rather than truncates: 1234.6 gives "1,235".
            return string.Format("{0:N0}", amount);
        }

        public static bool IsStringEmpty(string sValue)
        {
            return (string.IsNullOrEmpty(sValue) || string.IsNullOrWhiteSpace(sValue));
        }

        /// <summary>
        /// Introduce a fixed delay in processing time to prevent the API from being vulnurable to DOS-type of attacks
        /// </summary>
        public static void DOSGuard()
        {
            // Blocks the calling thread for 2.5 seconds instead of awaiting.
            System.Threading.Thread.Sleep(2500);
        }

        public static string CleanPhoneNumber(string sPhoneNumber)
        {
            return (sPhoneNumber == null ? sPhoneNumber : Regex.Replace(sPhoneNumber, "[^0-9]", String.Empty));
        }

        public static bool IsEmail(string input)
        {
            if (String.IsNullOrWhiteSpace(input)) return false;

            string EmailRegex = @"\b[A-Za-z0-9._%+-]+@[A-Za-z0-9.-]+\.[A-Za-z]{2,}\b";
            return Regex.IsMatch(input, EmailRegex);
        }

        public static bool IsValidEmail(string email)
        {
            if (string.IsNullOrWhiteSpace(email))
                return false;

            try
            {
                var addr = new MailAddress(email);
                return addr.Address == email;
            }
            catch
            {
                return false;
            }
        }

        public static bool IsValidPhoneNumber(string phoneNumber)
        {
            // Optional plus, first digit 1-9, then 9 to 14 more digits, 10 to 15 in all:
            // "+15550100000" passes, "555-010-0000" fails.
            string pattern = @"^\+?[1-9]\d{9,14}$";
            return phoneNumber != null && Regex.IsMatch(phoneNumber, pattern);
        }
    }
}
