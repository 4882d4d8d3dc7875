using Newtonsoft.Json;
using System;

namespace QuabeTo.Common.Entities.Models
{
    public class CryptoWalletModel
    {
        public int Id { get; set; }
        /// <summary>
        /// This links the wallet to the identity user; it is a string key, matching the identity
        /// store ids.
        /// </summary>
        public string IdentityId { get; set; }
        public CryptoTypeModel CryptoType { get; set; }
        public string Address { get; set; }

        /// <summary>
        /// This is the ENS name for the crypto wallet.
        /// </summary>
        public string ENS { get; set; }
        /// <summary>
        /// This holds raw image bytes and is serialized with the model, unlike the JsonIgnore
        /// labels.
        /// </summary>
        public byte[] QRCode { get; set; }

        /// <summary>
        /// Whether this object is active ...
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// Embebed in the QR code (of course it is in a different encrypted format in the QR code for enhanced security)
        /// is the following information which is used to link this traditional crypto wallet to the DLT-Network.
        /// 
        /// "'Address'-'(int) CryptoTypeModel.Id'-'(int) - CryptoWalletModel.Id'"
        /// 
        /// ei ... e959442c58856c86b3f0b9c728fd9de6bb3c14cb1efc6c22300e788a700a8397-130-43
        /// </summary>



        [JsonIgnore]
        public string AddressDisplayLabel
        {
            get
            {                
                // A null address yields an empty label rather than an exception.
                if (this.Address != null) 
                {
                    return this.Address;
                }
                return "";
            }
        }
        /// <summary>
        /// This property has no JsonIgnore, so unlike AddressDisplayLabel it is sent to clients.
        /// </summary>
        public string AddressDisplayLabelShort
        {
            get
            {
                if (this.Address != null)
                {
                    var addLen = this.Address.Length;
                    // This keeps at most the first 10 characters and always appends " ***". For
                    // example, a 64-character address shows its first 10 characters plus " ***",
                    // and a 6-character one shows whole plus " ***".
                    return (addLen <= 10 ? this.Address : this.Address.Substring(0, 10)) + " ***";
                }
                return "";
            }
        }

        public DateTime DateCreated { get; set; }
    }
}
