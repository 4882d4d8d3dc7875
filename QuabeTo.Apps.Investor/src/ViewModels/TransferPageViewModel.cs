/*
 * Backs a screen that sends either tokens or funds to a chosen recipient, switching between the
 * two with TransferMode. Changing the mode runs LoadTxLimits, which rebuilds the limit control,
 * sets the slider bounds from InvestorFinancialsModel, resets both amounts and sets
 * OperationEnabled; property setters then re-notify the computed labels and ConfirmButtonEnabled
 * that depend on them. LoadRESTDataAsync fetches the enable status of both transfer types,
 * LoadTransactionFeesAsync prices the current amount, and TransferTokensAsync or
 * TransferFundsAsync submit the transaction through the shared DataStore. Each async call reports
 * failure as false and sends exceptions to Utils.HandleError instead of throwing.
 */
using Models = QuabeTo.Common.Entities.Models;
using QuabeTo.Common.Entities.Models;
using Syncfusion.Maui.Buttons;
using QuabeTo.Apps.Investor.Services;
using System.Collections.ObjectModel;
using QuabeTo.Common.Utils;
using static QuabeTo.Common.Utils.Enums;
using QuabeTo.Apps.Investor.Helpers;

namespace QuabeTo.Apps.Investor.ViewModels;

public class TransferPageViewModel : BaseViewModel
{
    /// <summary>
    /// Financial snapshot read by LoadTxLimits, FundsLeftInWalletLabel and
    /// OperationDisableReasonMessage; the setter re-notifies the reason message because that text
    /// is derived from this model.
    /// </summary>
    InvestorFinancialsModel _investorFinancialsModel;
    public InvestorFinancialsModel InvestorFinancialsModel
    {
        get { return _investorFinancialsModel; }
        set { 

            if (value != _investorFinancialsModel) 
            { 
                _investorFinancialsModel = value; 
                OnPropertyChanged(nameof(InvestorFinancialsModel));
                OnPropertyChanged(nameof(OperationDisableReasonMessage));
            } 
        }
    }

    /// <summary>
    /// Replaced with a fresh, initialised instance each time LoadTxLimits runs, so bindings follow
    /// the current transfer type; the setter notifies even when the same instance is assigned.
    /// </summary>
    TransactionLimitControlViewModel _transactionLimitControlViewModel;
    public TransactionLimitControlViewModel TransactionLimitControlViewModel
    {
        get { return _transactionLimitControlViewModel; }
        set
        {
            _transactionLimitControlViewModel = value;
            OnPropertyChanged(nameof(TransactionLimitControlViewModel));
        }
    }

    TransferType _transferMode;
    /// <summary>
    /// The field is assigned before LoadTxLimits runs because that method reads TransferMode to
    /// pick its branch; the notifications come after it, so bound views read the new slider bounds
    /// and amounts.
    /// </summary>
    public TransferType TransferMode
    {
        get { return _transferMode; }
        set
        {
            if (value != _transferMode)
            {
                _transferMode = value;

                LoadTxLimits();

                OnPropertyChanged(nameof(TransferMode));
                OnPropertyChanged(nameof(TransferModeLabel));
                OnPropertyChanged(nameof(ConfirmButtonEnabled));
                OnPropertyChanged(nameof(OperationDisableReasonMessage));
                OnPropertyChanged(nameof(TransferConfirmationPopUpLabel));
                OnPropertyChanged(nameof(TransferConfirmationPopUpTypeIcon));
                OnPropertyChanged(nameof(TransferConfirmationPopUpTXAmountLabel));
            }
        }
    }

    /// <summary>
    /// Any mode other than TOKENS falls through to the second resource string; both results are
    /// upper-cased.
    /// </summary>
    public string TransferModeLabel
    {
        get
        {
            if (TransferMode == TransferType.TOKENS)
            {
                return LocalizationResourceManager.Instance["TransferPage_04909"].ToString().ToUpper();
            }

            return LocalizationResourceManager.Instance["TransferPage_04910"].ToString().ToUpper();
        }
    }

    decimal _sliderMinValue;
    /// <summary>
    /// MinAmountToTransferLabel formats this value, so it is re-notified here along with the slider
    /// minimum.
    /// </summary>
    public decimal SliderMinValue
    {
        get { return _sliderMinValue; }
        set { if (value != _sliderMinValue) { _sliderMinValue = value; OnPropertyChanged(nameof(SliderMinValue)); OnPropertyChanged(nameof(MinAmountToTransferLabel)); } }
    }

    decimal _sliderMaxValue;
    public decimal SliderMaxValue
    {
        get { return _sliderMaxValue; }
        set { if (value != _sliderMaxValue) { _sliderMaxValue = value; OnPropertyChanged(nameof(SliderMaxValue)); } }
    }

    decimal _sliderStepFrequency;
    public decimal SliderStepFrequency
    {
        get { return _sliderStepFrequency; }
        set { if (value != _sliderStepFrequency) { _sliderStepFrequency = value; OnPropertyChanged(nameof(SliderStepFrequency)); } }
    }

    decimal _sliderTickFrequency;
    public decimal SliderTickFrequency
    {
        get { return _sliderTickFrequency; }
        set { if (value != _sliderTickFrequency) { _sliderTickFrequency = value; OnPropertyChanged(nameof(SliderTickFrequency)); } }
    }

    /// <summary>
    /// True only with a recipient selected, a positive amount for the active mode and
    /// OperationEnabled; for example, FUNDS mode with FundsToTransfer at 0 stays disabled even
    /// after a recipient is picked.
    /// </summary>
    public bool ConfirmButtonEnabled
    {
        get
        {
            return SelTransferRecipient != null && (
                ((TransferMode == TransferType.TOKENS) && NumofTokensToTransfer > 0) ||
                ((TransferMode == TransferType.FUNDS) && FundsToTransfer > decimal.Zero)
               ) && OperationEnabled
               ;
        }
    }

   /// <summary>
   /// LoadTxLimits reads this selection, so slider bounds only follow a new token type once
   /// LoadTxLimits runs again; the wallet label, popup icon and fee lookup also read it.
   /// </summary>
   TokenHoldingListViewModel _tokenTypeToTransfer;
   public TokenHoldingListViewModel TokenTypeToTransfer
    {
        get { return _tokenTypeToTransfer; }
        set
        {
            if (value != _tokenTypeToTransfer)
            {
                _tokenTypeToTransfer = value;
                OnPropertyChanged(nameof(TokenTypeToTransfer));
            }
        }
    }

    /// <summary>
    /// Starts as an empty collection so it is never null before the constructor replaces it with a
    /// copy of the supplied array.
    /// </summary>
    private ObservableCollection<TokenHoldingListViewModel> _listTokenHoldingsCollection = new ObservableCollection<TokenHoldingListViewModel>();
    public ObservableCollection<TokenHoldingListViewModel> ListTokenHoldingsCollection
    {
        get => _listTokenHoldingsCollection;
        set
        {
            _listTokenHoldingsCollection = value;
            OnPropertyChanged(nameof(ListTokenHoldingsCollection));
        }
    }

    int _numofTokensToTransfer;
    /// <summary>
    /// Unlike most setters here there is no equality check, so every assignment re-raises the label
    /// and button notifications.
    /// </summary>
    public int NumofTokensToTransfer
    {
        get { return _numofTokensToTransfer; }
        set
        {
            _numofTokensToTransfer = value;
            OnPropertyChanged(nameof(NumofTokensToTransfer));
            OnPropertyChanged(nameof(NumofTokensToTransferLabel));
            OnPropertyChanged(nameof(NumberOfTokensLeftInWalletLabel));
            OnPropertyChanged(nameof(ConfirmButtonEnabled));
        }
    }

    /// <summary>
    /// Counts below 2 (0 or 1) take General_00124 and larger counts take General_00125; for
    /// example, 1 uses the first resource and 5 the second.
    /// </summary>
    public string NumofTokensToTransferLabel
    {
        get
        {
           if (NumofTokensToTransfer<2)
            {
                return ((decimal)NumofTokensToTransfer).FormatTokenAmount() + " " + LocalizationResourceManager.Instance["General_00124"].ToString();
            }
           
           return ((decimal)NumofTokensToTransfer).FormatTokenAmount() + " " + LocalizationResourceManager.Instance["General_00125"].ToString();
        }
    }

    /// <summary>
    /// Remaining tokens are the held count minus the chosen count, with no selection counting as 0
    /// held; for example, 10 held and 4 chosen gives 6, shown with General_00125.
    /// </summary>
    public string NumberOfTokensLeftInWalletLabel
    {
        get
        {
            decimal tokenNumber = (_tokenTypeToTransfer != null ? _tokenTypeToTransfer.NumberOfTokensHeld : 0) - NumofTokensToTransfer;
            
            if (tokenNumber < 2)
            {
                return tokenNumber.FormatTokenAmount() + " " + LocalizationResourceManager.Instance["General_00124"].ToString();
            }

            return tokenNumber.FormatTokenAmount() + " " + LocalizationResourceManager.Instance["General_00125"].ToString();
        }
    }

    /// <summary>
    /// Same singular and plural rule as NumofTokensToTransferLabel, but returns only the resource
    /// word without the number.
    /// </summary>
    public string TokensTransferConfirmationLabel
    {
        get
        {
            if (NumofTokensToTransfer < 2)
            {
                return LocalizationResourceManager.Instance["General_00124"].ToString();
            }

            return LocalizationResourceManager.Instance["General_00125"].ToString();
        }
    }

    decimal _fundsToTransfer;
    public decimal FundsToTransfer
    {
        get { return _fundsToTransfer; }
        set
        {
            if (value != _fundsToTransfer)
            {
                _fundsToTransfer = value;
                OnPropertyChanged(nameof(FundsToTransfer));
                OnPropertyChanged(nameof(FundsToTransferLabel));
                OnPropertyChanged(nameof(FundsLeftInWalletLabel));
                OnPropertyChanged(nameof(ConfirmButtonEnabled));
            }
        }
    }

    /// <summary>
    /// Formats the chosen amount with FormatForUSD for display.
    /// </summary>
    public string FundsToTransferLabel
    {
        get
        {
            return FundsToTransfer.FormatForUSD();
        }
    }

    /// <summary>
    /// Needs InvestorFinancialsModel and its InvestorCashOnHandModel to be set when read; for
    /// example, 500 cash on hand with 150 chosen shows 350 formatted by FormatForUSD.
    /// </summary>
    public string FundsLeftInWalletLabel
    {
        get
        {
            return (InvestorFinancialsModel.InvestorCashOnHandModel.CashOnHand - FundsToTransfer).FormatForUSD();
        }
    }

    public string MinAmountToTransferLabel
    {
        get
        {
            return SliderMinValue.FormatForUSD();
        }
    }

    /// <summary>
    /// Filled by LoadRESTDataAsync; the setter stores the value without raising any change
    /// notification.
    /// </summary>
    TransactionTypeStatusModel _transactionTypeStatusModel_FundTransfer;
    public TransactionTypeStatusModel TransactionTypeStatusModel_FundTransfer
    {
        get
        {
            return _transactionTypeStatusModel_FundTransfer;
        }
        set
        {
            if (value != _transactionTypeStatusModel_FundTransfer)
            {
                _transactionTypeStatusModel_FundTransfer = value;
            }
        }
    }

    TransactionTypeStatusModel _transactionTypeStatusModel_TokenTransfer;
    public TransactionTypeStatusModel TransactionTypeStatusModel_TokenTransfer
    {
        get
        {
            return _transactionTypeStatusModel_TokenTransfer;
        }
        set
        {
            if (value != _transactionTypeStatusModel_TokenTransfer)
            {
                _transactionTypeStatusModel_TokenTransfer = value;
            }
        }
    }

    /// <summary>
    /// Fills the [hours] and [minutes] placeholders of General_00131 from the fund-transfer status,
    /// or returns an empty string until that status has been loaded.
    /// </summary>
    public string TransactionTypeStatusModel_FundTransfer_LockedMessage
    {
        get
        {
            if(TransactionTypeStatusModel_FundTransfer!=null)
            {
                return LocalizationResourceManager.Instance["General_00131"].ToString()
                                                                            .Replace("[hours]", TransactionTypeStatusModel_FundTransfer.HoursLeftToUnlock.ToString())
                                                                            .Replace("[minutes]", TransactionTypeStatusModel_FundTransfer.MinutesLeftToUnlock.ToString())
                                                                            ;
            }

            return "";
        }
    }

    /// <summary>
    /// Same placeholder substitution as the fund-transfer message, using the token-transfer status
    /// instead.
    /// </summary>
    public string TransactionTypeStatusModel_TokenTransfer_LockedMessage
    {
        get
        {
            if (TransactionTypeStatusModel_TokenTransfer != null)
            {
                return LocalizationResourceManager.Instance["General_00131"].ToString()
                                                                            .Replace("[hours]", TransactionTypeStatusModel_TokenTransfer.HoursLeftToUnlock.ToString())
                                                                            .Replace("[minutes]", TransactionTypeStatusModel_TokenTransfer.MinutesLeftToUnlock.ToString())
                                                                            ;
            }

            return "";
        }
    }

    decimal _maxTXAmount;
    /// <summary>
    /// Assigned only in the token branch of LoadTxLimits, and only when a token type is selected,
    /// already floored to a whole number; a value of zero or less puts General_00132 first in
    /// OperationDisableReasonMessage.
    /// </summary>
    public decimal MaxTXAmount
    {
        get
        {
            return _maxTXAmount;
        }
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

    /// <summary>
    /// Overridden so that a change to the base flag also re-evaluates ConfirmButtonEnabled.
    /// </summary>
    public override bool OperationEnabled
    {
        get => base.OperationEnabled;
        set
        {
            if (value != base.OperationEnabled)
            {
                base.OperationEnabled = value;
                OnPropertyChanged(nameof(ConfirmButtonEnabled));
            }
        }

    }

    /// <summary>
    /// Empty while InvestorFinancialsModel is null. A non-positive MaxTXAmount wins over the mode
    /// checks; otherwise FUNDS reports no tradable cash and TOKENS reports an empty holdings list.
    /// A null holdings collection yields no message.
    /// </summary>
    public string OperationDisableReasonMessage
    {
        get
        {
            string reason = "";

            if (InvestorFinancialsModel != null)
            {
                if (MaxTXAmount <= decimal.Zero)
                {
                    reason = LocalizationResourceManager.Instance["General_00132"].ToString();
                }
                else if (TransferMode == TransferType.FUNDS)
                {
                    if (InvestorFinancialsModel.TradableCash <= decimal.Zero)
                    {
                        reason = LocalizationResourceManager.Instance["General_00135"].ToString();
                    }
                }
                else if (TransferMode == TransferType.TOKENS)
                {
                    if (ListTokenHoldingsCollection != null && ListTokenHoldingsCollection.Count <= 0)
                    {
                        reason = LocalizationResourceManager.Instance["General_00136"].ToString();
                    }
                }
            }

            return reason;
        }
    }

    InvestorTransferRecipientModel _selTransferRecipient;
    public InvestorTransferRecipientModel SelTransferRecipient
    {
        get
        {
            return _selTransferRecipient;
        }
        set
        {
            if (value != _selTransferRecipient)
            {
                _selTransferRecipient = value;
                OnPropertyChanged(nameof(SelTransferRecipient));
                OnPropertyChanged(nameof(IsTransferRecipientSelected));
                OnPropertyChanged(nameof(ConfirmButtonEnabled));
            }
        }
    }

    /// <summary>
    /// Exposes the null check on the recipient so the view can bind to it; re-notified from the
    /// SelTransferRecipient setter.
    /// </summary>
    public bool IsTransferRecipientSelected
    {
        get
        {
            return SelTransferRecipient != null;
        }
    }

    public string TransferConfirmationPopUpLabel
    {
        get
        {
            if (TransferMode == TransferType.TOKENS)
            {
                return LocalizationResourceManager.Instance["TransferPage_04907"].ToString();
            }
            else if (TransferMode == TransferType.FUNDS)
            {
                return LocalizationResourceManager.Instance["TransferPage_04908"].ToString();
            }

            return "";
        }
    }

    /// <summary>
    /// Token mode shows the selected holding's icon, or an empty string when nothing is selected;
    /// funds mode always uses the fixed money_stack_blue.png image.
    /// </summary>
    public string TransferConfirmationPopUpTypeIcon
    {
        get
        {
            if (TransferMode == TransferType.TOKENS)
            {
                return TokenTypeToTransfer?.Icon ?? "";
            }
            else if (TransferMode == TransferType.FUNDS)
            {
                return "money_stack_blue.png";
            }
            return "";
        }
    }

    /// <summary>
    /// Reuses the formatted amount of the active mode, so the popup shows the same text as the main
    /// labels.
    /// </summary>
    public string TransferConfirmationPopUpTXAmountLabel
    {
        get
        {
            if (TransferMode == TransferType.TOKENS)
            {
                return NumofTokensToTransferLabel;
            }
            else if (TransferMode == TransferType.FUNDS)
            {
                return FundsToTransferLabel;
            }

            return "";
        }
    }

    /// <summary>
    /// Takes the DataStore of the supplied view model so all REST calls go through the same store.
    /// InvestorFinancialsModel is set before TransferMode because LoadTxLimits, which the mode
    /// setter can trigger, does nothing while it is null. With no token type selected yet, a
    /// token-mode LoadTxLimits zeroes the slider and disables the operation.
    /// </summary>
    public TransferPageViewModel(TokenHoldingListViewModel[] listTokenHoldingsCollection, InvestorFinancialsModel investorFinancialsModel, BaseViewModel baseViewModel) : base()
    {
        base.DataStore = baseViewModel.DataStore;

        Title = LocalizationResourceManager.Instance["TransferPage_04900"].ToString();

        ListTokenHoldingsCollection = new ObservableCollection<TokenHoldingListViewModel>(listTokenHoldingsCollection);

        InvestorFinancialsModel = investorFinancialsModel;

        NumofTokensToTransfer = 0;
        FundsToTransfer = decimal.Zero;

        TransferMode = TransferType.TOKENS;

        TransferSuccessful = false;
    }

    /// <summary>
    /// Segment items for the mode selector, built by LoadRESTDataAsync; the setter always notifies.
    /// </summary>
    private List<SfSegmentItem> _segmentItems;
    public List<SfSegmentItem> SegmentItems
    {
        get { return _segmentItems; }
        set
        {
            _segmentItems = value;
            OnPropertyChanged("SegmentItems");
        }
    }

    /// <summary>
    /// Builds the two selector items in the Segments font, then queries the token-transfer status
    /// and the fund-transfer status one after the other. A failed first query does not stop the
    /// second. Returns true only when both responses pass CheckWebAPIResponse and return data; any
    /// exception is logged and gives false.
    /// </summary>
    public async Task<bool> LoadRESTDataAsync()
    {
        bool bRes = false;

        try
        {
            // The item texts are rendered in the Segments font family, at sizes 25 and 33, in the
            // same colour.
            List<SfSegmentItem> segmentedItems = new List<SfSegmentItem> {
                    new SfSegmentItem() { Text = "B", TextStyle = new SegmentTextStyle() { FontSize = 25, FontFamily = "Segments", TextColor = Utils.FromHex("#01488a") } },
                    new SfSegmentItem() { Text = "C", TextStyle = new SegmentTextStyle() { FontSize = 33, FontFamily = "Segments", TextColor = Utils.FromHex("#01488a") } }
                };
            SegmentItems = segmentedItems;

            bool bRes1 = false;
            bool bRes2 = false;

            //Check if InvestorToken Transfers are enabled
            APIResult <TransactionTypeStatusModel> operationResult = await DataStore.GetInvestorTransactionTypeEnabledAsync(InvestorTransactionTypeCode.TRANSFER_TOKENS);

            if (await CheckWebAPIResponse(operationResult.Response))
            {
                if (operationResult.ReturnedData!=null)
                {
                    TransactionTypeStatusModel_TokenTransfer = operationResult.ReturnedData;

                    bRes1 = true;
                }
            }

            //Check if InvestorFund Transfers are enabled
            operationResult = await DataStore.GetInvestorTransactionTypeEnabledAsync(InvestorTransactionTypeCode.TRANSFER_FUNDS);

            if (await CheckWebAPIResponse(operationResult.Response))
            {
                if (operationResult.ReturnedData != null)
                {
                    TransactionTypeStatusModel_FundTransfer = operationResult.ReturnedData;

                    bRes2 = true;
                }
            }

            // Both flags are already computed at this point, so the result is true only when both
            // status models were stored.
            bRes = bRes1 & bRes2;
        }
        catch (Exception exp)
        {
            Utils.HandleError(exp);

            bRes = false;
        }

        return bRes;
    }

    /// <summary>
    /// Runs synchronously and returns false only when InvestorFinancialsModel is null or an
    /// exception is caught. The token branch caps the slider at the smaller of the token's tradable
    /// count and the floored max transaction amount; the funds branch uses the floored max amount
    /// alone. Both set the minimum, step and tick spacing, reset the other mode's amount and set
    /// OperationEnabled from whether the maximum is positive.
    /// </summary>
    public bool LoadTxLimits()
    {
        bool bRes = false;

        try
        {
            if (InvestorFinancialsModel != null)
            {
                // Any mode other than TOKENS maps to the fund-transfer code for both the limit
                // control and GetMaxTxAmount.
                InvestorTransactionTypeCode investorTransactionTypeCode = (TransferMode == TransferType.TOKENS) ? InvestorTransactionTypeCode.TRANSFER_TOKENS : InvestorTransactionTypeCode.TRANSFER_FUNDS;

                TransactionLimitControlViewModel transactionLimitControlViewModel = new TransactionLimitControlViewModel();
                transactionLimitControlViewModel.Init(investorTransactionTypeCode, InvestorFinancialsModel);
                TransactionLimitControlViewModel = transactionLimitControlViewModel;

                if (TransferMode == TransferType.TOKENS)
                {
                    if (TokenTypeToTransfer != null) 
                    { 
                        // Worked example: GetMaxTxAmount gives 30.7 and the token has 45 tradable,
                        // so MaxTXAmount becomes 30, the slider runs 1 to 30, the tick spacing is
                        // (int)(30/20) = 1 and the count starts at 1.
                        MaxTXAmount =InvestorFinancialsModel.GetMaxTxAmount(investorTransactionTypeCode.ToString());
                        MaxTXAmount = Math.Floor(MaxTXAmount);

                        SliderMaxValue = Math.Min(InvestorFinancialsModel.GetTradableTokens(TokenTypeToTransfer.TokenId), MaxTXAmount);
                        // When the maximum is 0, the minimum is 0 too, so the count starts at 0
                        // and the operation is disabled.
                        SliderMinValue = Math.Min(SliderMaxValue, 1);
                        SliderStepFrequency = 1;
                        // The int cast truncates, so any maximum below 20 gives a tick spacing of
                        // 0.
                        SliderTickFrequency = (int)(SliderMaxValue/20);

                        // The funds amount is cleared so that ConfirmButtonEnabled and the popup
                        // labels reflect only the token amount.
                        FundsToTransfer = decimal.Zero;
                        NumofTokensToTransfer = (int)SliderMinValue;

                        OperationEnabled = SliderMaxValue > decimal.Zero ? true : false;

                        // The disabled message is shown only when a selected token has nothing
                        // transferable, not when no token is selected.
                        DisplayOperationDisabledMessage = !OperationEnabled;
                    }
                    else
                    {
                        // With no token type selected, every slider value and the count are zeroed
                        // and the operation is disabled, but the disabled message stays hidden.
                        SliderMaxValue = decimal.Zero;
                        SliderMinValue = decimal.Zero;
                        SliderStepFrequency = decimal.Zero;
                        SliderTickFrequency = decimal.Zero;

                        NumofTokensToTransfer = 0;

                        OperationEnabled = false;

                        DisplayOperationDisabledMessage = false;
                    }
                }
                else if (TransferMode == TransferType.FUNDS)
                {
                    // Worked example: a maximum of 1234.56 floors to 1234, the minimum is
                    // min(1234, 100) = 100, the tick spacing is 61 and FundsToTransfer starts at
                    // 100; a maximum of 60 would start at 60.
                    decimal maxTradableTX = InvestorFinancialsModel.GetMaxTxAmount(investorTransactionTypeCode.ToString());
                    maxTradableTX = Math.Floor(maxTradableTX);

                    SliderMaxValue = maxTradableTX;
                    SliderMinValue = Math.Min(SliderMaxValue, 100);
                    SliderStepFrequency = 50;
                    SliderTickFrequency = (int)(SliderMaxValue / 20);

                    // The minimum is cast to int before being assigned, so the starting funds
                    // amount is always a whole number.
                    FundsToTransfer = (int)SliderMinValue;
                    NumofTokensToTransfer = 0;

                    OperationEnabled = SliderMaxValue > decimal.Zero ? true : false;

                    DisplayOperationDisabledMessage = !OperationEnabled;
                }

                bRes = true;
            }
        }
        catch (Exception exp)
        {
            Utils.HandleError(exp);

            bRes = false;
        }

        return bRes;
    }

    decimal _transactionFee;
    /// <summary>
    /// The setter re-notifies the fee label and IsThereTransactionFee because both derive from this
    /// value.
    /// </summary>
    public decimal TransactionFee
    {
        get { return _transactionFee; }
        set { if (value != _transactionFee) { _transactionFee = value; OnPropertyChanged(nameof(TransactionFee)); OnPropertyChanged(nameof(TransactionFeeLabel)); OnPropertyChanged(nameof(IsThereTransactionFee)); } }
    }

    public string TransactionFeeLabel
    {
        get => TransactionFee.FormatForUSD();
        
    }

    /// <summary>
    /// Lets the view hide the fee line when the fee is zero or less.
    /// </summary>
    public bool IsThereTransactionFee
    {
        get => TransactionFee > decimal.Zero;
    }

    /// <summary>
    /// Builds a fee request for the active mode and asks DataStore for the fee, storing it in
    /// TransactionFee only when the response passes CheckWebAPIResponse. If no request could be
    /// built, no fee call is made, the previous fee stays and the result is false.
    /// </summary>
    public async Task<bool> LoadTransactionFeesAsync()
    {
        bool bRes = false;

        try
        {
            TransactionFeeSelectionModel transactionFeeSelectionModel = null;

            if (TransferMode == TransferType.TOKENS)
            {
                // Token mode needs a selected token type, because its IndustryCategoryId is used
                // to look up the token and its price.
                APIResult<TokenModel> tokenOperationResult = await DataStore.GetTokenForIndustryType(_tokenTypeToTransfer.IndustryCategoryId);

                if (await CheckWebAPIResponse(tokenOperationResult.Response))
                {
                    if (tokenOperationResult.ReturnedData != null)
                    {
                        TokenModel token = tokenOperationResult.ReturnedData;

                        if (token.Price==null)
                        {
                            // A missing price throws; the catch below logs it, so the caller
                            // receives false and TransactionFee is left unchanged.
                            throw new Exception("Unable to retreive Token price.");
                        }

                        // The transaction amount is the count times the unit price; for example, 5
                        // tokens at 12.50 give 62.50.
                        transactionFeeSelectionModel = new TransactionFeeSelectionModel()
                        {
                            CurrencyId = 1,
                            TxAmount = (NumofTokensToTransfer*token.Price.Amount),
                            NumberOfTokens = NumofTokensToTransfer,
                            TransactionTypeCode = InvestorTransactionTypeCode.TRANSFER_TOKENS
                        };
                    }
                }
            }
            else if (TransferMode == TransferType.FUNDS)
            {
                // Funds mode prices the chosen amount directly and needs no token lookup.
                transactionFeeSelectionModel = new TransactionFeeSelectionModel()
                {
                    CurrencyId = 1,
                    TxAmount = FundsToTransfer,
                    TransactionTypeCode = InvestorTransactionTypeCode.TRANSFER_FUNDS
                };
            }

            if (transactionFeeSelectionModel != null)
            {

                APIResult<decimal> operationResult = await DataStore.GetInvestorTransactionFeeAsync(transactionFeeSelectionModel);

                if (await CheckWebAPIResponse(operationResult.Response))
                {
                    TransactionFee = operationResult.ReturnedData;

                    bRes = true;
                }
            }
        }
        catch (Exception exp)
        {
            Utils.HandleError(exp);

            bRes = false;
        }

        return bRes;
    }

    /// <summary>
    /// Success is the result of CheckWebAPIResponse on the response; exceptions are logged and
    /// reported as false.
    /// </summary>
    public async Task<bool> TransferTokensAsync(InvestorTransactionInitiateModel newTransaction)
    {
        bool bRes = false;
        try
        {
            APIResult<bool> transferResult = await DataStore.TransferTokensSync(newTransaction);

            bRes = await CheckWebAPIResponse(transferResult.Response);
        }
        catch (Exception exp)
        {
            Utils.HandleError(exp);

            bRes = false;
        }

        return bRes;
    }

    /// <summary>
    /// Same flow as TransferTokensAsync, but sends the transaction to the fund-transfer call.
    /// </summary>
    public async Task<bool> TransferFundsAsync(InvestorTransactionInitiateModel newTransaction)
    {
        bool bRes = false;
        try
        {
            APIResult<bool> transferResult = await DataStore.TransferFundsSync(newTransaction);

            bRes = await CheckWebAPIResponse(transferResult.Response);
        }
        catch (Exception exp)
        {
            Utils.HandleError(exp);

            bRes = false;
        }

        return bRes;
    }

    /// <summary>
    /// Plain auto-property with no change notification; within this class it is only set to false,
    /// by the constructor.
    /// </summary>
    public bool TransferSuccessful { get; set; }
}
