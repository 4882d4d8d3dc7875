/*
 * Lets the investor request a withdrawal. The constructor builds a WithdrawalPageViewModel from
 * the investor's financials and a BaseViewModel taken from the app's service provider, then starts
 * loading the view model's data. Tapping the bank-account row or the crypto-wallet row opens a
 * selection list and copies the choice back into the view model when that list closes. Confirm
 * checks the input, starts the withdrawal for the entered amount, and on success opens a notice;
 * closing the notice pops this page. Before the page leaves, WithdrawalSuccessful records on the
 * view model whether a withdrawal went through.
 */
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.ViewModels;
using QuabeTo.Common.Entities.Models;
using QuabeTo.Common.Utils;

namespace QuabeTo.Apps.Investor.Views;

public partial class WithdrawalPage : ContentPage
{
    public WithdrawalPage(InvestorFinancialsModel investorFinancialsModel)
    {
        InitializeComponent();

        BindingContext = new WithdrawalPageViewModel(investorFinancialsModel, App.ServiceProvider.GetService<BaseViewModel>());

        // Not awaited: the page shows while its data loads; LoadData handles its own errors.
        LoadData();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        AppShell.SetNavBarTitle(Title);
        // Hides the tab bar for as long as this page is on screen.
        Shell.SetTabBarIsVisible(this, false);
    }

    /// <summary>
    /// Returns whatever the view model's load returns. If the load throws, the method returns false
    /// after the exception has gone to Utils.HandleError.
    /// </summary>
    private async Task<bool> LoadData()
    {
        var bRet = false;
        try
        {
            var vm = (WithdrawalPageViewModel)BindingContext;

            vm.ShowBusyIndicator = true;
            bRet = await vm.LoadRESTDataAsync();
            vm.ShowBusyIndicator = false;
        }
        catch (Exception ex)
        {
            Utils.HandleError(ex);
        }

        return bRet;
    }

    private async void SelectBankAccount_ItemTapped(object sender, EventArgs e)
    {
        var vm = (WithdrawalPageViewModel)BindingContext;
        vm.ShowBusyIndicator = true;
        var page = new BankAccountSelectListPage();
        // Fills the list before it is pushed, so it opens with its rows already loaded.
        await page.LoadData();
        // Preselects a row only when an account is already chosen, so on the first open nothing is
        // selected.
        if (vm.SelBankAccount != null)
        {
            page.PreSelectBankAccount(vm.SelBankAccount);
        }

        // The chosen account is read back when the list page disappears.
        page.Disappearing += BankAccountSelectListPage_Disappearing;
        await App.PushAsync(page);
        vm.ShowBusyIndicator = false;
    }

    private void BankAccountSelectListPage_Disappearing(object sender, EventArgs e)
    {
        // The sender is the list page this handler was attached to. Its selection is copied back
        // even when it is null, so a null result clears any account chosen earlier.
        var vmSel = (BankAccountSelectListPageViewModel)((BankAccountSelectListPage)sender).BindingContext;
        ((WithdrawalPageViewModel)BindingContext).SelBankAccount = vmSel.SelBankAccount;
        // Shows the row's error state exactly when no account is chosen.
        selectBankAccountViewControl.DisplayErrorMode = vmSel.SelBankAccount == null;
    }

    private async void SelectCryptoWallet_ItemTapped(object sender, EventArgs e)
    {
        var vm = (WithdrawalPageViewModel)BindingContext;
        vm.ShowBusyIndicator = true;
        var page = new CryptoWalletSelectListPage();
        await page.LoadData();
        if (vm.SelCryptoWallet != null)
        {
            page.PreSelectCryptoWallet(vm.SelCryptoWallet);
        }

        page.Disappearing += CryptoWalletSelectListPage_Disappearing;
        await App.PushAsync(page);
        vm.ShowBusyIndicator = false;
    }

    /// <summary>
    /// Mirrors the bank-account handler: the wallet choice is copied back even when null, and a
    /// null choice turns on the row's error state.
    /// </summary>
    private void CryptoWalletSelectListPage_Disappearing(object sender, EventArgs e)
    {
        var vmSel = (CryptoWalletSelectListPageViewModel)((CryptoWalletSelectListPage)sender).BindingContext;
        ((WithdrawalPageViewModel)BindingContext).SelCryptoWallet = vmSel.SelCryptoWallet;
        selectCryptoWalletViewControl.DisplayErrorMode = vmSel.SelCryptoWallet == null;
    }

    private async void BtnCancel_Clicked(object sender, EventArgs e)
    {
        ((WithdrawalPageViewModel)BindingContext).WithdrawalSuccessful = false;
        // Marks the withdrawal as not made before the page is popped.
        await Shell.Current.Navigation.PopAsync(true);
    }

    private async void BtnConfirm_Clicked(object sender, EventArgs e)
    {
        var vm = (WithdrawalPageViewModel)BindingContext;

        try
        {
            // ValidateData returns null or empty when the input is valid. Otherwise it returns the
            // message text, which is shown under the General_00120 title.
            var s = vm.ValidateData();
            if (string.IsNullOrEmpty(s))
            {
                var txStatusCode = await vm.InitiateWithdrawalAsync(vm.WithdrawalAmount);

                // A limit rejection gets its own message, any other failure a general one; both
                // keep the page open.
                if (Enums.IsTxStatusFailed(txStatusCode))
                {
                    vm.WithdrawalSuccessful = false;
                    if (txStatusCode == Enums.TransactionStatusCode.REJECTED)
                    {
                        await Application.Current.MainPage.DisplayAlert("", LocalizationResourceManager.Instance["General_00132"].ToString(), "Ok");
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("", LocalizationResourceManager.Instance["General_00104"].ToString(), "Ok");
                    }
                    return;
                }

                vm.WithdrawalSuccessful = true;
                // On success the page stays open behind the notice. It is popped only when the
                // notice closes.
                popUpTransactionInitiated.IsPopupOpen = true;
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert(
                    LocalizationResourceManager.Instance["General_00120"].ToString(),
                    Environment.NewLine + s, "Ok");
            }
        }
        catch (Exception ex)
        {
            // An exception from validation, from the withdrawal call or from an alert goes here,
            // and the page stays open.
            Utils.HandleError(ex);
        }
    }

    /// <summary>
    /// Closing the notice returns to the wallet.
    /// </summary>
    private async void popUpTransactionInitiated_Closing(object sender, EventArgs e)
    {
        await Shell.Current.Navigation.PopAsync(true);
    }
}
