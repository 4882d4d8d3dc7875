/*
 * Builds the localized text for one transaction type's limits, giving the maximum and remaining
 * amounts for 24-hour, 7-day and 30-day intervals. Init takes the investor's financials, keeps
 * their limit array and fills every label property. Each setter raises a change notification so
 * that bound views refresh. The two private lookups find the first limit entry whose type code
 * matches, then the first interval entry with the requested interval code, and return its
 * preformatted amount label. Until Init runs, the labels are null and AreThereLimits is false.
 */
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Common.Entities.Models;
using static QuabeTo.Common.Utils.Enums;
using System;
using System.Linq;


namespace QuabeTo.Apps.Investor.ViewModels
{
    public class TransactionLimitControlViewModel: BaseViewModel
    {
        /// <summary>
        /// Limits for all transaction types, set in Init and read by both lookups. Entries are
        /// matched by comparing their string type code with an enum name.
        /// </summary>
        private InvestorTransactionLimitModel[] _transactionLimits;
        /// <summary>
        /// Backing field for AreThereLimits. Assigning it directly skips the change notification.
        /// </summary>
        public bool _areThereLimits;
        private string _txTypeLabel;
        private string _originalTxLimitDayLabel;
        private string _originalTxLimitWeekLabel;
        private string _originalTxLimitMonthLabel;
        private string _remainingTxLimitDayLabel;
        private string _remainingTxLimitWeekLabel;
        private string _remainingTxLimitMonthLabel;
        public TransactionLimitControlViewModel() : base()
        {

        }

        /// <summary>
        /// Call this with the type to show. investorFinancialsModel.TransactionLimits must be
        /// non-null, because the AreThereLimits check at the end runs outside any try block.
        /// </summary>
        public void Init(InvestorTransactionTypeCode transactionTypeCode, InvestorFinancialsModel investorFinancialsModel)
        {
            _transactionLimits = investorFinancialsModel.TransactionLimits;
            TransactionTypeLabel = LocalizationResourceManager.Instance[transactionTypeCode.ToString()].ToString();
            // The context type code comes back as a string, so it is compared with the name of the
            // Withdrawal enum member.
            var typeCode = investorFinancialsModel.GetTxLimitContextTypeCode(transactionTypeCode.ToString());

            // Stays empty unless the context is a withdrawal. Non-withdrawal labels then get two
            // adjacent spaces: "200" + " " + "" + " " + R gives "200  R".
            var label = "";

            if (typeCode == TransactionContexTypeCode.Withdrawal.ToString())
            {
                label = LocalizationResourceManager.Instance["General_00125"].ToString();
            }

            var remainingLabel = LocalizationResourceManager.Instance["TransactionLimitPage_05105"].ToString();
            var limitLabel = LocalizationResourceManager.Instance["TransactionLimitPage_05104"].ToString();

            // Each remaining label ends with a newline, while the limit labels below do not. If a
            // lookup returns null because no interval matches, concatenation treats the null as
            // empty, giving " W R" plus a newline.
            RemainingTxLimitDayLabel = GetRemainingTxLimitLabel(transactionTypeCode.ToString(), TransactionLimitIntervalTypeCode.TWENTY_FOUR_HOURS.ToString()) + " " + label + " " + remainingLabel + System.Environment.NewLine; 
            RemainingTxLimitWeekLabel = GetRemainingTxLimitLabel(transactionTypeCode.ToString(), TransactionLimitIntervalTypeCode.SEVEN_DAYS.ToString()) + " " + label + " " + remainingLabel + System.Environment.NewLine; 
            RemainingTxLimitMonthLabel = GetRemainingTxLimitLabel(transactionTypeCode.ToString(), TransactionLimitIntervalTypeCode.THIRTY_DAYS.ToString()) + " " + label + " " + remainingLabel + System.Environment.NewLine; 
            
            OriginalTxLimitDayLabel = GetOriginalTxLimitLabel(transactionTypeCode.ToString(), TransactionLimitIntervalTypeCode.TWENTY_FOUR_HOURS.ToString()) + " " + label + " " + limitLabel;
            OriginalTxLimitWeekLabel = GetOriginalTxLimitLabel(transactionTypeCode.ToString(), TransactionLimitIntervalTypeCode.SEVEN_DAYS.ToString()) + " " + label + " " + limitLabel;
            OriginalTxLimitMonthLabel = GetOriginalTxLimitLabel(transactionTypeCode.ToString(), TransactionLimitIntervalTypeCode.THIRTY_DAYS.ToString()) + " " + label + " " + limitLabel;
            // True when at least one limit entry has this transaction type, even if no interval
            // labels were found for it.
            AreThereLimits = _transactionLimits.Where(c => c.TransactionTypeCode == transactionTypeCode.ToString()).Any();
        }

        public bool AreThereLimits
        {
            get {
                return _areThereLimits;
            }
            set
            {
                _areThereLimits = value;
                OnPropertyChanged("AreThereLimits"); 
            }
        }

        public string TransactionTypeLabel
        {
            get
            {
                return _txTypeLabel;
            }
            set
            {
                _txTypeLabel = value;
                OnPropertyChanged("TransactionTypeLabel");
            }
        }

        public string OriginalTxLimitDayLabel
        {
            get
            {
                return _originalTxLimitDayLabel;
            }
            set
            {
                _originalTxLimitDayLabel = value;
                OnPropertyChanged("OriginalTxLimitDayLabel");
            }
        }

        public string OriginalTxLimitWeekLabel
        {
            get
            {
                return _originalTxLimitWeekLabel;
            }
            set
            {
                _originalTxLimitWeekLabel = value;
                OnPropertyChanged("OriginalTxLimitWeekLabel");
            }
        }
        
        public string OriginalTxLimitMonthLabel
        {
            get
            {
                return _originalTxLimitMonthLabel;
            }
            set
            {
                _originalTxLimitMonthLabel = value;
                OnPropertyChanged("OriginalTxLimitMonthLabel");
            }
        }

        public string RemainingTxLimitDayLabel
        {
            get
            {
                return _remainingTxLimitDayLabel;
            }
            set
            {
                _remainingTxLimitDayLabel = value;
                OnPropertyChanged("RemainingTxLimitDayLabel");
            }
        }

        public string RemainingTxLimitWeekLabel
        {
            get
            {
                return _remainingTxLimitWeekLabel;
            }
            set
            {
                _remainingTxLimitWeekLabel = value;
                OnPropertyChanged("RemainingTxLimitWeekLabel");
            }
        }

        public string RemainingTxLimitMonthLabel
        {
            get
            {
                return _remainingTxLimitMonthLabel;
            }
            set
            {
                _remainingTxLimitMonthLabel = value;
                OnPropertyChanged("RemainingTxLimitMonthLabel");
            }
        }

        /// <summary>
        /// Returns the MaxAmounttLabel of the first matching interval in the first entry for the
        /// type. It returns "" when no type matches or an exception is caught. It returns null when
        /// the type matches but no interval does, because FirstOrDefault on strings yields null. A
        /// second entry for the same type is never searched.
        /// </summary>
        private string GetOriginalTxLimitLabel(string transactionTypeCode, string intervalTypeCode)
        {
            try
            {
                var txLimit = _transactionLimits.Where(c => c.TransactionTypeCode == transactionTypeCode)?.FirstOrDefault();

                if (txLimit != null)
                {
                    return txLimit.TransactionIntervalLimits.Where(c => c.IntervalTypeCode == intervalTypeCode).Select(c => c.MaxAmounttLabel)?.FirstOrDefault();
                }
            }
            catch (System.Exception ex) 
            { 
                // Errors, such as a null limit array or interval list, are reported and then fall
                // through to the empty-string return.
                Utils.HandleError(ex);
            }

            return "";
        }

        /// <summary>
        /// Same lookup as GetOriginalTxLimitLabel, with the same empty, null and exception
        /// outcomes, but it returns RemainingAmountLabel.
        /// </summary>
        private string GetRemainingTxLimitLabel(string transactionTypeCode, string intervalTypeCode)
        {
            try
            {
                var txLimit = _transactionLimits.Where(c => c.TransactionTypeCode == transactionTypeCode)?.FirstOrDefault();

                if (txLimit != null)
                {
                    return txLimit.TransactionIntervalLimits.Where(c => c.IntervalTypeCode == intervalTypeCode).Select(c => c.RemainingAmountLabel)?.FirstOrDefault();
                }
            }
            catch (System.Exception ex) 
            { 
                Utils.HandleError(ex);
            }

            return "";
        }

    }
}
