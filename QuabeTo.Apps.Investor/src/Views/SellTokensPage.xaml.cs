/*
 * Runs the screen where an investor sells tokens. The constructor builds a view model from the
 * shared BaseViewModel and the holding list view model, then starts loading REST data. Once that
 * load finishes, the transaction-limit control is bound to the view model's sub-model. Continue
 * loads transaction fees and opens a confirmation popup. Confirm checks the token count and
 * whether selling is enabled, then sends an initiate request through SellTokensAsync. The view
 * model's ShowBusyIndicator and SaleSuccessful flags are shared state that every handler sets.
 */
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.ViewModels;
using QuabeTo.Common.Entities.Models;
using static QuabeTo.Common.Utils.Enums;
using Syncfusion.Maui.Core;
using Microsoft.Maui.Controls;
using Microsoft.Extensions.DependencyInjection;

namespace QuabeTo.Apps.Investor.Views
{
    public partial class SellTokensPage : ContentPage
    {
        #region Constructor

        public SellTokensPage(TokenHoldingListViewModel tokenHoldingListViewModel)
        {
            InitializeComponent();

            // BaseViewModel is resolved from App.ServiceProvider at this point rather than passed
            // into the constructor.
            BindingContext = new SellTokensPageViewModel(ServiceProviderServiceExtensions.GetService<BaseViewModel>(App.ServiceProvider), tokenHoldingListViewModel);
            // LoadData is not awaited, so the constructor returns before the REST data arrives.
            LoadData();
        }

        #endregion

        #region Methods
        protected override void OnAppearing()
        {
            base.OnAppearing();

            AppShell.SetNavBarTitle(Title);
            // Hides the tab bar for this page only.
            Shell.SetTabBarIsVisible(this, false);
        }

        /// <summary>
        /// Returns the result of LoadRESTDataAsync, or false if the load throws.
        /// </summary>
        private async Task<bool> LoadData()
        {
            bool blnRetVal = false;

            SellTokensPageViewModel vm = (SellTokensPageViewModel)this.BindingContext;

            try
            {
                vm.ShowBusyIndicator = true;

                try
                {

                    blnRetVal = await vm.LoadRESTDataAsync();
                    // The binding is set after the await, so if the load throws, the control keeps
                    // its earlier binding context.
                    this.transactionLimitControl.BindingContext = vm.TransactionLimitControlViewModel;
                }
                catch (Exception ex)
                {
                    Utils.HandleError(ex);
                }

                // The inner catch lets the busy flag be cleared even when the load fails; the
                // outer catch handles errors from the flag setters themselves.
                vm.ShowBusyIndicator = false;
            }
            catch (Exception ex)
            {
                Utils.HandleError(ex);
            }

            return blnRetVal;
        }

        private async void BtnContinue_Clicked(object sender, EventArgs e)
        {
            SellTokensPageViewModel vm = (SellTokensPageViewModel)this.BindingContext;

            try
            {
                vm.ShowBusyIndicator = true;

                // Fees are fetched before the zero-token check, so a zero count still makes the
                // fee request.
                bool blnRetVal = await vm.LoadTransactionFeesAsync();

                vm.ShowBusyIndicator = false;

                if (blnRetVal)
                {
                    if (vm.NumofTokensToSell == 0)
                    {
                        await Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert("", LocalizationResourceManager.Instance["SellTokensPage_04116"].ToString(), "Ok");
                        return;
                    }

                    this.popUpConfirmTokensSale.IsOpen = true;
                }
                else
                    await Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert("", LocalizationResourceManager.Instance["General_00104"].ToString(), "Ok");

                return;
            }
            catch (Exception ex)
            {
                Utils.HandleError(ex);
            }
            finally
            {
                // Clears the busy indicator on every exit, including when the fee call throws.
                vm.ShowBusyIndicator = false;
            }
        }

        private async void BtnCancel_Clicked(object sender, EventArgs e)
        {
            ((SellTokensPageViewModel)this.BindingContext).SaleSuccessful = false;
            // Marks the sale as not done before leaving the page.
            await Shell.Current.Navigation.PopAsync();
        }
        private async void btnConfirmSale_Clicked(object sender, EventArgs e)
        {
            SellTokensPageViewModel vm = (SellTokensPageViewModel)this.BindingContext;

            try
            {
                // The confirmation popup is closed first, so every early return below leaves it
                // shut.
                this.popUpConfirmTokensSale.IsOpen = false;

                // Repeats the zero-token guard from Continue at confirm time.
                if (vm.NumofTokensToSell == 0)
                {
                    await Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert("", LocalizationResourceManager.Instance["SellTokensPage_04116"].ToString(), "Ok");
                    return;
                }

                // Check whether the 'Sell Tokens' transaction type is enabled or not.
                if (vm.TransactionTypeStatusModel != null && !vm.TransactionTypeStatusModel.IsEnabled)
                {
                    await Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert("", vm.TransactionTypeLockedMessage, "Ok");
                    return;
                }

                // The request carries the count, token id, SELL_TOKEN type, device info, app
                // version and IP from App and Constants.
                InvestorTransactionInitiateModel model = new InvestorTransactionInitiateModel()
                {
                    NumOfTokens = vm.NumofTokensToSell,
                    TokenId = vm.TokenModel.Id,
                    InvestorTransactionTypeCode = InvestorTransactionTypeCode.SELL_TOKEN,
                    DeviceInfo = App.UserDeviceInfo,
                    AppVersion = Constants.AppVersion,
                    IPNumber = App.IPNumber
                };

                vm.ShowBusyIndicator = true;

                bool blnRetVal = await vm.SellTokensAsync(model);
                vm.ShowBusyIndicator = false;

                // On success the page stays open until the initiated popup closes; in the other
                // branch it pops right away.
                if (blnRetVal)
                {
                    vm.SaleSuccessful = true;
                    this.popUpTransactionInitiated.IsPopupOpen = true;//open another popup that transaction was initiated
                }
                else
                {
                    vm.SaleSuccessful = true;
                    await Shell.Current.Navigation.PopAsync();
                }
            }
            catch (Exception ex)
            {
                Utils.HandleError(ex);
            }
        }

        private void btnCancelSale_Clicked(object sender, EventArgs e)
        {
            // Closes the confirmation popup only, leaving the entered values on the page.
            this.popUpConfirmTokensSale.IsOpen = false;
        }


        private async void transactionInitiatedPopup_Closing(object sender, EventArgs e)
        {
            // Closing the initiated popup pops this page, so a completed sale ends on the previous
            // screen.
            await Shell.Current.Navigation.PopAsync();
        }
        #endregion
    }
}
