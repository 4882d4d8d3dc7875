/*
 * Prepares and sends a token purchase for one industry category. The page passes in the user's
 * financials and the category id; LoadRESTDataAsync then fetches the category's token, checks that
 * buying is enabled, and calls LoadTxLimits, which derives the limit, the slider range and the
 * starting amount from the financials and the token price. Moving the slider sets
 * NumofTokensToBuy, whose setter refreshes the cost, the remaining cash and the confirm button.
 * BuyTokensAsync sends the finished transaction and reports only the response status.
 */
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.Services;
using QuabeTo.Common.Entities.Models;
using QuabeTo.Common.Utils;
using static QuabeTo.Common.Utils.Enums;

namespace QuabeTo.Apps.Investor.ViewModels
{
    /// <summary>
    /// Buying tokens of a category: the token and its price, the limits, how many to buy, what
    /// they cost and what cash is left.
    /// </summary>
    public class PurchaseTokensPageViewModel : BaseViewModel
    {
        /// <summary>
        /// The category whose token is loaded; fixed at construction.
        /// </summary>
        private readonly int _industryCategoryId;

        private TransactionLimitControlViewModel _transactionLimitControlViewModel;
        private InvestorFinancialsModel _investorFinancialsModel;
        private TokenModel _tokenModel;
        private TransactionTypeStatusModel _transactionTypeStatusModel;

        private decimal _sliderMinValue;
        private decimal _sliderMaxValue;
        /// <summary>
        /// The slider's step and tick spacing before the limits load; LoadTxLimits overwrites both.
        /// </summary>
        private decimal _sliderStepFrequency = 1;
        private decimal _sliderTickFrequency = 10;
        private int _numofTokensToBuy;
        private decimal _maxTXAmount;

        public bool PurchaseSuccessful { get; set; }

        /// <summary>
        /// The financials are taken from the calling page, not loaded here, so the limits reflect
        /// the values that page last fetched.
        /// </summary>
        public PurchaseTokensPageViewModel(InvestorFinancialsModel investorFinancialsModel, BaseViewModel baseViewModel, int industryCategoryId) : base(null)
        {
            DataStore = baseViewModel.DataStore;
            Title = LocalizationResourceManager.Instance["PurchaseTokensPage_04000"].ToString();
            _investorFinancialsModel = investorFinancialsModel;
            _industryCategoryId = industryCategoryId;

            PurchaseSuccessful = false;
        }

        public TransactionLimitControlViewModel TransactionLimitControlViewModel
        {
            get => _transactionLimitControlViewModel;
            set
            {
                _transactionLimitControlViewModel = value;
                OnPropertyChanged(nameof(TransactionLimitControlViewModel));
            }
        }

        public InvestorFinancialsModel InvestorFinancialsModel
        {
            get => _investorFinancialsModel;
            set => SetProperty(ref _investorFinancialsModel, value);
        }

        public TokenModel TokenModel
        {
            get => _tokenModel;
            set
            {
                // Compared by reference: any new instance, even with equal values, raises the
                // change for the token and the four labels that read it.
                if (value != _tokenModel)
                {
                    _tokenModel = value;
                    OnPropertyChanged(nameof(TokenModel));
                    OnPropertyChanged(nameof(TokenUnitPriceLabel));
                    OnPropertyChanged(nameof(CoinStackFileName));
                    OnPropertyChanged(nameof(MoneyCostLabel));
                    OnPropertyChanged(nameof(MoneyLeftInWalletLabel));
                }
            }
        }

        /// <summary>
        /// Returns 0 until a token loads.
        /// </summary>
        public decimal TokenUnitBuyPrice => _tokenModel?.Price?.Amount ?? 0.0M;

        public string TokenUnitPriceLabel => _tokenModel?.Price?.PriceLabel ?? "";

        public string CoinStackFileName => _tokenModel != null ? _tokenModel.CoinStackIcon : "";

        public decimal SliderMinValue
        {
            get => _sliderMinValue;
            set => SetProperty(ref _sliderMinValue, value);
        }

        public decimal SliderMaxValue
        {
            get => _sliderMaxValue;
            set => SetProperty(ref _sliderMaxValue, value);
        }

        public decimal SliderStepFrequency
        {
            get => _sliderStepFrequency;
            set => SetProperty(ref _sliderStepFrequency, value);
        }

        public decimal SliderTickFrequency
        {
            get => _sliderTickFrequency;
            set => SetProperty(ref _sliderTickFrequency, value);
        }

        /// <summary>
        /// Changing the amount refreshes the cost, the cash left and the confirm button.
        /// </summary>
        public int NumofTokensToBuy
        {
            get => _numofTokensToBuy;
            set
            {
                // Setting the same number does nothing; MoneyCost itself is not raised, only the
                // labels built from it.
                if (value != _numofTokensToBuy)
                {
                    _numofTokensToBuy = value;
                    OnPropertyChanged(nameof(NumofTokensToBuy));
                    OnPropertyChanged(nameof(NumofTokensToBuyLabel));
                    OnPropertyChanged(nameof(MoneyCostLabel));
                    OnPropertyChanged(nameof(MoneyLeftInWalletLabel));
                    OnPropertyChanged(nameof(ConfirmButtonEnabled));
                }
            }
        }

        public string NumofTokensToBuyLabel
        {
            get
            {
                // An amount of 0 or 1 takes the first key, and 2 or more take the second.
                string unit = NumofTokensToBuy < 2 ? "General_00124" : "General_00125";
                return $"{((decimal)NumofTokensToBuy).FormatTokenAmount()} {LocalizationResourceManager.Instance[unit]}";
            }
        }

        /// <summary>
        /// With no token loaded the price is 0, so the cost is 0 whatever the amount.
        /// </summary>
        public decimal MoneyCost => NumofTokensToBuy * TokenUnitBuyPrice;

        public string MoneyCostLabel => MoneyCost.FormatForUSD();

        /// <summary>
        /// The tradable cash less the cost: 100.00 with 10 tokens at 2.50 leaves 75.00.
        /// </summary>
        public string MoneyLeftInWalletLabel => ((InvestorFinancialsModel?.TradableCash ?? 0) - MoneyCost).FormatForUSD();

        /// <summary>
        /// OperationEnabled's own setter does not raise this property, which is why LoadTxLimits
        /// raises it by hand after setting it.
        /// </summary>
        public bool ConfirmButtonEnabled => (NumofTokensToBuy > 0) && OperationEnabled;

        /// <summary>
        /// Assigning this raises no change notification; the page reads it when confirming.
        /// </summary>
        public TransactionTypeStatusModel TransactionTypeStatusModel
        {
            get => _transactionTypeStatusModel;
            // Since nothing is raised here, a binding to TransactionTypeLockedMessage is not told
            // when this changes.
            set => _transactionTypeStatusModel = value;
        }

        /// <summary>
        /// Fills the [hours] and [minutes] placeholders in the localized text with the time left
        /// until buying unlocks.
        /// </summary>
        public string TransactionTypeLockedMessage
        {
            get
            {
                if (TransactionTypeStatusModel != null)
                {
                    // With 3 hours and 15 minutes left, "[hours]" becomes "3" and "[minutes]"
                    // becomes "15"; the rest of the localized text is kept as it is.
                    return LocalizationResourceManager.Instance["General_00131"].ToString()
                        .Replace("[hours]", TransactionTypeStatusModel.HoursLeftToUnlock.ToString())
                        .Replace("[minutes]", TransactionTypeStatusModel.MinutesLeftToUnlock.ToString());
                }

                return "";
            }
        }

        /// <summary>
        /// Shown when the limit leaves nothing to buy, the same rule as
        /// DisplayOperationDisabledMessage.
        /// </summary>
        public string OperationDisableReasonMessage => MaxTXAmount <= 0 ? LocalizationResourceManager.Instance["General_00132"].ToString() : "";

        public decimal MaxTXAmount
        {
            get => _maxTXAmount;
            set
            {
                // Only a real change raises MaxTXAmount and the reason message that depends on it.
                if (value != _maxTXAmount)
                {
                    _maxTXAmount = value;
                    OnPropertyChanged(nameof(MaxTXAmount));
                    OnPropertyChanged(nameof(OperationDisableReasonMessage));
                }
            }
        }

        /// <summary>
        /// Loads the category's token (its price is required), then whether buying is enabled, then
        /// the limits; each step runs only when the one before it succeeded.
        /// </summary>
        public async Task<bool> LoadRESTDataAsync()
        {
            bool bRes = false;

            try
            {
                APIResult<TokenModel> operationResult = await DataStore.GetTokenForIndustryType(_industryCategoryId);
                if (await CheckWebAPIResponse(operationResult.Response) && operationResult.ReturnedData != null)
                {
                    // Without a price, TokenUnitBuyPrice would be 0 and LoadTxLimits would divide
                    // by it; the exception is reported by the catch below and the load returns
                    // false.
                    if (operationResult.ReturnedData.Price is null)
                    {
                        throw new Exception("Unable to retreive Token buy price.");
                    }

                    // The token is stored before the status check, so its price label shows even
                    // if a later step fails.
                    TokenModel = operationResult.ReturnedData;

                    APIResult<TransactionTypeStatusModel> operationTransactionTypeStatusModel =
                        await DataStore.GetInvestorTransactionTypeEnabledAsync(InvestorTransactionTypeCode.BUY_TOKEN);
                    if (await CheckWebAPIResponse(operationTransactionTypeStatusModel.Response) && operationTransactionTypeStatusModel.ReturnedData != null)
                    {
                        TransactionTypeStatusModel = operationTransactionTypeStatusModel.ReturnedData;
                        // A failed status check leaves bRes false and the limits unset.
                        bRes = LoadTxLimits();
                    }
                }
            }
            catch (Exception ex)
            {
                Utils.HandleError(ex);
                bRes = false;
            }

            return bRes;
        }

        public bool LoadTxLimits()
        {
            bool bRes = false;

            try
            {
                // Without financials nothing is set and false is returned; the slider keeps its
                // earlier values.
                if (InvestorFinancialsModel != null)
                {
                    InvestorTransactionTypeCode tranTypeCode = InvestorTransactionTypeCode.BUY_TOKEN;

                    // A fresh limit control model is built for each load and initialised from the
                    // same financials before it is published to the page.
                    TransactionLimitControlViewModel txLimitViewModel = new();
                    txLimitViewModel.Init(tranTypeCode, InvestorFinancialsModel);
                    TransactionLimitControlViewModel = txLimitViewModel;

                    // Whole tokens only: a limit of 25.9 tokens allows 25.
                    MaxTXAmount = Math.Floor(InvestorFinancialsModel.GetMaxTxAmount(tranTypeCode.ToString()));

                    // The slider stops at the fewer of the tokens the tradable cash pays for and the
                    // limit: 100.00 at 2.50 a token pays for 40, so a limit of 25 gives 25.
                    SliderMaxValue = Math.Min(Math.Floor(InvestorFinancialsModel.TradableCash / TokenUnitBuyPrice), MaxTXAmount);
                    // The lowest pick is 1 token, or 0 when nothing can be bought: a maximum of 25
                    // gives 1, and a maximum of 0 gives 0.
                    SliderMinValue = Math.Min(SliderMaxValue, 1);
                    SliderStepFrequency = 1;
                    // One tick per twentieth of the range, cut to whole tokens: 25 gives 1, 100
                    // gives 5, and anything under 20 gives 0.
                    SliderTickFrequency = (int)(SliderMaxValue / 20);
                    // The amount starts at the minimum, so at 1 token when buying is possible,
                    // which also sets the cost and cash-left labels.
                    NumofTokensToBuy = (int)SliderMinValue;

                    // Buying needs at least one token that both the cash and the limit allow.
                    OperationEnabled = SliderMaxValue > 0;
                    // The message depends on the limit alone: with a limit of 25 but cash for no
                    // token, buying is disabled and no reason is shown.
                    DisplayOperationDisabledMessage = MaxTXAmount <= 0;
                    OnPropertyChanged(nameof(ConfirmButtonEnabled));

                    bRes = true;
                }
            }
            catch (Exception ex)
            {
                Utils.HandleError(ex);
                bRes = false;
            }

            return bRes;
        }

        /// <summary>
        /// Success is only the response check; the caller sets PurchaseSuccessful.
        /// </summary>
        public async Task<bool> BuyTokensAsync(InvestorTransactionInitiateModel newTransaction)
        {
            bool bRes = false;

            try
            {
                // The transaction is built by the caller; only the status of the reply is used,
                // not its returned string.
                APIResult<string> operationResult = await DataStore.BuySellTokenSync(newTransaction);
                bRes = await CheckWebAPIResponse(operationResult.Response);
            }
            catch (Exception ex)
            {
                Utils.HandleError(ex);
                bRes = false;
            }

            return bRes;
        }
    }
}
