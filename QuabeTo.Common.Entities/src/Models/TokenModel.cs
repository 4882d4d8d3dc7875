/*
 * Token issue data: the industry type, the maximum number of tokens issued, a price and an active
 * flag.
 */
using Newtonsoft.Json;
using System;
using QuabeTo.Common.Utils;

namespace QuabeTo.Common.Entities.Models
{
    public class TokenModel
    {
        public int Id { get; set; }
        public IndustryTypeModel IndustryType { get; set; }

        public int MaxNumberOfTokenIssue { get; set; }
        public TokenPriceModel Price { get; set; }

        [JsonIgnore]
        public string CoinFileName
        {
            get
            {
                // Both icon names lowercase IndustryType.Code, so IndustryType and its code must
                // be set; for example, code AB gives coin_ab.png and coinstack_ab.png.
                return "coin_" + this.IndustryType.Code.ToLower() + ".png";
            }
        }

        [JsonIgnore]
        public string CoinStackIcon
        {
            get
            {
                return "coinstack_" + this.IndustryType.Code.ToLower() + ".png";
            }
        }

        public bool IsActive { get; set; }
    }
}
