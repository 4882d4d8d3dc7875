/*
 * Lets the user pick a payment type from a list loaded over REST, then returns to the previous
 * page. The constructor attaches the view model and starts loading without awaiting it. Choosing
 * an item stores it in the view model's SelType, cancelling sets SelType to null, and both then
 * pop this page.
 */
using QuabeTo.Apps.Investor.ViewModels;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.Views.Controls;
using QuabeTo.Common.Entities.Models;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.ListView;
using Microsoft.Extensions.DependencyInjection;

namespace QuabeTo.Apps.Investor.Views
{
    public partial class SelectPaymentTypeListPage : ContentPage
    {
        public SelectPaymentTypeListPage()
        {
            InitializeComponent();

            this.BindingContext = new SelectPaymentTypeListPageViewModel(App.ServiceProvider.GetService<BaseViewModel>());
            this.Title = LocalizationResourceManager.Instance["PaymentTypePage_04200"].ToString();
            // The discarded task lets loading run while the constructor returns; exceptions are
            // passed to Utils.HandleError inside LoadData.
            _ = LoadData();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Pushes the localized title from the constructor to the shell navigation bar each
            // time the page appears.
            AppShell.SetNavBarTitle(this.Title);

            Shell.SetTabBarIsVisible(this, false);
        }

        public async Task<bool> LoadData(bool bIsDebit = false)
        {
            var bRet = false;

            var vm = (SelectPaymentTypeListPageViewModel) BindingContext;
            try
            {
                vm.ShowBusyIndicator = true;

                await vm.LoadRESTDataAsync();
              
                vm.ShowBusyIndicator = false;
            }
            catch (Exception ex)
            {
                Utils.HandleError(ex);
            }

            return bRet;
        }

        async void BtnCancel_Clicked(object sender, EventArgs e)
        {
            ((SelectPaymentTypeListPageViewModel) BindingContext).SelType = null;
            await Shell.Current.Navigation.PopAsync();
        }

        private async void listViewPaymentTypes_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            // Only the first newly added item is checked; any other item type leaves the page
            // open.
            if (e.AddedItems[0] is PaymentTypeModel selItem)
            {
                ((SelectPaymentTypeListPageViewModel)BindingContext).SelType = selItem;
                await Shell.Current.Navigation.PopAsync();
            }
        }
    }
}
