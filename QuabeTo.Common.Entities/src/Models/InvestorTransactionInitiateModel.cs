using static QuabeTo.Common.Utils.Enums;

namespace QuabeTo.Common.Entities.Models
{
    /// <summary>
    /// This is the input model for a new INVESTOR transactions.
    /// </summary>
    public class InvestorTransactionInitiateModel
    {
        /// <summary>
        /// This decides which of the optional ids below are relevant to the request.
        /// </summary>
        public InvestorTransactionTypeCode InvestorTransactionTypeCode { get; set; }

        /// <summary>
        /// This is a cash amount in the currency given by CurrencyId.
        /// </summary>
        public decimal Amount { get; set; }

        /// <summary>
        /// This is nullable and may be omitted.
        /// </summary>
        public int? CurrencyId { get; set; }


        /// <summary>
        /// This is 0 when the request is not about a token.
        /// </summary>
        public int TokenId { get; set; }

        /// <summary>
        /// This is what is mandatory if the transaction type code is TokenPurchase
        /// </summary>
        public decimal NumOfTokens { get; set; }

        /// <summary>
        /// This is the amount of crypto that is needed. This value will only be considered if the WithdrawalTypeCode 
        /// is CryptoWithdrawal.
        /// </summary>
        public decimal CryptoAmountNeeded { get; set; }

        /// <summary>
        /// The payment mode that is either CreditCard, Crypto or BankAccount.
        /// </summary>
        public PaymentTypeCode PaymentTypeCode { get; set; }

        /// <summary>
        /// This is read alongside CryptoAmountNeeded; the crypto amount matters only for a crypto
        /// withdrawal.
        /// </summary>
        public WithdrawalTypeCode WithdrawalTypeCode { get; set; }
                                
        /// <summary>
        /// Only one of the wallet, card, bank or transfer ids is expected, chosen by the payment or
        /// withdrawal type.
        /// </summary>
        public int? CryptoWalletId { get; set; }

        public int? PaymentCardId { get; set; }
        public int? BankAccountId { get; set; }

        /// <summary>
        /// This is the id of the Interact Account 
        /// </summary>
        public int? TransferRecipientId { get; set; }

        /// <summary>
        /// Transfers should be linked by the ReferenceNumber.
        /// </summary>
        public string ReferenceNumber { get; set; }

        /// <summary>
        /// This is the token coupon code that should be used towards processing the transaction request.
        /// </summary>
        public string TokenCouponCode { get; set; }

        /// <summary>
        /// This is device and client details for the request, in the same shape used at
        /// registration.
        /// </summary>
        public UserDeviceInfoModel DeviceInfo { get; set; }

        /// <summary>
        /// The version of the app - for example it is 1.0.2024.1 for current version.
        /// </summary>
        public string AppVersion { get; set; }

        /// <summary>
        /// This is the public IP number from the device that is registering the application.
        /// </summary>
        public string IPNumber { get; set; }
    }
}
