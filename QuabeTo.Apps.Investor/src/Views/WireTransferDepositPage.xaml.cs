/*
 * Runs the wire-transfer deposit screen: the constructor builds a WireTransferDepositPageViewModel
 * from the investor's financials, the payment type and a BaseViewModel from the app's service
 * provider, then starts loading its REST data. Confirm validates the input, asks the view model to
 * initiate the deposit and branches on the returned status code to show an alert, a popup or leave
 * the page. Each branch sets DepositSuccessful first, so the flag reflects the outcome before the
 * page closes.
 */
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.ViewModels;
using QuabeTo.Apps.Investor.Views.Controls;
using QuabeTo.Common.Entities.Models;
using QuabeTo.Common.Utils;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Threading.Tasks;

namespace QuabeTo.Apps.Investor.Views;

public partial class WireTransferDepositPage : ContentPage
{
    public WireTransferDepositPage(InvestorFinancialsModel investorFinancialsModel, PaymentTypeModel paymentTypeModel)
    {
        InitializeComponent();
        this.BindingContext = new WireTransferDepositPageViewModel(investorFinancialsModel, App.ServiceProvider.GetService<BaseViewModel>(), paymentTypeModel);
        // LoadData is started without await, so the constructor returns while the data load is
        // still running.
        LoadData();
    }

    /// <summary>
    /// The page hides the tab bar and puts its own title in the shell's navigation bar each time it
    /// is shown.
    /// </summary>
    protected override void OnAppearing()
    {
        base.OnAppearing();
        AppShell.SetNavBarTitle(this.Title);
        Shell.SetTabBarIsVisible(this, false);
    }

    private async Task<bool> LoadData()
    {
        bool bRet = false;
        try
        {
            WireTransferDepositPageViewModel vm = (WireTransferDepositPageViewModel)this.BindingContext;
            vm.ShowBusyIndicator = true;
            bRet = await vm.LoadRESTDataAsync();
            vm.ShowBusyIndicator = false;
            // The limit control is bound only after the load, so it gets the view model that
            // LoadRESTDataAsync has filled.
            transactionLimitControl.BindingContext = vm.TransactionLimitControlViewModel;
        }
        catch (Exception error)
        {
            Utils.HandleError(error);
        }
        return bRet;
    }

    /// <summary>
    /// Marks the deposit as not made before leaving the page.
    /// </summary>
    private async void BtnCancel_Clicked(object sender, EventArgs e)
    {
        ((WireTransferDepositPageViewModel)this.BindingContext).DepositSuccessful = false;
        await Shell.Current.Navigation.PopAsync();
    }
    private async void BtnConfirm_Clicked(object sender, EventArgs e)
    {
        WireTransferDepositPageViewModel vm = (WireTransferDepositPageViewModel)this.BindingContext;
        try
        {
            string validate = vm.ValidateData();
            if (string.IsNullOrEmpty(validate))
            {
                Enums.TransactionStatusCode businessRetCode = await vm.InitiateDepositAsync(vm.DepositAmount);
                // Failure is tested before SETTLED and PENDING; REJECTED gets its own message and
                // every other failed code gets the general one.
                if (Enums.IsTxStatusFailed(businessRetCode))
                {
                    vm.DepositSuccessful = false;
                    if (businessRetCode == Enums.TransactionStatusCode.REJECTED)
                    {
                        await Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert("", LocalizationResourceManager.Instance["DepositGeneral_04303"].ToString(), "Ok");
                        return;
                    }
                    await Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert("", LocalizationResourceManager.Instance["General_00104"].ToString(), "Ok");
                    return;
                }
                else if (businessRetCode == Enums.TransactionStatusCode.SETTLED)
                {
                    vm.DepositSuccessful = true;
                    popUpTransactionCompleted.IsPopupOpen = true;
                }
                else if (businessRetCode == Enums.TransactionStatusCode.PENDING)
                {
                    vm.DepositSuccessful = true;
                    popUpTransactionInitiated.IsPopupOpen = true;
                }
                else
                {
                    // Any status that is neither failed, settled nor pending still counts as
                    // success and leaves the page at once, with no popup.
                    vm.DepositSuccessful = true;
                    await Shell.Current.Navigation.PopAsync();
                }
            }
            else
            {
                // A non-empty result from ValidateData is the message shown, on a new line under
                // the title.
                await Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert(LocalizationResourceManager.Instance["General_00120"].ToString(), Environment.NewLine + validate, "Ok");
            }
        }
        catch (Exception error)
        {
            Utils.HandleError(error);
        }
    }

    /// <summary>
    /// Closing the "initiated" popup leaves the page.
    /// </summary>
    private async void popUpTransactionInitiated_Closing(object sender, EventArgs e)
    {
        await Shell.Current.Navigation.PopAsync();
    }
}
