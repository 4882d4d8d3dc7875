/*
 * Withdraws cash to a bank account, a crypto wallet or by Interac e-Transfer. The chosen segment
 * fixes the withdrawal kind, and the kind fixes the transaction type code. LoadTxLimits works out
 * the highest amount, the slider range and the enabled flags from the financials given to the
 * constructor. LoadRESTDataAsync works out the limits first and then fetches the user's info and a
 * reference number. ValidateData checks the chosen target and the amount, and
 * InitiateWithdrawalAsync sends the request. The financials object is state shared by the limits,
 * the cash label and the validation, and LoadTxLimits does nothing while it is null.
 */
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.Services;
using QuabeTo.Common.Entities.Models;
using Syncfusion.Maui.Buttons;
using static QuabeTo.Common.Utils.Enums;

namespace QuabeTo.Apps.Investor.ViewModels
{
    /// <summary>
    /// Withdrawal of cash from the wallet: to a bank account by wire, to a crypto wallet or by
    /// Interac e-Transfer, for an amount within the tradable cash and the withdrawal limits.
    /// </summary>
    public class WithdrawalPageViewModel : BaseViewModel
    {
        /// <summary>
        /// The kinds in the order of the page's segments.
        /// </summary>
        private static readonly WithdrawalTypeCode[] WithdrawalTypes = { WithdrawalTypeCode.WIRE_TRANSFER, WithdrawalTypeCode.CRYPTO_WALLET, WithdrawalTypeCode.INTERACETRANSFER };

        /// <summary>
        /// Set by the constructor; the limits, CashOnHandLabel and ValidateData all read its
        /// TradableCash.
        /// </summary>
        private InvestorFinancialsModel _investorFinancialsModel;
        private CustomerInfoModel _userInfo;
        private TransactionLimitControlViewModel _transactionLimitControlViewModel;
        /// <summary>
        /// Defaults to 0, so the page opens on the first kind, wire transfer.
        /// </summary>
        private int _selectedSegmentControlIndex;
        private BankAccountModel _selBankAccount;
        private CryptoWalletModel _selCryptoWallet;
        private decimal _withdrawalAmount;
        private decimal _sliderMinValue;
        private decimal _sliderMaxValue;
        private decimal _sliderStepFrequency;
        private decimal _sliderTickFrequency;
        /// <summary>
        /// The whole-dollar ceiling set by LoadTxLimits; at zero or below,
        /// OperationDisableReasonMessage gives a reason.
        /// </summary>
        private decimal _maxTXAmount;
        /// <summary>
        /// Fetched in LoadRESTDataAsync and sent with the withdrawal request.
        /// </summary>
        private string _transactionReferenceNumber;

        public bool WithdrawalSuccessful { get; set; }

        public WithdrawalPageViewModel(InvestorFinancialsModel investorFinancialsModel, BaseViewModel baseViewModel) : base(null)
        {
            DataStore = baseViewModel.DataStore;
            Title = LocalizationResourceManager.Instance["WalletPage_01506"].ToString();

            WithdrawalSuccessful = false;
            InvestorFinancialsModel = investorFinancialsModel;

            // The three items follow the order of WithdrawalTypes, since the selected index is
            // used to look up the kind there; a new kind needs an entry in both.
            SegmentItems = new List<SfSegmentItem>
            {
                new SfSegmentItem() { Text = LocalizationResourceManager.Instance["WithdrawalPage_05018"].ToString() },
                new SfSegmentItem() { Text = LocalizationResourceManager.Instance["WithdrawalPage_05054"].ToString() },
                new SfSegmentItem() { Text = LocalizationResourceManager.Instance["INTERACETRANSFER"].ToString() }
            };
        }

        public List<SfSegmentItem> SegmentItems { get; }

        /// <summary>
        /// Setting this does not recompute the limits; LoadTxLimits has to be called afterwards.
        /// </summary>
        public InvestorFinancialsModel InvestorFinancialsModel { get => _investorFinancialsModel; set { if (value != _investorFinancialsModel) { _investorFinancialsModel = value; OnPropertyChanged(nameof(InvestorFinancialsModel)); OnPropertyChanged(nameof(CashOnHandLabel)); } } }
        public CustomerInfoModel CustomerInfoModel { get => _userInfo; set { if (value != _userInfo) { _userInfo = value; OnPropertyChanged(nameof(CustomerInfoModel)); } } }

        public TransactionLimitControlViewModel TransactionLimitControlViewModel
        {
            get => _transactionLimitControlViewModel;
            set { _transactionLimitControlViewModel = value; OnPropertyChanged(nameof(TransactionLimitControlViewModel)); }
        }

        /// <summary>
        /// The chosen segment; changing the kind reloads the limits of its transaction type.
        /// </summary>
        public int SelectedSegmentControlIndex
        {
            get => _selectedSegmentControlIndex;
            set
            {
                // An out-of-range index is ignored, so SelWithdrawalType can never index past
                // WithdrawalTypes; choosing the current segment again does not reload the limits.
                if (value != _selectedSegmentControlIndex && value >= 0 && value < WithdrawalTypes.Length)
                {
                    _selectedSegmentControlIndex = value;
                    OnPropertyChanged(nameof(SelectedSegmentControlIndex));
                    OnPropertyChanged(nameof(IsWireTransfer));
                    OnPropertyChanged(nameof(IsCryptoWallet));
                    OnPropertyChanged(nameof(IsInteracETransfer));
                    // The limits depend on the transaction type code, which follows the kind, so
                    // they are rebuilt only after the new index is stored; the bool returned is
                    // not used.
                    LoadTxLimits();
                }
            }
        }

        /// <summary>
        /// Follows SelectedSegmentControlIndex, e.g. index 2 gives INTERACETRANSFER.
        /// </summary>
        public WithdrawalTypeCode SelWithdrawalType => WithdrawalTypes[SelectedSegmentControlIndex];
        public bool IsWireTransfer => SelWithdrawalType == WithdrawalTypeCode.WIRE_TRANSFER;
        public bool IsCryptoWallet => SelWithdrawalType == WithdrawalTypeCode.CRYPTO_WALLET;
        public bool IsInteracETransfer => SelWithdrawalType == WithdrawalTypeCode.INTERACETRANSFER;

        /// <summary>
        /// The backend books an Interac e-Transfer withdrawal as a debit card withdrawal.
        /// </summary>
        public InvestorTransactionTypeCode InvestorTransactionTypeCode => SelWithdrawalType switch
        {
            WithdrawalTypeCode.WIRE_TRANSFER => InvestorTransactionTypeCode.ACC_FUNDS_WDRW_WIRE_TRANSFER,
            WithdrawalTypeCode.CRYPTO_WALLET => InvestorTransactionTypeCode.ACC_FUNDS_WDRW_CRYPTO_WALLET,
            _ => InvestorTransactionTypeCode.ACC_FUNDS_WDRW_DEBIT_CARD
        };

        public BankAccountModel SelBankAccount
        {
            get => _selBankAccount;
            set { if (value != _selBankAccount) { _selBankAccount = value; OnPropertyChanged(nameof(SelBankAccount)); OnPropertyChanged(nameof(IsBankAccountSelected)); } }
        }

        public bool IsBankAccountSelected => SelBankAccount != null;

        public CryptoWalletModel SelCryptoWallet
        {
            get => _selCryptoWallet;
            set { if (value != _selCryptoWallet) { _selCryptoWallet = value; OnPropertyChanged(nameof(SelCryptoWallet)); OnPropertyChanged(nameof(IsCryptoWalletSelected)); } }
        }

        public bool IsCryptoWalletSelected => SelCryptoWallet != null;

        public decimal WithdrawalAmount
        {
            get => _withdrawalAmount;
            set { if (value != _withdrawalAmount) { _withdrawalAmount = value; OnPropertyChanged(nameof(WithdrawalAmount)); OnPropertyChanged(nameof(WithdrawalAmountLabel)); } }
        }

        /// <summary>
        /// Reads the backing field directly, with the same value as WithdrawalAmount.
        /// </summary>
        public string WithdrawalAmountLabel => Common.Utils.Helpers.FormatForUSD(_withdrawalAmount);
        /// <summary>
        /// Shows the tradable cash, not the cash on hand, and 0 while there are no financials.
        /// </summary>
        public string CashOnHandLabel => Common.Utils.Helpers.FormatForUSD(InvestorFinancialsModel?.TradableCash ?? 0m);

        public decimal MaxTXAmount
        {
            get => _maxTXAmount;
            set { if (value != _maxTXAmount) { _maxTXAmount = value; OnPropertyChanged(nameof(MaxTXAmount)); OnPropertyChanged(nameof(OperationDisableReasonMessage)); } }
        }

        /// <summary>
        /// No cash to withdraw comes before a used-up limit.
        /// </summary>
        public string OperationDisableReasonMessage
        {
            get
            {
                string message = "";
                // While withdrawal is possible the message stays empty. Example: tradable cash 0
                // gives the first text; tradable cash 500 with no limit left gives the second.
                if (MaxTXAmount <= 0)
                {
                    message = (InvestorFinancialsModel?.TradableCash ?? 0m) <= 0
                        ? LocalizationResourceManager.Instance["WithdrawalPage_05006"].ToString()
                        : LocalizationResourceManager.Instance["General_00132"].ToString();
                }
                return message;
            }
        }

        public decimal SliderMinValue { get => _sliderMinValue; set { if (value != _sliderMinValue) { _sliderMinValue = value; OnPropertyChanged(nameof(SliderMinValue)); } } }
        public decimal SliderMaxValue { get => _sliderMaxValue; set { if (value != _sliderMaxValue) { _sliderMaxValue = value; OnPropertyChanged(nameof(SliderMaxValue)); } } }
        public decimal SliderStepFrequency { get => _sliderStepFrequency; set { if (value != _sliderStepFrequency) { _sliderStepFrequency = value; OnPropertyChanged(nameof(SliderStepFrequency)); } } }
        public decimal SliderTickFrequency { get => _sliderTickFrequency; set { if (value != _sliderTickFrequency) { _sliderTickFrequency = value; OnPropertyChanged(nameof(SliderTickFrequency)); } } }
        public string TransactionReferenceNumber { get => _transactionReferenceNumber; set { if (value != _transactionReferenceNumber) { _transactionReferenceNumber = value; OnPropertyChanged(nameof(TransactionReferenceNumber)); } } }

        /// <summary>
        /// Limits first, then the user's info (the e-mail an Interac e-Transfer goes to) and a
        /// reference number.
        /// </summary>
        public async Task<bool> LoadRESTDataAsync()
        {
            bool bRes = false;

            try
            {
                // Runs before the network calls, so the slider and the enabled flags are ready
                // even if those calls fail.
                LoadTxLimits();

                // The two calls are awaited one after the other, not run in parallel.
                var operationResult1 = await DataStore.GetUserInfoAsync(App.UserDeviceInfo);
                var operationResult2 = await DataStore.GenerateTransactionReferenceNumberAsync();

                // Both responses must pass the check; only the user info is checked for null.
                if (await CheckWebAPIResponse(operationResult1.Response) && await CheckWebAPIResponse(operationResult2.Response)
                    && operationResult1.ReturnedData != null)
                {
                    CustomerInfoModel = operationResult1.ReturnedData;
                    TransactionReferenceNumber = operationResult2.ReturnedData;
                    bRes = true;
                }
            }
            catch (Exception e) { Utils.HandleError(e); bRes = false; }

            return bRes;
        }

        /// <summary>
        /// The most that can be withdrawn is the smaller of the tradable cash and the remaining
        /// limit of the chosen kind, in whole dollars; an amount already chosen is kept within it.
        /// </summary>
        public bool LoadTxLimits()
        {
            bool bRes = false;
            try
            {
                if (InvestorFinancialsModel != null)
                {
                    var txLimitsCtrl = new TransactionLimitControlViewModel();
                    txLimitsCtrl.Init(InvestorTransactionTypeCode, InvestorFinancialsModel);
                    this.TransactionLimitControlViewModel = txLimitsCtrl;

                    // Example: tradable cash 1234.75 and remaining limit 1000.40 give Min 1000.40
                    // and then Floor 1000. The limit is looked up by the name of the type code.
                    MaxTXAmount = Math.Floor(Math.Min(InvestorFinancialsModel.TradableCash, InvestorFinancialsModel.GetMaxTxAmount(InvestorTransactionTypeCode.ToString())));

                    SliderMaxValue = MaxTXAmount;
                    // The minimum is 100 unless the maximum is lower: a maximum of 60 gives
                    // 60..60.
                    SliderMinValue = Math.Min(SliderMaxValue, 100);
                    SliderStepFrequency = 50;
                    // Twenty ticks over the range, truncated: a maximum of 1000 gives 50, and a
                    // maximum under 20 gives 0.
                    SliderTickFrequency = (int)(SliderMaxValue / 20);

                    // A chosen amount above the new maximum is lowered to it, e.g. 1500 becomes
                    // 1000; a lower amount is kept as it is.
                    WithdrawalAmount = Math.Min(WithdrawalAmount, SliderMaxValue);

                    // Both flags come from the same maximum, so exactly one of them is true.
                    OperationEnabled = SliderMaxValue > 0m;
                    DisplayOperationDisabledMessage = MaxTXAmount <= 0m;

                    bRes = true;
                }
            }
            catch (Exception e)
            {
                Utils.HandleError(e);
                bRes = false;
            }
            return bRes;
        }

        /// <summary>
        /// Returns FAILED when the call throws or the response check fails.
        /// </summary>
        public async Task<TransactionStatusCode> InitiateWithdrawalAsync(decimal amount)
        {
            // Stays FAILED unless the response check passes.
            TransactionStatusCode transactionStatusCode = TransactionStatusCode.FAILED;

            // Cleared after the try/catch, and since the catch swallows the exception, the
            // indicator is turned off on failure too.
            ShowBusyIndicator = true;

            try
            {
                InvestorTransactionInitiateModel investorTransactionInitiateModel = new InvestorTransactionInitiateModel()
                {
                    Amount = amount,
                    WithdrawalTypeCode = SelWithdrawalType,
                    BankAccountId = IsWireTransfer ? SelBankAccount?.Id : null,
                    CryptoWalletId = IsCryptoWallet ? SelCryptoWallet?.Id : null,
                    InvestorTransactionTypeCode = InvestorTransactionTypeCode,
                    ReferenceNumber = TransactionReferenceNumber,
                    DeviceInfo = App.UserDeviceInfo,
                    AppVersion = Constants.AppVersion,
                    IPNumber = App.IPNumber
                };

                APIResult<TransactionStatusCode> operationResult = await DataStore.InitiateWithdrawalAsync(investorTransactionInitiateModel);

                if (await CheckWebAPIResponse(operationResult.Response))
                {
                    // On success the status is the one the backend returns, which can still be any
                    // status code.
                    transactionStatusCode = operationResult.ReturnedData;
                }
            }
            catch (Exception e)
            {
                Utils.HandleError(e);
            }
            ShowBusyIndicator = false;
            return transactionStatusCode;
        }

        /// <summary>
        /// Returns an empty string when valid; otherwise one " - " line per problem.
        /// </summary>
        public string ValidateData()
        {
            // Every check adds its own line, so several problems are reported together.
            string tmp = string.Empty;

            if (IsWireTransfer && SelBankAccount == null)
            {
                tmp += " - " + LocalizationResourceManager.Instance["WithdrawalPage_05003"].ToString() + Environment.NewLine;
            }

            if (IsCryptoWallet && SelCryptoWallet == null)
            {
                tmp += " - " + LocalizationResourceManager.Instance["WithdrawalPage_05004"].ToString() + Environment.NewLine;
            }

            // Zero or a negative amount gets one message, and the shortfall check below is then
            // skipped.
            if (WithdrawalAmount <= 0)
            {
                tmp += " - " + LocalizationResourceManager.Instance["DepositGeneral_04302"].ToString() + Environment.NewLine;
            }
            else if (WithdrawalAmount > InvestorFinancialsModel.TradableCash)
            {
                // The shortfall is the amount over the tradable cash: 1200 asked against 1000
                // shows $200.00 between the two texts.
                tmp += " - " + LocalizationResourceManager.Instance["General_00138"].ToString() + " "
                    + Common.Utils.Helpers.FormatForUSD(WithdrawalAmount - InvestorFinancialsModel.TradableCash) + " "
                    + LocalizationResourceManager.Instance["General_00139"].ToString() + Environment.NewLine;
            }

            return tmp;
        }
    }
}
