/*
 * The page lets an investor send either tokens or cash to a chosen recipient. The constructor
 * builds a TransferPageViewModel from the holdings and financials passed in, then starts LoadData
 * without awaiting it. LoadData fetches REST data and binds the transaction-limit control to the
 * view model's limit model. A segmented control switches between token and fund mode. Continue
 * loads fees, checks for zero amounts and tradable cash, then opens a confirmation popup whose
 * Confirm button builds and submits an InvestorTransactionInitiateModel. The recipient is picked
 * on a pushed list page, and the choice is copied back when that page disappears.
 */
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.ViewModels;
using QuabeTo.Common.Entities.Models;
using static QuabeTo.Common.Utils.Enums;
using static QuabeTo.Apps.Investor.Helpers.Utils;

namespace QuabeTo.Apps.Investor.Views;

public partial class TransferPage : ContentPage
{

   #region constructor
    public TransferPage(TokenHoldingListViewModel[] listTokenHoldingsCollection, InvestorFinancialsModel investorFinancialsModel)
	{	        
        // InitializeComponent has to run before LoadData, because LoadData reaches the named XAML
        // element transactionLimitControl.
        InitializeComponent();
        InitializePageLayout();
		// BaseViewModel comes from the app's service provider, and GetService yields null when no
		// such service is registered.
		BindingContext = new TransferPageViewModel( listTokenHoldingsCollection, investorFinancialsModel, App.ServiceProvider.GetService<BaseViewModel>());
        // Not awaited, so the constructor returns while the REST load is still running, and the
        // bool result is discarded.
        LoadData();
    }
    #endregion

    #region methods
    protected override void OnAppearing()
    {
        base.OnAppearing();
        // The title and the hidden tab bar are applied on every appearance, including when the
        // recipient list page is popped back to this one.
        AppShell.SetNavBarTitle(Title);
        Microsoft.Maui.Controls.Shell.SetTabBarIsVisible(this, false);
    }
    /// <summary>
    /// Returns true only when LoadRESTDataAsync completes without throwing. Failures go to
    /// Utils.HandleError and do not propagate to the caller.
    /// </summary>
    async Task<bool> LoadData()
    {
        bool bRet = false;
        TransferPageViewModel vm = (TransferPageViewModel)BindingContext;
        try
        {

            vm.ShowBusyIndicator = true;
            //Get Tx Limits
            try
            {
               await vm.LoadRESTDataAsync();
              
               //First Load the Limit View
                 this.transactionLimitControl.BindingContext=vm.TransactionLimitControlViewModel;

                // Only reached after the limit control has been bound to the freshly loaded limit
                // model.
                bRet = true;

            }
            catch (Exception ex)
            {

                Utils.HandleError(ex);
            }

            // Runs whether or not the load failed, because the inner catch absorbs the exception.
            vm.ShowBusyIndicator = false;
        }
        catch (Exception ex)
        {

            Utils.HandleError(ex);
        }
        return bRet;
    }

    private void TransferType_SelectionChanged(object sender, Syncfusion.Maui.Buttons.SelectionChangedEventArgs e)
    {

        int index = (int)(this.segmentedTransferType.SelectedIndex); //0 based
        TransferPageViewModel vm = (TransferPageViewModel)this.BindingContext;
        vm.ShowBusyIndicator = true;
        // Index 0 selects tokens and 1 selects funds. Any other index leaves the frames and
        // TransferMode unchanged but still rebinds the limit control below.
        switch (index)
        {
            case 0: //Token Transfer                               
                this.TokenTransferFrame.IsVisible = true;
                this.FundsTransferFrame.IsVisible = false;
                vm.TransferMode = TransferType.TOKENS;
                break;
            case 1: //Funds Transfer
                this.TokenTransferFrame.IsVisible = false;
                this.FundsTransferFrame.IsVisible = true;
                vm.TransferMode = TransferType.FUNDS;
                break;
            default:
                break;
        }
        //In all cases, rebind this control as it is common for both tx types
        this.transactionLimitControl.BindingContext = vm.TransactionLimitControlViewModel;
        vm.ShowBusyIndicator = false;
    }

    private async void BtnContinue_Clicked(object sender, EventArgs e)
    {
        TransferPageViewModel vm = (TransferPageViewModel)BindingContext;

        try
        {
            vm.ShowBusyIndicator = true;
            // A false result, meaning no fees, skips every check and shows the general alert in
            // the else branch.
            bool bResult = await vm.LoadTransactionFeesAsync();
          
            vm.ShowBusyIndicator = false;
            if (bResult)
            {
                //Check if Zero Tokens to transfer or Zero Funds to transfer
                if (vm.NumofTokensToTransfer == 0 && vm.FundsToTransfer == (decimal)0.0)
                {
                    // This blocks only when both amounts are zero. The amount for the active mode
                    // is checked again in btnConfirmTransfer_Clicked.
                    await Application.Current.MainPage.DisplayAlert("", LocalizationResourceManager.Instance["TransferPage_04904"].ToString(), "Ok");
                    return;
                }

                //Make sure we have enough money to cover TxFees
                decimal funds_to_check = vm.TransactionFee;

                // Example: in funds mode a fee of 2.50 plus a transfer of 100 gives 102.50, so
                // tradable cash of 90 fails the check. In token mode only the fee is compared with
                // cash.
                if (vm.TransferMode == TransferType.FUNDS)
                {                   
                    funds_to_check= funds_to_check + vm.FundsToTransfer;
                }
                if (vm.InvestorFinancialsModel.TradableCash < funds_to_check )
                {
                    // Because cash is below the required amount here, the absolute difference is
                    // the shortfall, 12.50 in the example above.
                    string alert = LocalizationResourceManager.Instance["General_00138"].ToString() + " " + QuabeTo.Common.Utils.Helpers.FormatForUSD(Math.Abs(funds_to_check - vm.InvestorFinancialsModel.TradableCash)) + " " + LocalizationResourceManager.Instance["General_00139"].ToString();
                    await Application.Current.MainPage.DisplayAlert("", alert, "Ok");
                    return;
                }

                // Nothing is submitted yet; the transfer is sent only when the popup's confirm
                // button is pressed.
                popUpConfirmTransfer.IsOpen = true;
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert("", LocalizationResourceManager.Instance["General_00104"].ToString(), "Ok");
            }
           
        }
        catch (Exception ex)
        {
            Utils.HandleError(ex);
        }
        finally
        {
			// Turns the indicator off even after an early return from an alert or after an
			// exception.
			vm.ShowBusyIndicator = false;
		}
    }


    private async void popUpTransactionInitiated_Closing(object sender, EventArgs e)
    {
        // Closing the success popup leaves the transfer page.
        await Shell.Current.Navigation.PopAsync();
    }

	private async void BtnCancel_Clicked(object sender, EventArgs e)
    {
        TransferPageViewModel vm = (TransferPageViewModel)this.BindingContext;
        // Clears the success flag before popping back.
        vm.TransferSuccessful = false;
        await Shell.Current.Navigation.PopAsync();
    }

    /// <summary>
    /// Does the same thing as cmbTkens_SelectionChanged further down.
    /// </summary>
    private void cmbTokens_SelectionChanged(object sender, Syncfusion.Maui.Inputs.SelectionChangedEventArgs e)
    {
        //Re-Load the Tx Limits
        TransferPageViewModel vm = (TransferPageViewModel)this.BindingContext;
        vm.LoadTxLimits();
    }

    private async void btnConfirmTransfer_Clicked(object sender, EventArgs e)
    {
        TransferPageViewModel vm = (TransferPageViewModel)BindingContext;

        try
        {
            // The confirmation popup closes before any check, so a failed check leaves the user
            // back on the form.
            this.popUpConfirmTransfer.IsOpen = false;
            if (vm.TransferMode == TransferType.TOKENS)
            {
                if (vm.NumofTokensToTransfer == 0)
                {
                    await Application.Current.MainPage.DisplayAlert("", LocalizationResourceManager.Instance["TransferPage_04904"].ToString(), "Ok");
                    return;
                }

                // A null status model does not block the transfer. Only an explicit IsEnabled of
                // false stops it and shows the view model's locked message.
                if (vm.TransactionTypeStatusModel_TokenTransfer!=null && !vm.TransactionTypeStatusModel_TokenTransfer.IsEnabled )
                {                   
                    await Application.Current.MainPage.DisplayAlert("", vm.TransactionTypeStatusModel_TokenTransfer_LockedMessage, "Ok");
                    return;
                }

                // SelTransferRecipient is dereferenced here, so with no recipient chosen a
                // NullReferenceException goes to the catch and Utils.HandleError.
                var mTransaction = new InvestorTransactionInitiateModel()
                {
                    TransferRecipientId = vm.SelTransferRecipient.Id,
                    NumOfTokens = vm.NumofTokensToTransfer,
                    TokenId = vm.TokenTypeToTransfer.TokenId,
                    InvestorTransactionTypeCode = InvestorTransactionTypeCode.TRANSFER_TOKENS,
                    DeviceInfo = App.UserDeviceInfo,
                    AppVersion = Constants.AppVersion,
                    IPNumber = App.IPNumber
                };
                vm.ShowBusyIndicator = true;
                var result = await vm.TransferTokensAsync(mTransaction);
                vm.ShowBusyIndicator = false;
                if (result)
                {

                    //Show the success pop up
                    vm.TransferSuccessful = true;
                    // The page stays open until the success popup closes, and its Closing handler
                    // then pops the page.
                    this.popUpTransactionInitiated.IsPopupOpen = true;
                }
                else
                {
                    vm.TransferSuccessful = true;//in case we get an error, show success but goback to the page which from whence we came
                    await Shell.Current.Navigation.PopAsync();
                }
            }
            else if (vm.TransferMode == TransferType.FUNDS)
            {
                // The funds branch checks only FundsToTransfer, so a token count left over from
                // the other mode is ignored.
                if (vm.FundsToTransfer == (decimal)0.0)
                {
                    await Application.Current.MainPage.DisplayAlert("", LocalizationResourceManager.Instance["TransferPage_04904"].ToString(), "Ok");
                    return;
                }
                if (vm.TransactionTypeStatusModel_FundTransfer != null && !vm.TransactionTypeStatusModel_FundTransfer.IsEnabled)
                {
                    await Application.Current.MainPage.DisplayAlert("", vm.TransactionTypeStatusModel_FundTransfer_LockedMessage, "Ok");
                    return;
                }
                var mTransaction = new InvestorTransactionInitiateModel()
                {
                    TransferRecipientId = vm.SelTransferRecipient.Id,
                    Amount = vm.FundsToTransfer,
                    CurrencyId = vm.InvestorFinancialsModel.InvestorCashOnHandModel.Currency.Id,
                    InvestorTransactionTypeCode = InvestorTransactionTypeCode.TRANSFER_FUNDS,
                    DeviceInfo = App.UserDeviceInfo,
                    AppVersion = Constants.AppVersion,
                    IPNumber = App.IPNumber
                };
                vm.ShowBusyIndicator = true;

                var result = await vm.TransferFundsAsync(mTransaction);
                vm.ShowBusyIndicator = false;
                // On a false result the funds branch neither sets TransferSuccessful nor
                // navigates, so the page stays open.
                if (result)
                {
                    //Show the success pop up
                    vm.TransferSuccessful = true;
                    this.popUpTransactionInitiated.IsPopupOpen = true;
                }
            }
        }
        catch (Exception ex)
        {
            Utils.HandleError(ex);
        }

    }

    private void btnCancelTransfer_Clicked(object sender, EventArgs e)
    {
        // Dismisses the confirmation without sending anything; the entered amounts are kept.
        this.popUpConfirmTransfer.IsOpen = false;
    }
    private async Task SelectRecipient()
    {
        TransferPageViewModel vm = (TransferPageViewModel)this.BindingContext;
        vm.ShowBusyIndicator = true;
        // The current recipient is passed in, presumably so the list can start from it.
        ContentPage p = new RecipientSelectListPage(vm.SelTransferRecipient);
        // The handler is attached before the push so that the selection can be read back once the
        // list page goes away.
        p.Disappearing += SelectRecipientPagePage_Disappearing;
        await App.PushAsync(p);
        // Turned off as soon as the push completes, not when a recipient is picked.
        vm.ShowBusyIndicator = false;
    }

    private async void SelectRecipientControl_ItemTapped(object sender, EventArgs e)
    {
        // Both the empty selector and the filled recipient view open the same picker.
        await SelectRecipient();
    }
    private async void RecipientViewControl_ItemTapped(object sender, EventArgs e)
    {
        await SelectRecipient();
    }

    private void SelectRecipientPagePage_Disappearing(object sender, EventArgs e)
    {
        // The cast relies on this handler being attached only to RecipientSelectListPage instances
        // in SelectRecipient.
        RecipientSelectListPageViewModel vm = (RecipientSelectListPageViewModel)(((RecipientSelectListPage)sender).BindingContext);
        var p = (TransferPageViewModel)this.BindingContext;
        p.SelTransferRecipient = vm.SelRecipient;
        // A null selection, for example leaving the list without choosing anyone, clears the
        // recipient and switches the selector into error display.
        selectRecipentControl.DisplayErrorMode = p.SelTransferRecipient == null;
    }

    private void cmbTkens_SelectionChanged(object sender, Syncfusion.Maui.Inputs.SelectionChangedEventArgs e)
    {
        //Re-Load the Tx Limits
        TransferPageViewModel vm = (TransferPageViewModel)this.BindingContext;
        // Same reload as cmbTokens_SelectionChanged.
        vm.LoadTxLimits();
    }

    #endregion

}
