using Newtonsoft.Json;
using System;
using System.Net;

namespace QuabeTo.Common.Entities.Models
{
    /// <summary>
    /// Supported Model for Address
    /// </summary>
    public class AddressModel
    {
        public int Id { get; set; }

        /// <summary>
        /// Formerly known as the Addressed Into
        /// </summary>
        public int CountryId { get; set; }
        public CountryModel Country { get; set; }

        /// <summary>
        /// Formerly known as Addressed To, this represents the City
        /// </summary>
        public string City { get; set; }

        /// <summary>
        /// Formaly known as the addressed in, this is the user entered state name only in cases where
        /// the State existed, but the user could not find the specific state in the 
        /// database. 
        /// 
        /// We need to keep this column in the database so that we can introduce the state names into
        /// the database and later persist them to the State table.
        /// 
        /// Notice that for consistency we will try to mirror the way the State Name column has been
        /// implemented in the database.
        /// </summary>
        public string StateNameEntered { get; set; }

        /// <summary>
        /// We are not going to use this field for the forseeable future, as we only care about cities 
        /// for now.
        /// 
        /// Formerly Addressed In
        /// </summary>
        public Nullable<int> StateId { get; set; }
        public StateModel State { get; set; }

        /// <summary>
        /// Formaly known as Addressed On, this is street number and street name in one field
        /// </summary>
        public string StreetAddress { get; set; }

        /// <summary>
        /// formerly known as Addressed At
        /// </summary>
        public string ZipCode { get; set; }

        /// <summary>
        /// formerly known as Addressed Care Of.
        /// </summary>
        public string UnitNumber { get; set; }

        /// <summary>
        /// JsonIgnore keeps these computed labels out of serialized payloads, so clients never
        /// receive HTML markup as data.
        /// </summary>
        [JsonIgnore]
        public string AddressLabel
        {
            get
            {
                // Requires Country to be loaded, because Country.Name is read without a null
                // check. State is optional and is skipped with its comma when absent. A missing
                // UnitNumber adds nothing, but the space after StreetAddress is always written.
                return "<span>" + WebUtility.HtmlEncode(this.StreetAddress) + (" ") + (string.IsNullOrEmpty(this.UnitNumber) ? "" : WebUtility.HtmlEncode(this.UnitNumber))
                                + "<br>" + WebUtility.HtmlEncode(this.City) + ", " + (this.State != null ? this.State.Name + ", " : "") + WebUtility.HtmlEncode(this.ZipCode) + " " + this.Country.Name + "</span>";
            }
        }

        [JsonIgnore]
        public string AddressLabel2
        {
            get
            {
                // Requires StreetAddress, City, ZipCode and Country to be set, since each has
                // ToUpper called on it. When State is null, the null-conditional yields null,
                // which concatenates as empty text. The result then reads "CITY,  ZIP" with the
                // comma and both spaces kept.
                return WebUtility.HtmlEncode(this.StreetAddress.ToUpper()) + "<br />" + WebUtility.HtmlEncode(this.City.ToUpper())
                        + ", " + this.State?.LocalizedName.ToUpper() + " " + WebUtility.HtmlEncode(this.ZipCode.ToUpper()) + "<br />" + this.Country.LocalizedName.ToUpper()
                        ;
            }
        }

        [JsonIgnore]
        public string AddressLabel3
        {
            get
            {
                // This is the same as AddressLabel2 without the country line, so Country may be
                // null here. StreetAddress, City and ZipCode must still be non-null.
                return WebUtility.HtmlEncode(this.StreetAddress.ToUpper()) + "<br />" + WebUtility.HtmlEncode(this.City.ToUpper())
                        + ", " + this.State?.LocalizedName.ToUpper() + " " + WebUtility.HtmlEncode(this.ZipCode.ToUpper())
                        ;
            }
        }

        [JsonIgnore]
        public string AddressLabelCompact
        {
            get
            {
                // This is a plain-text form for non-HTML output, which is why it uses
                // Environment.NewLine instead of a br tag. Country must be loaded. When State is
                // present, its ", " is followed by one more space before the zip.
                return this.StreetAddress + ((" ") + (string.IsNullOrEmpty(this.UnitNumber) ? "" : this.UnitNumber))
                        + ", " + this.City + " " + (this.State != null ? this.State.Name + ", " : "") + " " + this.ZipCode
                        + Environment.NewLine + this.Country.Name
                        ;
            }
        }

        /// <summary>
        /// These flags are serialized with the address; the model itself does nothing with them.
        /// </summary>
        public bool IsBeingUsed { get; set; }
        public bool IsUserPrimaryAddress { get; set; }

    }
}
