/*
 * Token price amount in a currency, with a currency-formatted label and a fixed HTML token symbol.
 */
using Newtonsoft.Json;
using QuabeTo.Common.Utils;

namespace QuabeTo.Common.Entities.Models
{
    public class TokenPriceModel
    {

        public decimal Amount { get; set; }
        public CurrencyModel Currency { get; set; }


        [JsonIgnore]
        public string PriceLabel
        {
            get
            {
                // Formats with the culture named by Currency.Country.CultureInfo, so the symbol
                // and separators follow that country; both Currency and its Country must be set.
                return string.Format(
                    System.Globalization.CultureInfo.GetCultureInfo(this.Currency.Country.CultureInfo),
                    "{0:C}",
                    this.Amount);
            }
        }

        [JsonIgnore]
        public string HTMLCoinSymbol
        {
            get
            {
                return "<span>" + Constants.HTML_TOKEN_SYMBOL + "</span>";
            }
        }
    }
}
