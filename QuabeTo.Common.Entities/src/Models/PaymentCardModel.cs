/*
 * Stored payment card with its type, number, expiry, security code and optional billing address,
 * plus display strings that JSON serialization skips. The labels read PaymentCardType and
 * CardNumber exactly as they are set. IsBillignAddressExist looks only at the id, not at the
 * loaded address.
 */
using Newtonsoft.Json;
using System;

namespace QuabeTo.Common.Entities.Models
{
    public class PaymentCardModel
    {
        public int Id { get; set; }
        public int PaymentCardTypeId { get; set; }
        public PaymentCardTypeModel PaymentCardType { get; set; }
        public string CardNumber { get; set; } 
        public string NameOnCard { get; set; } 
        public int ExpMonth { get; set; } 
        public int ExpYear { get; set; } 
        public string SecurityCode { get; set; } 
        public int? BillingAddressId { get; set; }
        public AddressModel BillingAddress { get; set; }
        public bool IsDebit { get; set; } 
        public DateTime DateCreated { get; set; }
        public DateTime DateLastModified { get; set; }

        [JsonIgnore]
        public string ExpDateLabel
        {
            get
            {
                // There is no zero padding, so a single-digit month stays one digit; for example,
                // month 3 with year 28 gives 3/28.
                return this.ExpMonth.ToString() + "/" + this.ExpYear.ToString();
            }
        }

        [JsonIgnore]
        public string CardDisplayLabel
        {
            get
            {
                // Shows at most the last four characters of the stored number after the asterisks;
                // a missing type or number gives an empty label.
                if (this.PaymentCardType != null && this.CardNumber!=null)
                    return this.PaymentCardType.Code + (this.IsDebit ? " DEBIT " : " ") + " ***" + (this.CardNumber.Length <= 4 ? this.CardNumber : CardNumber.Substring(CardNumber.Length - 4));
                else
                    return "";
            }
        }

        public bool IsBillignAddressExist
        {
            get
            {
                // True whenever an id is set, even if the BillingAddress object itself is not
                // loaded.
                return this.BillingAddressId.HasValue;
            }
        }
    }
}
