/*
 * Sums up an investor's token holdings, cash and transaction limits, and works out how much can
 * still be traded. TradableCash and GetTradableTokens take pending debits off cash on hand and
 * tokens held, never going below zero. GetMaxTxAmount finds the limit for a transaction type,
 * takes the smallest remaining amount over its intervals, and in a daily-limit context also caps
 * it by tradable cash, except for BUY_TOKEN. GetTxLimitContextTypeCode supplies that context from
 * the first interval. Lookup failures are caught and read as zero or an empty string.
 */
using QuabeTo.Common.Utils;
using static QuabeTo.Common.Utils.Enums;
using System;
using System.Linq;

namespace QuabeTo.Common.Entities.Models
{


    public class InvestorFinancialsModel
    {
        public InvestorTokenHoldingModel[] Tokens { get; set; }

        public InvestorTransactionLimitModel[] TransactionLimits { get; set; }

        public decimal GetMaxTxAmount(string transactionTypeCode)
        {
            try
            {
                // Only the first limit for the type is used; if TransactionLimits is null, the
                // exception is caught and 0 is returned.
                var tlimit = TransactionLimits.Where(c => c.TransactionTypeCode == transactionTypeCode).FirstOrDefault();

                if (tlimit != null)
                {
                    // The tightest interval wins: 500 left per day and 200 left per week give 200.
                    // Min throws on an empty interval array, which also ends in 0.
                    decimal maxamount = tlimit.TransactionIntervalLimits.Select(c => c.RemainingAmount).Min();

                    // A used-up or overdrawn limit gives 0 rather than a negative amount.
                    if (maxamount <= 0)
                    {
                        return 0;
                    }
 

                    // Is the context daily limit?
                    if (GetTxLimitContextTypeCode(transactionTypeCode) == TransactionContexTypeCode.DailyLimit.ToString())
                    {
                        // Special circumstances exception for the 'BUY_TOKEN' transaction type.
                        if (transactionTypeCode == InvestorTransactionTypeCode.BUY_TOKEN.ToString())
                        {
                            return maxamount;
                        }

                        // Example: 200 left on the limit and 150 of tradable cash return 150.
                        return Math.Min(this.TradableCash, maxamount);
                    }
                    else
                    {
                        return maxamount;
                    }
                }

            }
            catch (Exception)
            { }
            // Reached when no limit matches the type or when a lookup throws.
            return 0;
        }

        public decimal TradableCash
        {
            get {
                               
                if(this.InvestorCashOnHandModel != null)
                {
                    // The absolute value of the pending debits is used, so cash 100 with pending
                    // 30 or -30 gives 70, and pending 130 gives 0.
                    return Math.Max(this.InvestorCashOnHandModel.CashOnHand - Math.Abs(PendingCashDebits),0);
                }


                return 0;
            }
        }

        public decimal GetTradableTokens(int nTokenID)
        {

            var nPholding = (decimal)0;
            var npTransfer = (decimal)0;

            if (this.Tokens != null)
            {
                // Adds up every holding of the token, so split entries are summed.
                nPholding = this.Tokens.Where(c => c.Token.Id == nTokenID).Sum(c => c.NumberOfTokensHeld);
            }

            if (this.PendingTokenDebits != null)
            {
                npTransfer = this.PendingTokenDebits.Where(c => c.TokenId == nTokenID).Sum(c => c.NumberOfTokens);
            }

            // Example: 50 held and 20 pending give 30; 20 held and 50 pending give 0.
            return Math.Max(nPholding - Math.Abs(npTransfer), 0);
        }

        public InvestorCashOnHandModel InvestorCashOnHandModel { get; set; }

        public decimal TokensMarketValue { get; set; }

        public int SecurityHoldDays { get; set; }

        /// <summary>
        /// Collection of token transfers that are considered pending.
        /// 
        /// We use this to restrict these token transfers from the Tradable balanece
        /// </summary>
        public InvestorTokenDebitModel[] PendingTokenDebits { get; set; }

        /// <summary>
        /// Collection of cash transfers that are considered pending.
        /// 
        /// We use this to restrict valuesfrom the tradable cash balance.
        /// </summary>
        public decimal PendingCashDebits { get; set; }

        public string GetTxLimitContextTypeCode(string transactionTypeCode)
        {
            try
            {
                var tlimit = TransactionLimits.Where(c => c.TransactionTypeCode == transactionTypeCode).FirstOrDefault();

                if (tlimit != null)
                {
                    // The context comes only from the first interval, and is null when the
                    // interval array is empty.
                    return tlimit.TransactionIntervalLimits.Select(c => c.ContexTypeCode).FirstOrDefault();
                }
            }
            catch (Exception)
            { }

            return "";
        }


    }
}
