/*
 * Shows a token purchase screen for one industry category and an investor's financials, creating
 * its view model in the constructor and starting a REST load that also gives the transaction limit
 * control its view model. The confirm handler checks that a nonzero token count was chosen and
 * that the buy transaction type is not locked, then sends a BUY_TOKEN initiate request. A true
 * result opens a popup whose closing pops the page; otherwise the page is popped at once. Cancel
 * sets PurchaseSuccessful to false before popping.
 */
using Microsoft.Extensions.DependencyInjection;
using QuabeTo.Apps.Investor.ViewModels;
using Syncfusion.Maui.Core;

namespace QuabeTo.Apps.Investor.Views
{
    public partial class PurchaseTokensPage : ContentPage
    {
        public PurchaseTokensPage(int industryCategoryId, Common.Entities.Models.InvestorFinancialsModel investorFinancialsModel)
        {
            InitializeComponent();

            // The view model gets the BaseViewModel resolved from the app's service provider along
            // with the constructor arguments; LoadData and the handlers cast BindingContext back
            // to this type.
            BindingContext = new PurchaseTokensPageViewModel(investorFinancialsModel, App.ServiceProvider.GetService<BaseViewModel>(), industryCategoryId);
            // Started without awaiting, so construction finishes while the data loads; exceptions
            // are handled inside LoadData.
            LoadData();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            AppShell.SetNavBarTitle(Title);
            Shell.SetTabBarIsVisible(this, false);
            // Each time the page appears it jumps back to the top, without animation.
            mainScroll.ScrollToAsync(0, 0, false);
        }

        private async Task<bool> LoadData()
        {
            bool bRet = false;

            var vm = (PurchaseTokensPageViewModel)BindingContext;

            try
            {
                vm.ShowBusyIndicator = true;

                //Call the base method to Load the Data refresh with API call
                try
                {
                    bRet = await vm.LoadRESTDataAsync();
                    // If LoadRESTDataAsync throws, this assignment is skipped.
                    transactionLimitControl.BindingContext = vm.TransactionLimitControlViewModel;
                }
                catch (Exception ex) { QuabeTo.Apps.Investor.Helpers.Utils.HandleError(ex); }

                // The inner catch lets this line run after a failed load, so the busy indicator is
                // still cleared.
                vm.ShowBusyIndicator = false;
            }
            catch (Exception ex) { QuabeTo.Apps.Investor.Helpers.Utils.HandleError(ex); }

            return bRet;
        }

        private async void BtnConfirmPurchase_Clicked(object sender, EventArgs e)
        {
            var vm = (PurchaseTokensPageViewModel)BindingContext;
            try
            {
                if (vm.NumofTokensToBuy == 0)
                {
                    await Application.Current.MainPage.DisplayAlert("", Helpers.LocalizationResourceManager.Instance["PurchaseTokensPage_04015"].ToString(), "Ok");
                    return;
                }
                //INVESTOR-403 - Begin
                if (vm.TransactionTypeStatusModel != null &&
                        vm.TransactionTypeStatusModel.IsEnabled == false)
                {
                    // Blocks only when a status model exists and is disabled; a null status model
                    // lets the purchase go ahead.
                    await Application.Current.MainPage.DisplayAlert("", vm.TransactionTypeLockedMessage, "Ok");
                    return;
                }
                //INVESTOR-403 - End

                //registe of interest buy
                Common.Entities.Models.InvestorTransactionInitiateModel buyTransaction = new Common.Entities.Models.InvestorTransactionInitiateModel()
                {
                    TokenId = vm.TokenModel.Id,
                    NumOfTokens = vm.NumofTokensToBuy,
                    InvestorTransactionTypeCode = Common.Utils.Enums.InvestorTransactionTypeCode.BUY_TOKEN,
                    DeviceInfo = App.UserDeviceInfo,
                    AppVersion = QuabeTo.Apps.Investor.Constants.AppVersion,
                    IPNumber = App.IPNumber
                };
                //pop up wait for backend response

                vm.ShowBusyIndicator = true;

                var bRet = await vm.BuyTokensAsync(buyTransaction);
                vm.ShowBusyIndicator = false;

                if (bRet)
                {
                    //pop up for message backend response was succesfull or not
                    vm.PurchaseSuccessful = true;
                    // Closing this popup raises popUpTransactionInitiated_Closing, which leaves
                    // the page.
                    popUpTransactionInitiated.IsPopupOpen = true;
                }
                else
                {
                    vm.PurchaseSuccessful = true;
                    await Shell.Current.Navigation.PopAsync();
                }
            }
            catch (Exception ex)
            {
                Helpers.Utils.HandleError(ex);
            }
        }

        private async void BtnCancel_Clicked(object sender, EventArgs e)
        {
            ((PurchaseTokensPageViewModel)BindingContext).PurchaseSuccessful = false;

            await Shell.Current.Navigation.PopAsync();
        }

        private async void popUpTransactionInitiated_Closing(object sender, EventArgs e)
        {
            // Returns to the previous page once the confirmation popup closes.
            await Shell.Current.Navigation.PopAsync();
        }

    }
}
