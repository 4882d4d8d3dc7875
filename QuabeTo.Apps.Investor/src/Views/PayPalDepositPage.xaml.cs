/*
 * Runs a PayPal deposit screen. The constructor builds the view model from the investor's
 * financials and the chosen payment type, then starts loading REST data and hands the
 * transaction-limit sub view model to its control. Confirm validates the input, initiates the
 * deposit for the entered amount, and maps the returned transaction status to an alert, a popup or
 * a pop back. Cancel and each deposit result set DepositSuccessful, and a further button opens the
 * account's receive-funds link.
 */
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.ViewModels;
using QuabeTo.Common.Entities.Models;
using QuabeTo.Common.Utils;

namespace QuabeTo.Apps.Investor.Views;

public partial class PayPalDepositPage : ContentPage
{
    #region Constructor
    public PayPalDepositPage(InvestorFinancialsModel investorFinancialsModel, PaymentTypeModel paymentTypeModel)
    {
        InitializeComponent();
        // The shared BaseViewModel is resolved from the app's service provider and passed
        // alongside the two models.
        BindingContext = new PayPalDepositPageViewModel(investorFinancialsModel, App.ServiceProvider.GetService<BaseViewModel>(), paymentTypeModel);

        // The returned task is not awaited, so the constructor returns before loading completes.
        LoadData();
    }
    #endregion

    #region Event Handlers
    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Each appearance republishes this page's title to the shell navigation bar and hides the
        // tab bar.
        AppShell.SetNavBarTitle(base.Title);
        Shell.SetTabBarIsVisible(this, false);
    }
    #endregion

    #region General Methods
    private async Task<bool> LoadData()
    {
        bool bRet = false;
        try
        {
            PayPalDepositPageViewModel viewModel = (PayPalDepositPageViewModel)BindingContext;

            viewModel.ShowBusyIndicator = true;
            // The busy indicator wraps only the REST load, whose result becomes this method's
            // return value.
            bRet = await viewModel.LoadRESTDataAsync();
            viewModel.ShowBusyIndicator = false;

            // The limit control gets its own binding context, set only after LoadRESTDataAsync
            // returns.
            this.transactionLimitControl.BindingContext = viewModel.TransactionLimitControlViewModel;
        }
        catch (Exception ex)
        {
            // Errors go to the shared handler, and the method returns whatever bRet held when the
            // exception occurred.
            Utils.HandleError(ex);
        }

        return bRet;
    }
    #endregion

    #region Button Events
    private async void BtnCancel_Clicked(object sender, EventArgs e)
    {
        ((PayPalDepositPageViewModel)BindingContext).DepositSuccessful = false;
        // Cancel marks the deposit unsuccessful before leaving the page.
        await Shell.Current.Navigation.PopAsync();
    }

    private async void BtnConfirm_Clicked(object sender, EventArgs e)
    {
        PayPalDepositPageViewModel viewModel = ((PayPalDepositPageViewModel)BindingContext);

        try
        {
            // A null or empty string from ValidateData means the input passed; otherwise it is the
            // message shown in the alert below.
            string sValidation = viewModel.ValidateData();
            if (string.IsNullOrEmpty(sValidation))
            {
                Enums.TransactionStatusCode submitRes = await viewModel.InitiateDepositAsync(viewModel.DepositAmount);
                // Failed statuses are split: REJECTED gets its own message, and any other failed
                // status gets the general one.
                if (Enums.IsTxStatusFailed(submitRes))
                {
                    viewModel.DepositSuccessful = false;
                    if (submitRes == Enums.TransactionStatusCode.REJECTED)
                    {
                        await Application.Current.MainPage.DisplayAlert("", LocalizationResourceManager.Instance["DepositGeneral_04303"].ToString(), "Ok");
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("", LocalizationResourceManager.Instance["General_00104"].ToString(), "Ok");
                    }
                }
                else if (submitRes == Enums.TransactionStatusCode.SETTLED)
                {
                    viewModel.DepositSuccessful = true;
                    // SETTLED opens the completed popup and leaves the page open.
                    popUpTransactionCompleted.IsPopupOpen = true;
                }
                else if (submitRes == Enums.TransactionStatusCode.PENDING)
                {
                    viewModel.DepositSuccessful = true;
                    // PENDING opens the initiated popup, whose Closing handler pops the page.
                    popUpTransactionInitiated.IsPopupOpen = true;
                }
                else
                {
                    // Any other status that is not failed counts as success and returns to the
                    // previous page at once.
                    viewModel.DepositSuccessful = true;
                    await Shell.Current.Navigation.PopAsync();
                }
            }
            else
            {
                // The validation text is placed on a new line under the localized title.
                await Application.Current.MainPage.DisplayAlert(LocalizationResourceManager.Instance["General_00120"].ToString(), Environment.NewLine + sValidation, "Ok");
            }
        }
        catch (Exception ex)
        {
            Utils.HandleError(ex);
        }
    }
    #endregion
    #region PopUp Events
    private async void popUpTransactionInitiated_Closing(object sender, EventArgs e)
    {
        // Leaves the deposit page once the initiated popup closes.
        await Shell.Current.Navigation.PopAsync();
    }

    #endregion PopUp Events

    #region PayPal Events

    private async void btn_PaymentLink_Clicked(object sender, EventArgs e)
    {
        // Opens the view model's PayPal receive-funds link in the system-preferred browser mode.
        await Browser.OpenAsync(((PayPalDepositPageViewModel)BindingContext).PayPalAccountModel.ReceiveFundsLink, BrowserLaunchMode.SystemPreferred);
    }
    #endregion Paypal Events
}
