/*
 * Backs a page where an investor sells units of one token holding. LoadRESTDataAsync fetches three
 * things in sequence: the investor's financials, the token for the holding's industry category,
 * and the sell-transaction status. LoadTxLimits then derives slider bounds from the tradable token
 * count and the whole-number sell limit. The chosen count in NumofTokensToSell drives the singular
 * or plural labels, the remaining-tokens label and whether confirm is enabled.
 * LoadTransactionFeesAsync prices that count for a fee quote, and SellTokensAsync submits a
 * prepared transaction; each returns false after handing any exception to the shared error
 * handler.
 */
namespace QuabeTo.Apps.Investor.ViewModels
{
    public class SellTokensPageViewModel : BaseViewModel
    {
        private TransactionLimitControlViewModel _transactionLimitControlViewModel;
        private Common.Entities.Models.InvestorFinancialsModel _investorFinancialsModel;
        private Common.Entities.Models.TokenModel _tokenModel;

        /// <summary>
        /// Set from the constructor argument; its IndustryCategoryId selects which token
        /// LoadRESTDataAsync fetches.
        /// </summary>
        private TokenHoldingListViewModel _tokenTypeToSell;

        private decimal _sliderMinValue;
        private decimal _sliderMaxValue;
        /// <summary>
        /// Step and tick start at 1 and 10 until LoadTxLimits replaces them from the loaded limits.
        /// </summary>
        private decimal _sliderStepFrequency = 1;
        private decimal _sliderTickFrequency = 10;
        private int _numofTokensToSell;

        private decimal _transactionFee;
        private decimal _maxTXAmount;

        private Common.Entities.Models.TransactionTypeStatusModel? _transactionTypeStatusModel;


        public bool SaleSuccessful { get; set; }

        /// <summary>
        /// The base receives null, and DataStore is copied from the calling view model, so every
        /// REST call here goes through the caller's store.
        /// </summary>
        public SellTokensPageViewModel(BaseViewModel baseViewModel, TokenHoldingListViewModel tokenHoldingListViewModel) : base(null)
        {
            DataStore = baseViewModel.DataStore;
            Title = Helpers.LocalizationResourceManager.Instance["SellTokensPage_04100"].ToString();
            _tokenTypeToSell = tokenHoldingListViewModel;

            // The field starts at 0, so this assignment passes the setter's change check and
            // raises the label and confirm-button notifications once.
            NumofTokensToSell = 1;

            SaleSuccessful = false;
        }

        #region Properties

        #region Initialization

        public TransactionLimitControlViewModel? TransactionLimitControlViewModel
        {
            get => _transactionLimitControlViewModel;
            set
            {
                _transactionLimitControlViewModel = value;
                OnPropertyChanged(nameof(TransactionLimitControlViewModel));
            }
        }

        public Common.Entities.Models.InvestorFinancialsModel? InvestorFinancialsModel
        {
            get => _investorFinancialsModel;

            set
            {
                if (value != _investorFinancialsModel)
                {
                    _investorFinancialsModel = value;
                    OnPropertyChanged(nameof(InvestorFinancialsModel));
                }
            }
        }
        public TokenHoldingListViewModel? TokenTypeToSell
        {
            get => _tokenTypeToSell;
            set
            {
                if (value != _tokenTypeToSell)
                {
                    _tokenTypeToSell = value;
                    OnPropertyChanged(nameof(TokenTypeToSell));
                }
            }
        }

        public Common.Entities.Models.TokenModel? TokenModel
        {
            get => _tokenModel;
            set
            {
                if (value != _tokenModel)
                {
                    _tokenModel = value;
                    // The coin images and unit price are computed from this model, so their change
                    // notifications are raised together with it.
                    OnPropertyChanged(nameof(TokenModel));
                    OnPropertyChanged(nameof(CoinFileName));
                    OnPropertyChanged(nameof(CoinStackFileName));
                    OnPropertyChanged(nameof(TokenUnitSellPrice));
                }
            }
        }


        /// <summary>
        /// Falls back to 0 while no token is loaded, which makes a fee request made before loading
        /// price the sale at zero.
        /// </summary>
        public decimal TokenUnitSellPrice
        {
            get
            {
                if (_tokenModel != null)
                {
                    return (_tokenModel.Price.Amount);
                }
                return 0.0M;
            }
        }

        public string CoinFileName
        {
            get
            {
                if (_tokenModel != null)
                {
                    return _tokenModel.CoinFileName;
                }
                return "";
            }
        }


        public string CoinStackFileName
        {
            get
            {
                if (_tokenModel != null)
                {
                    return _tokenModel.CoinStackIcon;
                }
                return "";
            }
        }


        public decimal SliderMinValue
        {
            get => _sliderMinValue;
            set
            {
                if (value != _sliderMinValue)
                {
                    _sliderMinValue = value;
                    OnPropertyChanged(nameof(SliderMinValue));
                }
            }
        }
        /// <summary>
        /// The remaining-tokens label subtracts from this maximum, so it is refreshed whenever the
        /// maximum moves.
        /// </summary>
        public decimal SliderMaxValue
        {
            get => _sliderMaxValue;
            set
            {
                if (value != _sliderMaxValue)
                {
                    _sliderMaxValue = value;
                    OnPropertyChanged(nameof(SliderMaxValue));
                    OnPropertyChanged(nameof(NumberOfTokensLeftInWalletLabel));
                }
            }
        }

        public decimal SliderStepFrequency
        {
            get => _sliderStepFrequency;
            set
            {
                if (value != _sliderStepFrequency)
                {
                    _sliderStepFrequency = value;
                    OnPropertyChanged(nameof(SliderStepFrequency));
                }
            }
        }


        public decimal SliderTickFrequency
        {
            get => _sliderTickFrequency;
            set
            {
                if (value != _sliderTickFrequency)
                {
                    _sliderTickFrequency = value;
                    OnPropertyChanged(nameof(SliderTickFrequency));
                }
            }
        }

        #endregion

        #region UserInput

        public int NumofTokensToSell
        {
            get => _numofTokensToSell;
            set
            {
                if (value != _numofTokensToSell)
                {
                    _numofTokensToSell = value;
                    // UpdateTotals runs before the notifications, so any totals it computes are
                    // current when bound labels re-read them.
                    UpdateTotals();

                    OnPropertyChanged(nameof(NumofTokensToSell));
                    OnPropertyChanged(nameof(NumofTokensToSellLabel));
                    OnPropertyChanged(nameof(NumberOfTokensLeftInWalletLabel));

                    OnPropertyChanged(nameof(ConfirmButtonEnabled));

                }
            }
        }


        public string NumofTokensToSellLabel
        {
            get
            {
                // Counts below 2, including 0, take the first localized unit word; 2 and above
                // take the second.
                if (NumofTokensToSell < 2)
                {
                    return $"{Common.Utils.Helpers.FormatTokenAmount(NumofTokensToSell)} {Helpers.LocalizationResourceManager.Instance["General_00124"]}";
                }
                else
                {
                    return $"{Common.Utils.Helpers.FormatTokenAmount(NumofTokensToSell)} {Helpers.LocalizationResourceManager.Instance["General_00125"]}";
                }
            }
        }

        public string NumberOfTokensLeftInWalletLabel
        {
            get
            {
                // Treats the slider maximum as the sellable total. For example, a maximum of 33
                // with 5 chosen leaves 28, which takes the plural word.
                decimal numOfTokensLeft = _sliderMaxValue - NumofTokensToSell;
                if (numOfTokensLeft < 2)
                {
                    return $"{Common.Utils.Helpers.FormatTokenAmount(numOfTokensLeft)} {Helpers.LocalizationResourceManager.Instance["General_00124"]}";
                }
                else
                {
                    return $"{Common.Utils.Helpers.FormatTokenAmount(numOfTokensLeft)} {Helpers.LocalizationResourceManager.Instance["General_00125"]}";
                }
            }
        }


        public bool ConfirmButtonEnabled
        {
            get
            {

                // OperationEnabled comes from the base view model and is set in LoadTxLimits, so
                // the button stays off until limits have loaded with a positive slider maximum.
                return (NumofTokensToSell > 0) && OperationEnabled;

            }
        }


        public string TokensSellConfirmationLabel
        {
            get
            {
                if (NumofTokensToSell < 2)
                {
                    return Helpers.LocalizationResourceManager.Instance["General_00124"].ToString();
                }
                else
                {
                    return Helpers.LocalizationResourceManager.Instance["General_00125"].ToString();
                }
            }
        }


        public decimal TransactionFee
        {
            get => _transactionFee;
            set
            {
                if (value != _transactionFee)
                {
                    _transactionFee = value;
                    OnPropertyChanged(nameof(TransactionFee));
                    OnPropertyChanged(nameof(TransactionFeeLabel));
                    OnPropertyChanged(nameof(IsThereTransactionFee));
                }
            }
        }

        public string TransactionFeeLabel
        {
            get => Common.Utils.Helpers.FormatForUSD(TransactionFee);
        }

        public bool IsThereTransactionFee
        {
            // Lets the page show the fee line only when the quoted fee is above zero.
            get => TransactionFee > 0;
        }



        #endregion

        #region Rest backend data
        public Common.Entities.Models.TransactionTypeStatusModel? TransactionTypeStatusModel
        {
            get => _transactionTypeStatusModel;
            set
            {
                if (value != _transactionTypeStatusModel)
                {
                    _transactionTypeStatusModel = value;
                }
            }
        }
        public string TransactionTypeLockedMessage
        {
            get
            {
                if (TransactionTypeStatusModel != null)
                {
                    // Fills the [hours] and [minutes] placeholders of the localized template with
                    // the time left until this transaction type unlocks.
                    return Helpers.LocalizationResourceManager.Instance["General_00131"].ToString()
                        .Replace("[hours]", TransactionTypeStatusModel.HoursLeftToUnlock.ToString())
                        .Replace("[minutes]", TransactionTypeStatusModel.MinutesLeftToUnlock.ToString());
                }
                else
                {
                    return "";
                }
            }
        }



        public string OperationDisableReasonMessage
        {
            get
            {
                string result = "";
                // A limit of zero or less, after flooring in LoadTxLimits, means no sale is
                // possible; any positive limit yields an empty message.
                if (MaxTXAmount <= 0)
                {
                    result = Helpers.LocalizationResourceManager.Instance["General_00132"].ToString();
                }
                return result;
            }
        }

        #endregion

        public decimal MaxTXAmount
        {
            get => _maxTXAmount;
            set
            {
                if (value != _maxTXAmount)
                {
                    _maxTXAmount = value;
                    OnPropertyChanged(nameof(MaxTXAmount));
                    OnPropertyChanged(nameof(OperationDisableReasonMessage));
                }
            }
        }

        #endregion

        public async Task<bool> LoadRESTDataAsync()
        {
            bool bRes = false;
            try
            {
                Services.APIResult<Common.Entities.Models.InvestorFinancialsModel> operationResult = await DataStore.GetInvestorFinancialsAsync();
                // Each request is checked with CheckWebAPIResponse before its data is used, and
                // each later request runs only when the earlier one passed, so one failure stops
                // the chain with false.
                if (await CheckWebAPIResponse(operationResult.Response))
                {
                    if (operationResult.ReturnedData is not null)
                    {
                        InvestorFinancialsModel = operationResult.ReturnedData;

                        // The token is looked up by the holding's industry category, and its Id
                        // later selects the tradable count in LoadTxLimits.
                        Services.APIResult<Common.Entities.Models.TokenModel> operationResult_Token = await DataStore.GetTokenForIndustryType(_tokenTypeToSell.IndustryCategoryId);
                        if (await CheckWebAPIResponse(operationResult_Token.Response))
                        {
                            if (operationResult_Token.ReturnedData != null)
                            {
                                TokenModel = operationResult_Token.ReturnedData;
                                // A token without a price is thrown as an exception, so it goes
                                // through the shared error handler and the method returns false.
                                if (TokenModel.Price is null)
                                {
                                    throw new Exception("Unable to retreive Token sell price.");
                                }

                                Services.APIResult<Common.Entities.Models.TransactionTypeStatusModel> operationTransactionTypeStatusModel = 
                                    await DataStore.GetInvestorTransactionTypeEnabledAsync(Common.Utils.Enums.InvestorTransactionTypeCode.SELL_TOKEN);
                                if (await CheckWebAPIResponse(operationTransactionTypeStatusModel.Response))
                                {
                                    if (operationTransactionTypeStatusModel.ReturnedData != null)
                                    {
                                        TransactionTypeStatusModel = operationTransactionTypeStatusModel.ReturnedData;
                                        // True here only when the status request succeeded and
                                        // returned data.
                                        bRes = true;
                                    }
                                }


                                // The && short-circuits, so LoadTxLimits runs only after the
                                // status loaded. A failure there leaves the slider and limits at
                                // their earlier values.
                                bRes = bRes && LoadTxLimits();
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                Helpers.Utils.HandleError(ex);
                bRes = false;
            }

            return bRes;
        }


        public bool LoadTxLimits()
        {
            bool bRes = false;
            try
            {
                // Without financials nothing is computed and false is returned, so
                // LoadRESTDataAsync must have set them first.
                if (InvestorFinancialsModel != null)
                {
                    Common.Utils.Enums.InvestorTransactionTypeCode tranTypeCode = Common.Utils.Enums.InvestorTransactionTypeCode.SELL_TOKEN;


                    // A new limit control is created and initialised for the sell type on each
                    // load, rather than reusing the previous one.
                    TransactionLimitControlViewModel txLimitViewModel = new();
                    txLimitViewModel.Init(tranTypeCode, InvestorFinancialsModel);
                    TransactionLimitControlViewModel = txLimitViewModel;

                    MaxTXAmount = InvestorFinancialsModel.GetMaxTxAmount(tranTypeCode.ToString());
                    // Flooring keeps the limit a whole number of tokens. For example, 33.7 becomes
                    // 33.
                    MaxTXAmount = Math.Floor(MaxTXAmount);

                    // The maximum is the smaller of tokens held for this token and the flooring
                    // limit. For example, 57 tradable and a limit of 33 give 33. TokenModel must
                    // already be set, or the thrown exception is caught below.
                    SliderMaxValue = Math.Min(InvestorFinancialsModel.GetTradableTokens(TokenModel.Id), MaxTXAmount );
                    // With a maximum of 0 the minimum also becomes 0, so the slider collapses to a
                    // single position instead of having its minimum above its maximum.
                    SliderMinValue = Math.Min(SliderMaxValue, 1);
                    SliderStepFrequency = 1;
                    // Aims for about twenty ticks across the range; the integer cast truncates, so
                    // 33 gives a tick of 1 and anything under 20 gives 0.
                    SliderTickFrequency = (int)(SliderMaxValue/20);
                    // Starts the selection at the minimum, so 1 when tokens are sellable and 0
                    // otherwise.
                    NumofTokensToSell = (int)SliderMinValue;

                    // Set after NumofTokensToSell, whose setter raised ConfirmButtonEnabled using
                    // the earlier OperationEnabled value, so the notification is raised again on
                    // the next lines.
                    OperationEnabled = (SliderMaxValue > 0) ? true : false;

                    // Reflects only the sell limit, so a zero tradable balance with a positive
                    // limit disables the operation without showing this message.
                    DisplayOperationDisabledMessage = MaxTXAmount <= 0;
                    OnPropertyChanged(nameof(ConfirmButtonEnabled));

                    bRes = true;
                }

            }
            catch (Exception ex)
            {
                Helpers.Utils.HandleError(ex);
                bRes = false;
            }

            return bRes;
        }

        public async Task<bool> LoadTransactionFeesAsync()
        {
            bool bRes = false;
            try
            {
                // The amount quoted is the chosen count times the unit sell price. For example, 5
                // tokens at 12.50 give 62.50, sent together with the count and the sell type code.
                Common.Entities.Models.TransactionFeeSelectionModel transactionFeeSelectionModel = new()
                {
                    CurrencyId = 1,
                    TxAmount = NumofTokensToSell * TokenUnitSellPrice,
                    NumberOfTokens = NumofTokensToSell,
                    TransactionTypeCode = Common.Utils.Enums.InvestorTransactionTypeCode.SELL_TOKEN
                };

                Services.APIResult<decimal> operationResult = await DataStore.GetInvestorTransactionFeeAsync(transactionFeeSelectionModel);
                if (await CheckWebAPIResponse(operationResult.Response))
                {
                    // The fee is updated only on a response that passes the check, so a failed
                    // quote leaves the previous fee and its label shown.
                    TransactionFee = operationResult.ReturnedData;
                    bRes = true;
                }
            }
            catch (Exception ex)
            {
                Helpers.Utils.HandleError(ex);
                bRes = false;
            }

            return bRes;
        }


        public async Task<bool> SellTokensAsync(Common.Entities.Models.InvestorTransactionInitiateModel newTransaction)
        {
            bool bRes = false;
            try
            {

                // The caller builds the transaction. The string returned by the store is not used;
                // success is decided by the response check alone.
                Services.APIResult<string> operationResult = await DataStore.BuySellTokenSync(newTransaction);
                bRes = await CheckWebAPIResponse(operationResult.Response);
            }
            catch (Exception ex)
            {
                Helpers.Utils.HandleError(ex);
                bRes = false;
            }

            return bRes;
        }

        private void UpdateTotals()
        {
        }
    }
}
