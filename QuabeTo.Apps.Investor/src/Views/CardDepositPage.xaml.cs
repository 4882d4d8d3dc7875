/*
 * Runs a card deposit page. The constructor builds a view model from the investor's financials and
 * the payment type, then starts loading data. Picking a card pushes a list page, and its choice is
 * copied back here when that page disappears. Confirming validates the input, starts the deposit
 * and branches on the returned status, setting DepositSuccessful on every path except a validation
 * failure.
 */
using QuabeTo.Common.Entities.Models;
using Microsoft.Extensions.DependencyInjection;
using QuabeTo.Apps.Investor.ViewModels;
using QuabeTo.Common.Utils;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.Views.Controls;

namespace QuabeTo.Apps.Investor.Views;

public partial class CardDepositPage : ContentPage
{
    WalletHomePage _walletHomePage;

    public CardDepositPage(InvestorFinancialsModel investorFinancialsModel, PaymentTypeModel paymentTypeModel,
        WalletHomePage walletHomePage)
    {
        _walletHomePage = walletHomePage;

        InitializeComponent();

        // BindingContext must be set before LoadData runs, because LoadData and every handler
        // below cast it to CardDepositPageViewModel.
        BindingContext = new CardDepositPageViewModel(investorFinancialsModel,
            App.ServiceProvider.GetService<BaseViewModel>(), paymentTypeModel);

        LoadData();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        AppShell.SetNavBarTitle(Title);
        Shell.SetTabBarIsVisible(this, false);
    }

    private async Task<bool> LoadData()
    {
        // Stays false if the load throws; otherwise it holds what LoadRESTDataAsync returned.
        var bRet = false;
        try
        {
            var vm = (CardDepositPageViewModel)BindingContext;

            vm.ShowBusyIndicator = true;
            bRet = await vm.LoadRESTDataAsync();
            vm.ShowBusyIndicator = false;

            // The limit control is bound only after the load so that it gets the view model's
            // TransactionLimitControlViewModel as filled by that load.
            transactionLimitControl.BindingContext = vm.TransactionLimitControlViewModel;
        }
        catch (Exception ex)
        {
            Utils.HandleError(ex);
        }

        return bRet;
    }

    private async void PaymentCardViewControl_ItemTapped(object? sender, EventArgs e)
    {
        await SelectCard();
    }

    private async void SelectPaymentCardViewControl_ItemTapped(object sender, EventArgs e)
    {
        await SelectCard();
    }

    /// <summary>
    /// The list page loads its data before it is pushed, and the current card is preselected so the
    /// list opens on the existing choice.
    /// </summary>
    private async Task SelectCard()
    {
        var vm = (CardDepositPageViewModel)BindingContext;
        vm.ShowBusyIndicator = true;
        var page = new PaymentCardSelectListPage(LocalizationResourceManager.Instance["WalletPage_01514"].ToString(), false);
        await page.LoadData(false);
        if (vm.SelCard != null)
        {
            page.PreSelectCard(vm.SelCard);
        }

        // This subscription is the only path by which the chosen card gets back to this page.
        page.Disappearing += PaymentCardSelectListPage_Disappearing;
        await App.PushAsync(page);
        vm.ShowBusyIndicator = false;
    }

    private void PaymentCardSelectListPage_Disappearing(object sender, EventArgs e)
    {
        // The sender is the list page. Its SelCard is copied even when it is null, and a null
        // selection switches selectCardViewControl into error mode.
        var vm = (PaymentCardSelectListPageViewModel)((PaymentCardSelectListPage)sender).BindingContext;
        ((CardDepositPageViewModel)BindingContext).SelCard = vm.SelCard;
        selectCardViewControl.DisplayErrorMode = vm.SelCard == null;
    }

    private async void BtnCancel_Clicked(object sender, EventArgs e)
    {
        ((CardDepositPageViewModel)BindingContext).DepositSuccessful = false;
        await Shell.Current.Navigation.PopAsync(true);
    }

    private async void BtnConfirm_Clicked(object sender, EventArgs e)
    {
        var vm = (CardDepositPageViewModel)BindingContext;

        try
        {
            // An empty or null result means the input is valid. Any other text is a message shown
            // in the alert in the else branch.
            var s = vm.ValidateData();
            if (string.IsNullOrEmpty(s))
            {
                var txStatusCode = await vm.InitiateDepositAsync(vm.DepositAmount, vm.SelCard.Id);

                // Failed statuses are checked first. REJECTED gets its own message, and any other
                // failed status gets a general one. In both cases the page stays open for another
                // try.
                if (Enums.IsTxStatusFailed(txStatusCode))
                {
                    vm.DepositSuccessful = false;
                    if (txStatusCode == Enums.TransactionStatusCode.REJECTED)
                    {
                        await Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert("", LocalizationResourceManager.Instance["DepositGeneral_04303"].ToString(), "Ok");

                    }
                    else
                    {
                        await Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert("", LocalizationResourceManager.Instance["General_00104"].ToString(), "Ok");
                    }
                    return;
                }

                // SETTLED opens the completed popup, and PENDING opens the initiated popup. Any
                // other non-failed status still counts as successful and pops the page at once.
                if (txStatusCode == Enums.TransactionStatusCode.SETTLED)
                {
                    vm.DepositSuccessful = true;
                    popUpTransactionCompleted.IsPopupOpen = true;
                }
                else
                {
                    if (txStatusCode == Enums.TransactionStatusCode.PENDING)
                    {
                        vm.DepositSuccessful = true;
                        popUpTransactionInitiated.IsPopupOpen = true;
                    }
                    else
                    {
                        vm.DepositSuccessful = true;
                        await Shell.Current.Navigation.PopAsync(true);
                    }
                }
            }
            else
            {
                await Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert(
                    LocalizationResourceManager.Instance["General_00120"].ToString(),
                    Environment.NewLine + s, "Ok");
            }
        }
        catch (Exception ex)
        {
            Utils.HandleError(ex);
        }
    }

    /// <summary>
    /// After a pending deposit, closing the initiated popup is what returns the user to the
    /// previous page.
    /// </summary>
    private async void popUpTransactionInitiated_Closing(object sender, EventArgs e)
    {
        await Shell.Current.Navigation.PopAsync(true);
    }

    private void BtnConfirmPurchase_Clicked(object sender, EventArgs e)
    {
    }
}
