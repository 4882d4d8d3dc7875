/*
 * Holds the state shared by the deposit pages: the investor's financials, the transaction type,
 * the amount being entered, the slider bounds and the reference number. LoadRESTDataAsync first
 * derives the limits from the financials through LoadTxLimits, then fetches the customer info.
 * Subclasses set the data store and payment type after construction and call this load from their
 * own. The limit computed here decides whether the operation is enabled and which disable reason
 * is shown.
 */
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Common.Entities.Models;
using QuabeTo.Common.Utils;
using static QuabeTo.Common.Utils.Enums;
using System;
using System.Threading.Tasks;

namespace QuabeTo.Apps.Investor.ViewModels
{
    public class DepositBaseViewModel : BaseViewModel
    {
        /// <summary>
        /// Fixed at construction and used to pick the limit, both for the limit control and for the
        /// maximum amount.
        /// </summary>
        private InvestorTransactionTypeCode _investorTransactionTypeCode;
        private InvestorFinancialsModel _investorFinancialsModel;
        private CustomerInfoModel _userInfo;
        private PaymentTypeModel _paymentTypeModel;
        private TransactionLimitControlViewModel _transactionLimitControlViewModel;
        private decimal _depositAmount;
        private decimal _sliderMinValue;
        private decimal _sliderMaxValue;
        private decimal _sliderStepFrequency;
        private decimal _sliderTickFrequency;
        private decimal _maxTXAmount;
        private string _transactionReferenceNumber;

        public bool DepositSuccessful { get; set; }

        /// <summary>
        /// The financials are assigned through the property so a change notification is raised,
        /// while the data store is left for the subclass to set.
        /// </summary>
        public DepositBaseViewModel(InvestorFinancialsModel investorFinancialsModel, InvestorTransactionTypeCode investorTransactionTypeCode) : base(null)
        {
            DepositSuccessful = false;
            _investorTransactionTypeCode = investorTransactionTypeCode;
            InvestorFinancialsModel = investorFinancialsModel;            
        }

        public TransactionLimitControlViewModel TransactionLimitControlViewModel
        {
            get => _transactionLimitControlViewModel;
            set { _transactionLimitControlViewModel = value; OnPropertyChanged(nameof(TransactionLimitControlViewModel)); }
        }

        public virtual string OperationDisableReasonMessage
        {
            get
            {
                string message = "";
                // A maximum of zero or below means no deposit can be made, so the limit message is
                // returned; otherwise the reason is empty.
                if (MaxTXAmount <= 0)
                {
                    message = LocalizationResourceManager.Instance["General_00132"].ToString();
                }
                return message;
            }
        }

        public decimal MaxTXAmount
        {
            get => _maxTXAmount;
            set
            {
                if (value != _maxTXAmount)
                {
                    _maxTXAmount = value;
                    OnPropertyChanged(nameof(MaxTXAmount));
                    // The disable reason is computed from this value, so its notification is
                    // raised with it.
                    OnPropertyChanged(nameof(OperationDisableReasonMessage));
                }
            }

        }
        public virtual bool ConfirmButtonEnabled => DepositAmount > 0 && OperationEnabled;

        public virtual decimal DepositAmount 
        { 
            get => _depositAmount; 
            // A change also re-raises the formatted label and the confirm state, which are both
            // derived from the amount.
            set { if (value != _depositAmount) { _depositAmount = value; OnPropertyChanged(nameof(DepositAmount)); OnPropertyChanged(nameof(DepositAmountLabel)); OnPropertyChanged(nameof(ConfirmButtonEnabled)); } } 
        }
        public string DepositAmountLabel => Common.Utils.Helpers.FormatForUSD(_depositAmount);
        public InvestorFinancialsModel InvestorFinancialsModel { get => _investorFinancialsModel; set { if (value != _investorFinancialsModel) { _investorFinancialsModel = value; OnPropertyChanged(nameof(InvestorFinancialsModel)); } } }
        public CustomerInfoModel CustomerInfoModel { get => _userInfo; set { if (value != _userInfo) { _userInfo = value; OnPropertyChanged(nameof(CustomerInfoModel)); } } }
        public PaymentTypeModel PaymentTypeModel { get => _paymentTypeModel; set { if (value != _paymentTypeModel) { _paymentTypeModel = value; OnPropertyChanged(nameof(PaymentTypeModel)); } } }
        public decimal SliderMinValue
        {
            get => _sliderMinValue; 
            set 
            { 
                if (value!= _sliderMinValue) { _sliderMinValue = value; OnPropertyChanged(nameof(SliderMinValue)); } 
            } 
        }
        public decimal SliderMaxValue
        {
            get => _sliderMaxValue; 
            set 
            { 
                if (value != _sliderMaxValue) { _sliderMaxValue = value; OnPropertyChanged(nameof(SliderMaxValue)); } 
            } 
        }
        public decimal SliderStepFrequency
        {
            get => _sliderStepFrequency;
            set
            {
                if (value != _sliderStepFrequency) { _sliderStepFrequency = value; OnPropertyChanged(nameof(SliderStepFrequency)); }
            }
        }
        public decimal SliderTickFrequency
        {
            get => _sliderTickFrequency;
            set
            {
                if (value != _sliderTickFrequency) { _sliderTickFrequency = value; OnPropertyChanged(nameof(SliderTickFrequency)); }
            }
        }
        public string TransactionReferenceNumber { get => _transactionReferenceNumber; set { if (value != _transactionReferenceNumber) { _transactionReferenceNumber = value; OnPropertyChanged(nameof(TransactionReferenceNumber)); } } }

        public async Task<bool> LoadRESTDataAsync()
        {
            bool bRes = false;

            try
            {                
                // Limits are built before the user-info call, so they are in place even if that
                // call fails. The result is true only when user info came back.
                LoadTxLimits();

                var operationResult3 = await DataStore.GetUserInfoAsync(App.UserDeviceInfo);

                if (await CheckWebAPIResponse(operationResult3.Response) && operationResult3.ReturnedData != null)
                {
                    CustomerInfoModel = operationResult3.ReturnedData;
                    bRes = true;
                }
            }
            catch (Exception e) { Utils.HandleError(e); bRes = false; }

            return bRes;
        }

        public bool LoadTxLimits()
        {
            bool bRes= false;
            try
            {                
                if (InvestorFinancialsModel != null)
                {
                    // A fresh limit control is built on every call and replaces the previous one.
                    var txLimitsCtrl = new TransactionLimitControlViewModel();
                    txLimitsCtrl.Init(_investorTransactionTypeCode, InvestorFinancialsModel);
                    this.TransactionLimitControlViewModel = txLimitsCtrl;

                    MaxTXAmount = InvestorFinancialsModel.GetMaxTxAmount(_investorTransactionTypeCode.ToString());
                    // The maximum is rounded down to whole units, so 1234.56 becomes 1234. It is
                    // assigned twice, so the raw value's notifications fire before the floored
                    // one's.
                    MaxTXAmount = Math.Floor(MaxTXAmount);

                    SliderMaxValue = MaxTXAmount;
                    // The minimum is 100 unless the maximum is lower: a maximum of 40 gives a
                    // minimum of 40, and a negative maximum gives the same negative minimum.
                    SliderMinValue = Math.Min(SliderMaxValue, 100);

                    SliderStepFrequency = 50;
                    // Ticks split the range into about 20 parts, truncated to a whole number: 1234
                    // / 20 = 61.7 gives 61, while a maximum of 15 gives 0.
                    SliderTickFrequency = (int)(SliderMaxValue / 20);

                    // The amount always ends at 0. The first assignment moves it to the minimum on
                    // the way, raising change notifications and any subclass recalculation when
                    // the minimum differs from the current value.
                    DepositAmount = SliderMinValue;
                    DepositAmount = 0m;

                    // The operation is enabled only for a positive maximum, and the disabled
                    // message is shown exactly when it is not.
                    OperationEnabled = SliderMaxValue > 0m ? true : false;
                    DisplayOperationDisabledMessage = MaxTXAmount <= 0m ? true : false;

                    // Raised explicitly so the confirm state reflects the enabled flag set just
                    // above.
                    OnPropertyChanged(nameof(ConfirmButtonEnabled));

                    bRes = true;
                }                
            }
            catch (Exception e)
            {
                // Any exception keeps the values assigned so far and returns false.
                Utils.HandleError(e);
                bRes = false;
            }
            return bRes;
        }
    }
}
