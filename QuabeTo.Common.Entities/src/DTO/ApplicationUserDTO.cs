/*
 * Extends the ASP.NET Core Identity user with name, country, language, a stored picture and a PIN
 * with failure counting. Lock state and remaining attempts are both derived from PINFailedCount
 * compared against Constants.MAX_PIN_FAILS. The full phone number joins the country area code to
 * Identity's PhoneNumber and passes the result through Helpers.CleanPhoneNumber.
 */
using QuabeTo.Common.Utils;
using Microsoft.AspNetCore.Identity;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace QuabeTo.Common.Entities.DTO
{
    public class ApplicationUserDTO : IdentityUser
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public int CountryId { get; set; }
        /// <summary>
        /// NotMapped, so the entity mapping does not persist Country; it must be set separately for
        /// FullPhoneNumber to include an area code.
        /// </summary>
        [NotMapped]
        public CountryDTO Country { get; set; }
        public DateTime DateCreated { get; set; }
        public bool InternalUser { get; set; }
        public string LanguageCode { get; set; }
        public byte[] Picture { get; set; }
        public string PictureURL
        {
            get
            {
                // A null Picture, or any failure while converting it, falls through to the
                // empty-string return.
                if (Picture != null)
                {
                    try
                    {
                        string imagePath = System.Convert.ToBase64String(this.Picture);
                        return string.Format("data:image/jpg;base64,{0}", imagePath);
                    }
                    catch { }
                }
                return "";
            }
        }
        public string PIN { get; set; }

        public int PINFailedCount { get; set; }
        /// <summary>
        /// Locked once the failure count reaches the limit; for example, with a limit of 3, counts
        /// of 3 and above lock.
        /// </summary>
        public bool IsPINLocked { get { return this.PINFailedCount >= Constants.MAX_PIN_FAILS; } }
        public int NumOfPINAttempsLeft {
            get
            {
                // number of PIN attemps left before lock
                return Math.Max(0, Constants.MAX_PIN_FAILS - this.PINFailedCount); 
            }
        }


        [NotMapped]
        public bool IsAccountLocked { get; set; }
        [NotMapped]
        public string FullPhoneNumber
        {
            get
            {
                return Helpers.CleanPhoneNumber(Country?.AreaCode + this.PhoneNumber);
            }
        }
    }
}
