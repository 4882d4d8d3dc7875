/*
 * Card type code and name. The image file name lowercases the code, so code AB gives card_ab.png,
 * and Code must be non-null.
 */
using Newtonsoft.Json;
using System;

namespace QuabeTo.Common.Entities.Models
{
    public class PaymentCardTypeModel
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }

        [JsonIgnore]
        public string ImageFileName
        {
            get
            {
                return "card_" + this.Code.ToLower() + ".png";
            }
        }
    }
}
