using Newtonsoft.Json;
using static QuabeTo.Common.Utils.Enums;
using System;

namespace QuabeTo.Common.Entities.Models
{
    /// <summary>
    /// Payment method with its deposit and withdrawal switches.
    /// </summary>
    public class PaymentTypeModel
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public bool IsEnabledForDeposit { get; set; }
        public bool IsEnabledForWithdrawal { get; set; }

        public PaymentTypeCode CodeEnum
        {
            get
            {
                PaymentTypeCode p;
                // A code that does not parse to the enum silently maps to CARD, so a typo
                // looks like a card payment.
                return Enum.TryParse(Code, out p) ? p : PaymentTypeCode.CARD;
            }
        }

        [JsonIgnore]
        public string IconFileName
        {
            get
            {
                // Code must be non-null; the file name uses the lower-cased code.
                return "payment_" + this.Code.ToLower() + ".png";
            }
        }

        public bool IsLockedForUser { get; set; }
        public bool IsEnabledForCountry { get; set; }
    }
}
