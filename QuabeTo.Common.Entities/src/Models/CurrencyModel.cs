/*
 * Describes one currency, linked to a country by CountryId and an optional Country object, and
 * builds a display label from its symbol and name.
 */
using Newtonsoft.Json;

namespace QuabeTo.Common.Entities.Models
{
    public class CurrencyModel
    {
        public int Id { get; set; }

        /// <summary>
        /// Code
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Symbol
        /// </summary>
        public string Symbol { get; set; }

        public int CountryId { get; set; }
        public CountryModel Country { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Active Status 
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// JsonIgnore keeps this computed label out of serialized output; it is built again on each
        /// read.
        /// </summary>
        [JsonIgnore]
        public string NameWithSymbol
        {
            get
            {
                // Example: Symbol "$" and Name "US Dollar" give "$ - US Dollar"; a null part
                // becomes empty in string concatenation.
                return Symbol + " - " + Name;
            }
        }
    }
}
