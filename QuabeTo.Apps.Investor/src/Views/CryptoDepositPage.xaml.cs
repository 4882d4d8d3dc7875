/*
 * Code-behind for a page where an investor confirms a crypto deposit. The constructor builds the
 * view model from the given financials and payment type, plus a BaseViewModel resolved from the
 * app's service provider, then starts loading REST data. The confirm handler validates input,
 * starts the deposit, and turns the returned status into an alert, a popup or a pop back to the
 * previous page. It sets DepositSuccessful on each of those paths.
 */
using Microsoft.Extensions.DependencyInjection;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.ViewModels;
using QuabeTo.Common.Entities.Models;
using QuabeTo.Common.Utils;

namespace QuabeTo.Apps.Investor.Views;

public partial class CryptoDepositPage : ContentPage
{
    // Constructor
    public CryptoDepositPage(InvestorFinancialsModel investorFinancialsModel,PaymentTypeModel paymentTypeModel)
	{
		InitializeComponent();

        BindingContext = new CryptoDepositPageViewModel(investorFinancialsModel, App.ServiceProvider.GetService<BaseViewModel>(), paymentTypeModel);

        // The returned task is not awaited, so the constructor finishes before the data has
        // arrived.
        LoadData();
	}

    // Events
    protected override void OnAppearing()
    {
        base.OnAppearing();

		AppShell.SetNavBarTitle(Title);
        // Hides the tab bar only while this page is showing.
        Shell.SetTabBarIsVisible(this, false);
    }

    // Methods
    async Task<Boolean> LoadData()
    {
        Boolean bRet = false;
        try
        {
            CryptoDepositPageViewModel oVM = ((CryptoDepositPageViewModel)this.BindingContext);
            oVM.ShowBusyIndicator = true;
            bRet = await oVM.LoadRESTDataAsync();
            oVM.ShowBusyIndicator = false;
            // Runs only after LoadRESTDataAsync returns without throwing.
            this.transactionLimitControl.BindingContext = oVM.TransactionLimitControlViewModel;
        }
        catch (Exception exc)
        {
            Helpers.Utils.HandleError(exc);
        }
        return bRet;
    }

    async void BtnCancel_Clicked(object sender, EventArgs e)
    {
        ((CryptoDepositPageViewModel)this.BindingContext).DepositSuccessful = false;
        await Shell.Current.Navigation.PopAsync();
    }

    async void BtnConfirm_Clicked(object sender, EventArgs e)
    {
        CryptoDepositPageViewModel oVM = ((CryptoDepositPageViewModel)this.BindingContext);

        try
        {
            // An empty or null message means validation passed.
            String sMsg = oVM.ValidateData();

            if (string.IsNullOrEmpty(sMsg))
            {
                Enums.TransactionStatusCode stt = await oVM.InitiateDepositAsync(oVM.DepositAmount);
                // Failed statuses are checked before the success cases. REJECTED gets its own
                // message and every other failure gets a generic one.
                if (Enums.IsTxStatusFailed(stt))
                {
                    oVM.DepositSuccessful = false;
                    if (stt == Enums.TransactionStatusCode.REJECTED)
                        await Application.Current.MainPage.DisplayAlert("", LocalizationResourceManager.Instance["DepositGeneral_04303"].ToString(), "Ok");
                    else
                        await Application.Current.MainPage.DisplayAlert("", LocalizationResourceManager.Instance["General_00104"].ToString(), "Ok");
                }
                else if (stt == Enums.TransactionStatusCode.SETTLED)
                {
                    oVM.DepositSuccessful = true;
                    this.popUpTransactionCompleted.IsPopupOpen = true;
                }
                else if (stt == Enums.TransactionStatusCode.PENDING)
                {
                    oVM.DepositSuccessful = true;
                    this.popUpTransactionInitiated.IsPopupOpen = true;
                }
                else
                {
                    // Any status that is not a failure, SETTLED or PENDING still counts as success
                    // and closes the page at once.
                    oVM.DepositSuccessful = true;
                    await Shell.Current.Navigation.PopAsync();
                }
            }
            else
            {
                // Shows the validation message on its own line, and no deposit is started.
                await Application.Current.MainPage.DisplayAlert(LocalizationResourceManager.Instance["General_00120"].ToString(), System.Environment.NewLine + sMsg, "Ok");
            }
        }
        catch (Exception exc)
        {
            Helpers.Utils.HandleError(exc);
        }
    }

    async void popUpTransactionInitiated_Closing(object sender, EventArgs e)
    {
        // For a pending deposit, the page closes only when its popup is closed.
        await Shell.Current.Navigation.PopAsync();
    }
}
