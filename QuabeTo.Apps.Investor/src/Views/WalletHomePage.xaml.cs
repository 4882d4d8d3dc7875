/*
 * Code-behind for the wallet home page, which loads the investor's wallet data and opens the
 * deposit, withdrawal, transfer, buy, sell and add-card pages. A WalletPageViewModel held as
 * BindingContext is shared by every handler. Each child page is pushed with a Disappearing handler
 * attached. When the child closes, that handler reads a success flag from the child's view model
 * and reloads only the affected data through LoadRESTDataAsync, LoadFinanceDataAsync or
 * LoadCardListDataAsync. A deposit takes two steps: a payment-type list page, then a deposit page
 * chosen by the selected type's code.
 */
using System;
using System.Linq;
using QuabeTo.Common.Entities.Models;
using QuabeTo.Apps.Investor.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using AppEnums = QuabeTo.Common.Utils.Enums;

namespace QuabeTo.Apps.Investor.Views
{
    public partial class WalletHomePage : ContentPage
    {
        public WalletHomePage()
        {
            InitializeComponent();

            // Every handler below casts BindingContext back to WalletPageViewModel, so it must
            // stay that type. GetService returns null when no BaseViewModel is registered, and
            // that null is passed straight to the view model.
            this.BindingContext = new WalletPageViewModel(App.ServiceProvider.GetService<BaseViewModel>());
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Puts this page's Title into the shell navigation bar on each appearance.
            AppShell.SetNavBarTitle(Title);

            NavigationPage.SetHasBackButton(this, false);

            // Not awaited, so OnAppearing returns at once and the load finishes in the background.
            // It runs on every appearance, not only the first.
            LoadData();
        }

        /// <summary>
        /// Returns true only when LoadRESTDataAsync completes without throwing. A load failure goes
        /// to HandleError, and because the inner catch swallows it, the busy indicator is still
        /// cleared afterwards. The outer catch only sees exceptions raised while setting the
        /// indicator.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> LoadData()
        {
            bool bRet = false;
            WalletPageViewModel vm = (WalletPageViewModel)this.BindingContext;

            try
            {
                vm.ShowBusyIndicator = true;

                try
                {
                    await vm.LoadRESTDataAsync();
                    bRet = true;
                }
                catch (Exception ex)
                {
                    Helpers.Utils.HandleError(ex);
                }

                vm.ShowBusyIndicator = false;
            }
            catch (Exception ex)
            {
                Helpers.Utils.HandleError(ex);
            }

            return bRet;
        }

        private async void DepositButton_Clicked(object sender, EventArgs e)
        {
            await SelectPaymentType();
        }

        private async System.Threading.Tasks.Task SelectPaymentType()
        {
            WalletPageViewModel vm = (WalletPageViewModel)this.BindingContext;

            vm.ShowBusyIndicator = true;

            Page SelPaymenTypePage = new SelectPaymentTypeListPage();
            // The chosen payment type is read when the list page disappears, not after the push
            // below.
            SelPaymenTypePage.Disappearing += SelectPaymentTypePagePage_Disappearing;

            await App.PushAsync(SelPaymenTypePage);

            vm.ShowBusyIndicator = false;
        }

        private void SelectPaymentTypePagePage_Disappearing(object sender, System.EventArgs e)
        {
            // The sender must be the SelectPaymentTypeListPage pushed above, with a
            // SelectPaymentTypeListPageViewModel as its context, or these casts throw. When
            // SelType is null, no deposit page is opened.
            var BindingModel = ((SelectPaymentTypeListPage)sender).BindingContext;
            var vm = (SelectPaymentTypeListPageViewModel)BindingModel;

            if (vm.SelType is not null)
            {
                // ProcessPayment is async void, so this handler returns before the deposit flow
                // finishes.
                ProcessPayment(vm.SelType);
            }
        }

        private async void ProcessPayment(Common.Entities.Models.PaymentTypeModel selPaymentType)
        {
            if (selPaymentType is not null)
            {
                WalletPageViewModel vm = (WalletPageViewModel)this.BindingContext;

                // A locked type shows a localized alert and returns before the busy indicator is
                // set, so it is never left on.
                if (selPaymentType.IsLockedForUser)
                {
                    await Application.Current.MainPage!.DisplayAlert("", Helpers.LocalizationResourceManager.Instance["DepositGeneral_04309"].ToString(), "Ok");
                    return;
                }

                else
                {
                    vm.ShowBusyIndicator = true;
                    ContentPage? ProcessPaymentPage = null;

                    // Codes are compared with enum member names as strings; for example, Code
                    // "PAYPAL" opens PayPalDepositPage. Both USDC codes share CryptoDepositPage,
                    // and only the card page also receives this page. A code that matches no
                    // branch leaves ProcessPaymentPage null, so nothing is pushed, but the
                    // indicator is still cleared.
                    if (selPaymentType.Code == AppEnums.PaymentTypeCode.USDCBSC.ToString())
                    {
                        ProcessPaymentPage = new CryptoDepositPage(vm.InvestorFinancials, selPaymentType);
                    }
                    else if (selPaymentType.Code == AppEnums.PaymentTypeCode.USDCETH.ToString())
                    {
                        ProcessPaymentPage = new CryptoDepositPage(vm.InvestorFinancials, selPaymentType);
                    }
                    else if (selPaymentType.Code == AppEnums.PaymentTypeCode.CARD.ToString())
                    {
                        ProcessPaymentPage = new CardDepositPage(vm.InvestorFinancials, selPaymentType, this);
                    }
                    else if (selPaymentType.Code == AppEnums.PaymentTypeCode.INTERACETRANSFER.ToString())
                    {
                        ProcessPaymentPage = new InteracETransferDepositPage(vm.InvestorFinancials, selPaymentType);
                    }
                    else if (selPaymentType.Code == AppEnums.PaymentTypeCode.WIRETRANSFER.ToString())
                    {
                        ProcessPaymentPage = new WireTransferDepositPage(vm.InvestorFinancials, selPaymentType);
                    }
                    else if (selPaymentType.Code == AppEnums.PaymentTypeCode.PAYPAL.ToString())
                    {
                        ProcessPaymentPage = new PayPalDepositPage(vm.InvestorFinancials, selPaymentType);
                    }

                    if (ProcessPaymentPage is not null)
                    {
                        // The deposit result is handled in DepositPage_Disappearing once the
                        // deposit page closes.
                        ProcessPaymentPage.Disappearing += DepositPage_Disappearing;
                        await App.PushAsync(ProcessPaymentPage);
                    }

                    vm.ShowBusyIndicator = false;
                }
            }
        }

        private async void DepositPage_Disappearing(object sender, EventArgs e)
        {
            // Every deposit page's context must derive from DepositBaseViewModel for this cast.
            // Only a successful deposit triggers the reload, and it reloads through
            // LoadRESTDataAsync rather than the finance-only load used after the other flows.
            if (((DepositBaseViewModel)((ContentPage)sender).BindingContext).DepositSuccessful)
            {
                WalletPageViewModel thisvm = (WalletPageViewModel)this.BindingContext;
                thisvm.ShowBusyIndicator = true;

                await thisvm.LoadRESTDataAsync();

                thisvm.ShowBusyIndicator = false;
            }
        }

        private async void WithdrawalButton_Clicked(object sender, EventArgs e)
        {
            WalletPageViewModel vm = (WalletPageViewModel)this.BindingContext;
            vm.ShowBusyIndicator = true;

            // The withdrawal page receives the view model's current InvestorFinancials. Success is
            // checked when it disappears.
            Page withdrawalPage = new WithdrawalPage(vm.InvestorFinancials);
            withdrawalPage.Disappearing += WithdrawalPage_Disappearing;

            await App.PushAsync(withdrawalPage);

            vm.ShowBusyIndicator = false;
        }

        private async void WithdrawalPage_Disappearing(object? sender, EventArgs e)
        {
            var bindingModel = ((WithdrawalPage)sender!).BindingContext;
            var withdrawalVM = (WithdrawalPageViewModel)bindingModel;
            var vm = (WalletPageViewModel)this.BindingContext;

            // The indicator is set whether or not the withdrawal succeeded, and cleared after the
            // optional finance reload.
            vm.ShowBusyIndicator = true;

            if (withdrawalVM.WithdrawalSuccessful)
            {
                await vm.LoadFinanceDataAsync();
            }

            vm.ShowBusyIndicator = false;
        }

        private async void TransferButton_Clicked(object sender, EventArgs e)
        {
            WalletPageViewModel vm = (WalletPageViewModel)this.BindingContext;
            vm.ShowBusyIndicator = true;

            // ToArray hands TransferPage a snapshot of the holdings, so later changes to the
            // collection don't reach that page.
            Page transferPage = new TransferPage(vm.ListTokenHoldingsCollection.ToArray(), vm.InvestorFinancials);
            transferPage.Disappearing += TransferPage_Disappearing;

            await App.PushAsync(transferPage);

            vm.ShowBusyIndicator = false;
        }

        private async void TransferPage_Disappearing(object? sender, EventArgs e)
        {
            var bindingModel = ((TransferPage)sender!).BindingContext;
            var transferVM = (TransferPageViewModel)bindingModel;
            var vm = (WalletPageViewModel)this.BindingContext;

            // Mirrors the withdrawal handler: finance data is reloaded only when
            // TransferSuccessful is true.
            vm.ShowBusyIndicator = true;

            if (transferVM.TransferSuccessful)
            {
                await vm.LoadFinanceDataAsync();
            }

            vm.ShowBusyIndicator = false;
        }

        private void TokenList_ItemTapped(object sender, Syncfusion.Maui.ListView.ItemTappedEventArgs e)
        {
            if (e.DataItem is not null)
            {
                WalletPageViewModel vm = ((WalletPageViewModel)base.BindingContext);
                // Stores the tapped holding so that btnBuy_Clicked and btnSell_Clicked, fired from
                // the popup opened next, know which holding to act on.
                vm.SelectedTokenHoldingModel = (TokenHoldingListViewModel)e.DataItem;
                popUpSelectTradeType.IsOpen = true;
            }
        }

        private async void btnBuy_Clicked(object sender, EventArgs e)
        {
            WalletPageViewModel vm = (WalletPageViewModel)this.BindingContext;

            // Any CashOnHand at or below zero, for example 0, shows the localized alert and
            // returns. The trade-type popup stays open in that case. btnBuyToken_Clicked checks
            // InvestorFinancials.TradableCash for the same message instead.
            if (vm.CashOnHand <= 0)
            {
                await Application.Current.MainPage!.DisplayAlert("", Helpers.LocalizationResourceManager.Instance["PurchaseTokensPage_04016"].ToString(), "Ok");
                return;
            }
            else
            {
                popUpSelectTradeType.IsOpen = false;
                vm.ShowBusyIndicator = true;
                // Depends on TokenList_ItemTapped having set SelectedTokenHoldingModel. The
                // purchase page is opened on that holding's IndustryCategoryId.
                Page purchaseTokensPage = new PurchaseTokensPage(vm.SelectedTokenHoldingModel!.IndustryCategoryId, vm.InvestorFinancials);
                purchaseTokensPage.Disappearing += PurchaseTokensPage_Disappearing;

                await App.PushAsync(purchaseTokensPage);

                vm.ShowBusyIndicator = false;
            }
        }

        /// <summary>
        /// Shared by both purchase entry points, the holding popup and the category list. A
        /// successful purchase reloads only the finance data.
        /// </summary>
        private async void PurchaseTokensPage_Disappearing(object? sender, EventArgs e)
        {
            var bindingModel = ((PurchaseTokensPage)sender!).BindingContext;
            var purchaseVM = (PurchaseTokensPageViewModel)bindingModel;

            if (purchaseVM.PurchaseSuccessful)
            {
                WalletPageViewModel thisvm = (WalletPageViewModel)this.BindingContext;
                thisvm.ShowBusyIndicator = true;

                await thisvm.LoadFinanceDataAsync();

                thisvm.ShowBusyIndicator = false;
            }
        }

        private async void btnSell_Clicked(object sender, EventArgs e)
        {
            // Unlike buying, selling has no cash check. The popup is closed and the sale page
            // opens on the selected holding.
            popUpSelectTradeType.IsOpen = false;
            WalletPageViewModel vm = (WalletPageViewModel)this.BindingContext;
            vm.ShowBusyIndicator = true;

            Page sellTokensPage = new SellTokensPage(vm.SelectedTokenHoldingModel!);
            sellTokensPage.Disappearing += SellTokensPage_Disappearing;

            await App.PushAsync(sellTokensPage);

            vm.ShowBusyIndicator = false;
        }

        private async void SellTokensPage_Disappearing(object? sender, EventArgs e)
        {
            var bindingModel = ((SellTokensPage)sender!).BindingContext;
            var saleVM = (SellTokensPageViewModel)bindingModel;

            // Finance data is reloaded only when the sale page reports SaleSuccessful.
            if (saleVM.SaleSuccessful)
            {
                WalletPageViewModel thisvm = (WalletPageViewModel)this.BindingContext;
                thisvm.ShowBusyIndicator = true;

                await thisvm.LoadFinanceDataAsync();

                thisvm.ShowBusyIndicator = false;
            }
        }

        public async void btnAddCard_Clicked(object sender, EventArgs e)
        {
            WalletPageViewModel vm = (WalletPageViewModel)this.BindingContext;
            vm.ShowBusyIndicator = true;

            var popupPage = new CreateEditPaymentCardPage(false, null);
            // Card creation is detected in CreateNewCardPage_Disappearing when this page closes.
            popupPage.Disappearing += CreateNewCardPage_Disappearing;

            await App.PushAsync(popupPage);
            vm.ShowBusyIndicator = false;
        }

        private async void CreateNewCardPage_Disappearing(object? sender, EventArgs e)
        {
            var bindingModel = ((CreateEditPaymentCardPage)sender!).BindingContext;
            var popupVM = (CreateEditPaymentCardPageViewModel)bindingModel;

            // Only the card list is reloaded after a new card is created, not the finance or REST
            // data.
            if (popupVM.CardSucessfullyCreated)
            {
                WalletPageViewModel thisvm = (WalletPageViewModel)this.BindingContext;
                thisvm.ShowBusyIndicator = true;

                await thisvm.LoadCardListDataAsync();

                thisvm.ShowBusyIndicator = false;
            }
        }

        private void OnPullToRefresh_Refreshing(object sender, EventArgs e)
        {
            // IsRefreshing is cleared as soon as LoadDataOnPullDownRefresh returns; the call is
            // not awaited here.
            this.pullToRefresh.IsRefreshing = true;
            ((WalletPageViewModel)base.BindingContext).LoadDataOnPullDownRefresh();
            this.pullToRefresh.IsRefreshing = false;
        }

        private async void btnBuyToken_Clicked(object sender, EventArgs e)
        {
            WalletPageViewModel vm = (WalletPageViewModel)this.BindingContext;

            // Uses TradableCash from InvestorFinancials; a value at or below zero shows the alert
            // and the category popup never opens.
            if (vm.InvestorFinancials.TradableCash <= 0)
            {
                await Application.Current.MainPage!.DisplayAlert("", Helpers.LocalizationResourceManager.Instance["PurchaseTokensPage_04016"].ToString(), "Ok");
                return;
            }
            else
            {
                vm.ShowBusyIndicator = true;
                // The categories are awaited before popBuyTokens opens, so the popup shows the
                // freshly loaded list.
                await vm.LoadAvailableTokenCategoriesToBuyDataAsync();
                vm.ShowBusyIndicator = false;
                popBuyTokens.IsOpen = true;
            }
        }

        private async void Handle_BuyCategoryItemTapped(object sender, Syncfusion.Maui.ListView.ItemTappedEventArgs e)
        {
            if (e.DataItem is not null)
            {
                WalletPageViewModel vm = ((WalletPageViewModel)base.BindingContext);
                vm.ShowBusyIndicator = true;

                // The tapped item must be a CategoryListModel. Its CategoryId opens the purchase
                // page, and PurchaseTokensPage_Disappearing handles the result as in the holding
                // flow.
                Page purchaseTokensPage = new PurchaseTokensPage(((CategoryListModel)e.DataItem).CategoryId, vm.InvestorFinancials);
                purchaseTokensPage.Disappearing += PurchaseTokensPage_Disappearing;

                await App.PushAsync(purchaseTokensPage);

                vm.ShowBusyIndicator = false;
            }
        }
    }
}
