using Newtonsoft.Json;
using System;
using static QuabeTo.Common.Utils.Constants;

namespace QuabeTo.Common.Entities.Models
{
    /// <summary>
    /// A supported crypto type on the platform.
    /// </summary>
    public class CryptoTypeModel
    {
        /// <summary>
        /// This is the key referenced as CryptoTypeModel.Id in the wallet QR payload.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// This is the Code for the crypto currency - in most cases it is the 3 letter symbol code (BTC) for the 
        /// most known cryptos (with the exception of the Etherium crypto currency)
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// This is the Crypto Name (ei. BitCoin)
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// This is the Crypto Symbol (ei Ethereum symbol is "Ξ" or alternatively this could be
        /// "ETH", which is also the value of the "Code" field on the object.
        /// </summary>
        public string Symbol { get; set; }

        /// <summary>
        /// Whether it is activated ...
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// The exchange rate is based on the <see cref="TokenExchangeRateModel.UsdValue"/> corresponding to the 
        /// Crypto asset.
        /// </summary>
        public decimal ExchangeRate { get; set; }

        /// <summary>
        /// Displaylabel for the object.
        /// 
        /// Example: Ether (Ξ*) (when the Ether symbol is UTF8 encoded)
        /// </summary>
        [JsonIgnore]
        public string DisplayLabel
        {
            get
            {
                // Example: Name "Ether" with Symbol "Ξ" gives "Ether  (Ξ)", with two spaces before
                // the bracket.
                return Name + "  (" + Symbol + ")";
            }
        }

        [JsonIgnore]
        public string ImageFileName
        {
            get
            {
                // Code must be non-null; "BTC" gives "crypto_btc.png". Image assets must follow
                // this lowercase naming.
                return "crypto_" + Code.ToLower() + ".png";
            }
        }
    }
}
