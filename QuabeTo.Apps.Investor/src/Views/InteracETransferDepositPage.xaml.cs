/*
 * Hosts a deposit page whose view model is built from the investor's financials, a payment type
 * and a shared BaseViewModel from the service provider. The constructor starts LoadData, which
 * fetches REST data behind a busy indicator and then hands the transaction-limit control its own
 * view model. Confirm validates the input, starts the deposit and branches on the returned status
 * code to show an alert, open a popup or leave the page. Each outcome sets the view model's
 * DepositSuccessful flag, and Cancel resets it before going back.
 */
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.ViewModels;
using QuabeTo.Common.Entities.Models;
using QuabeTo.Common.Utils;
using System;
using System.Threading.Tasks;

namespace QuabeTo.Apps.Investor.Views;

public partial class InteracETransferDepositPage : ContentPage
{
    public InteracETransferDepositPage(InvestorFinancialsModel? investorFinancialsModel,
        PaymentTypeModel? paymentTypeModel)
    {
        InitializeComponent();
        BindingContext = new InteracETransferDepositPageViewModel(investorFinancialsModel, App.ServiceProvider.GetService<BaseViewModel>()!,
            paymentTypeModel);
        LoadData();
    }
    protected override void OnAppearing()
    {
        base.OnAppearing();
        AppShell.SetNavBarTitle(Title);
        // The tab bar is hidden for this page while it is shown.
        Shell.SetTabBarIsVisible(this, false);
    }

    private async Task<bool> LoadData()
    {
        bool bRet = false;
        try
        {
            var vm = (InteracETransferDepositPageViewModel)BindingContext;
            vm.ShowBusyIndicator = true;
            // The result is returned to the caller, but the binding below runs whether the load
            // succeeded or not.
            bRet = await vm.LoadRESTDataAsync();
            vm.ShowBusyIndicator = false;
            // This is assigned only after the load finishes, so the control is bound to whatever
            // TransactionLimitControlViewModel holds at that point.
            transactionLimitControl.BindingContext = ((InteracETransferDepositPageViewModel)BindingContext).TransactionLimitControlViewModel;
        }
        catch (Exception ex)
        {
            Helpers.Utils.HandleError(ex);
        }

        return bRet;
    }

    private async void BtnCancel_Clicked(object sender, EventArgs e)
    {
        //Reset property
        ((InteracETransferDepositPageViewModel)BindingContext).DepositSuccessful = false;
        await Shell.Current.Navigation.PopAsync();
    }

    private async void BtnConfirm_Clicked(object sender, EventArgs e)
    {
        var vm = (InteracETransferDepositPageViewModel)BindingContext;
        try
        {
            var validationResult = vm.ValidateData();
            // An empty or null validation string means the input passed; any other text is the
            // message shown to the user.
            if (string.IsNullOrEmpty(validationResult))
            {
                var result = await vm.InitiateDepositAsync(vm.DepositAmount);
                // Failures are checked first: REJECTED gets its own message, and every other
                // failed status gets the general one.
                if (Enums.IsTxStatusFailed(result))
                {
                    vm.DepositSuccessful = false;
                    if (result == Enums.TransactionStatusCode.REJECTED)
                    {
                        await Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert("",
                            LocalizationResourceManager.Instance["DepositGeneral_04303"].ToString(), "Ok");
                        return;
                    }

                    await Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert("",
                        LocalizationResourceManager.Instance["General_00104"].ToString(), "Ok");
                    return;
                }

                // Non-failed statuses split three ways: SETTLED opens the completed popup, PENDING
                // opens the initiated popup, and any other status pops the page at once.
                if (result == Enums.TransactionStatusCode.SETTLED)
                {
                    vm.DepositSuccessful = true;
                    popUpTransactionCompleted.IsPopupOpen = true;
                }
                else if (result == Enums.TransactionStatusCode.PENDING)
                {
                    vm.DepositSuccessful = true;
                    popUpTransactionInitiated.IsPopupOpen = true;
                }
                else
                {
                    vm.DepositSuccessful = true;
                    await Shell.Current.Navigation.PopAsync();
                }

            }
            else
            {
                await Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert(LocalizationResourceManager.Instance["General_00120"].ToString(), Environment.NewLine + validationResult, "Ok");
            }
        }
        catch (Exception ex)
        {
            Helpers.Utils.HandleError(ex);
        }
    }

    /// <summary>
    /// Closing the initiated popup returns to the previous page.
    /// </summary>
    private async void popUpTransactionInitiated_Closing(object sender, EventArgs e)
    {
        await Shell.Current.Navigation.PopAsync();
    }
}
