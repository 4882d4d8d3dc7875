using Newtonsoft.Json;
using System;
using System.Net;

namespace QuabeTo.Common.Entities.Models
{
    public class BankAccountModel
    {
        public int Id { get; set; }

        /// <summary>
        /// Image (thumbnail) picture for bank account
        /// </summary>
        public byte[] LogoPicture { get; set; }
        /// <summary>
        /// The beneficiary, the receiving bank and the intermediary bank each have their own
        /// AddressModel and foreign key.
        /// </summary>
        public string BeneficiaryName { get; set; }
        public int BeneficiaryAddressId { get; set; }
        public AddressModel BeneficiaryAddress { get; set; }
        public string BeneficiaryAccountNumber { get; set; }
        public string BeneficiaryIBANNumber { get; set; }
        public string ReceivingBankName { get; set; }
        public int ReceivingBankAddressId { get; set; }
        public AddressModel ReceivingBankAddress { get; set; }
        public string ReceivingBankABARoutingNumber { get; set; }

        /// <summary>
        /// We have found that this field of the BankAccount is optional, as not all of the senders and receivers
        /// have this in their locality / address.
        /// </summary>
        public string ReceivingBankSWIFTCode { get; set; }

        /// <summary>
        /// BIC (Bank Identifier Code) might make more sense to lose than a SWIFT Code. It is how ever optional and we have found 
        /// that in many cases users do not have this information! Thus in any case wire transfers 
        /// </summary>
        public string ReceivingBankBICCode { get; set; }

        public string IntermediaryBankName { get; set; }
        /// <summary>
        /// This is nullable because an intermediary bank is optional, unlike the two required
        /// address ids above.
        /// </summary>
        public int? IntermediaryBankAddressId { get; set; }
        public AddressModel IntermediaryBankAddress { get; set; }
        public string IntermediaryBankABARoutingNumber { get; set; }
        public string IntermediaryBankSWIFTCode { get; set; }
        public string IntermediaryBankBICCode { get; set; }

        [JsonIgnore]
        public string BankAccountLabelCompact
        {
            get
            {
                // This returns an empty string when the bank address is not loaded. When it is
                // loaded, its Country must also be set, because Country.Name is read directly.
                if (this.ReceivingBankAddress != null)
                {
                    return "<span><b>" + WebUtility.HtmlEncode(this.ReceivingBankName) + "</b>   " + WebUtility.HtmlEncode(this.BeneficiaryAccountNumber) + "  -  " + this.ReceivingBankAddress.Country.Name + "</span>";
                };
                return "";
            }
        }

        /// <summary>
        /// This is set by the storage side; the model does not default it.
        /// </summary>
        public DateTime DateCreated { get; set; }

        public bool IsActive { get; set; }
    }
}
