using Newtonsoft.Json;
using QuabeTo.Common.Utils;
using static QuabeTo.Common.Utils.Enums;
using System;

namespace QuabeTo.Common.Entities.Models
{
    /// <summary>
    /// This is a light transaction model
    /// </summary>
    public class InvestorTransactionModelLight
    {
        /// <summary>
        /// One of these InvestorTransactionTypeCode.enum { Deposit, TokenPurchase, Withdrawal, TransferSend, TransferReceive, TokenSend, TokenReceive }
        /// </summary>
        public string TransactionTypeCode { get; set; }
        /// <summary>
        /// This is the display text for the type; TransactionTypeCode is the value compared in
        /// code.
        /// </summary>
        public string TransactionTypeName { get; set; }

        /// <summary>
        /// Transactions of different types will have different transaction amounts - some being money and some tokens. It is confusing to
        /// say the least:-)
        /// 
        /// This is the fixed dollar amount that should be displayed next to each transaction item.
        /// </summary>
        public decimal TransactionAmount { get; set; }

        /// <summary>
        /// This is the number of tokens involved in a transaction of type TokenPurchase* Or TokenTransfer*
        /// </summary>
        public decimal NumberOfTokens { get; set; }

        /// <summary>
        /// Future release
        /// </summary>
        public decimal TransactionFee { get; set; }

        /// <summary>
        /// Which type of payment mechanism is involved, bank account, credit card or cryptocurrency.
        /// 
        /// This is only available for Deposit and for Withdrawals ...
        /// </summary>
        public string PaymentTypeCode { get; set; }

        /// <summary>
        /// One of TransactionStatusCode.enum { Pending, Completed, PendingCancelled, AdminCancelled }
        /// </summary>
        public string TransactionStatusCode { get; set; }

        
        /// <summary>
        /// This is the code for the industry that revolves around the token. Not always relevant or cared about, other wise quoted as XX by default.
        /// </summary>
        public string TokenIndustryTypeCode { get; set; }
        /// <summary>
        /// This is nullable because cash-only transactions carry no token.
        /// </summary>
        public int? TokenId { get; set; }
        public string PaymentCardTypeName { get; set; }

        /// <summary>
        /// This is the id of the Transfer Account 
        /// </summary>
        public int? TransferRecipientId { get; set; }

        /// <summary>
        /// Transfers should be linked by the ReferenceNumber.
        /// </summary>
        public string ReferenceNumber { get; set; }

        /// <summary>
        /// TimeStamp
        /// </summary>
        public DateTime TimeStamp { get; set; }
        


        /// <summary>
        /// Only TRANSFER_TOKENS and RECEIVE_TOKENS count as token transfers. TokenPurchase is shown as a
        /// cash amount even though it has NumberOfTokens.
        /// </summary>
        public bool IsTokenTransferType
        {
            get
            {
                return this.TransactionTypeCode == InvestorTransactionTypeCode.TRANSFER_TOKENS.ToString() || this.TransactionTypeCode == InvestorTransactionTypeCode.RECEIVE_TOKENS.ToString();
            }
        }

        /// <summary>
        /// This is an HTML message informing the investor more precisely what the transaction was.
        /// 
        /// Empty html when unavailable
        /// </summary>
        public string Notes { get; set; }

        


        /// <summary>
        /// This is a label including the transfer amounts in XX.YY format.
        /// </summary>
        [JsonIgnore]
        public string TransactionAmountLabel
        {
            get
            {
                if (!IsTokenTransferType)
                {
                    // The label is an absolute value, because the sign is supplied separately by
                    // TransactionAmountLabelSign. In the current culture with N2, -1234.5 shows as
                    // "1,234.50" in en-US.
                    return string.Format("{0:N2}", Math.Abs(TransactionAmount));
                }

                // Token transfers show a token count instead of money.
                return  this.NumberOfTokensLabel;
            }
        }

        [JsonIgnore]
        public string TransactionAmountLabelSign
        {
            get
            {
                if (!IsTokenTransferType)
                {
                    // Zero is treated as positive, so it gets no sign.
                    if (TransactionAmount >= 0)
                    {
                        return "";
                    }
                    return "-";

                }


                // Same rule for tokens: zero or more gets no sign.
                if (this.NumberOfTokens >= 0)
                {
                    return "";
                }
                return "-";
            }
        }




        [JsonIgnore]
        public string TransactionAmountLabelSymbolIcon
        {
            get
            {
                if (!IsTokenTransferType)
                {
                    // Cash always shows "$" regardless of the transaction currency.
                    return "$";
                }

                // This is HTML markup; clients must render it as HTML rather than text.
                return "<span style=\"font-size:120%;\" >" + Constants.HTML_TOKEN_SYMBOL + "</span>";
            }
        }


        [JsonIgnore]
        public string TransactionAmountLabelColor
        {
            get
            {
                if (!IsTokenTransferType)
                {
                    // Zero or positive amounts use the same color; only negative amounts use the
                    // other one.
                    if (TransactionAmount >= 0)
                    {
                        return "#048403";
                    }

                    return "#474747";
                }


                if (this.NumberOfTokens >= 0)
                {
                    return "#048403";
                }
                return "#474747";
            }
        }

        [JsonIgnore]
        public string TransactionSymbolLabelColor
        {
            get
            {

                if (!IsTokenTransferType)
                {
                    if (this.TransactionAmount >= 0)
                    {
                        return "#048403";
                    }

                    return "#474747";

                }

                // For token transfers the symbol color differs from the amount color: a darker
                // green for incoming and black for outgoing.
                if (this.NumberOfTokens >= 0)
                {
                    return "#076206";
                }

                return "black";
            }
        }


        [JsonIgnore]
        public string NumberOfTokensLabel
        {
            get
            {
                // The "#,#" format renders zero as an empty string, so 0 is handled separately.
                // Fractions are rounded: 1234.7 shows as "1,235".
                return NumberOfTokens != 0 ? Math.Abs(NumberOfTokens).ToString("#,#") : "0";
            }
        }


        /// <summary>
        /// TimeStampLabel
        /// </summary>
        [JsonIgnore]
        public string TimeStampLabel
        {
            get
            {
                var thisTime = this.TimeStamp;
                // ToLocalTime converts using the machine's time zone and treats an Unspecified
                // kind as UTC, so the stored value should be UTC.
                thisTime = thisTime.ToLocalTime();
                // The pattern gives the day without padding, an abbreviated month and a four-digit
                // year, in the current culture.
                return thisTime.ToString("d MMM, yyyy");
            }
        }

        [JsonIgnore]
        public string TransactionTypeIcon
        {
            get
            {
                // TransactionTypeCode must be non-null. For example, "Deposit" gives
                // "tx_deposit.png".
                return "tx_" + TransactionTypeCode.ToLower() + ".png";
            }
        }

    }
}
