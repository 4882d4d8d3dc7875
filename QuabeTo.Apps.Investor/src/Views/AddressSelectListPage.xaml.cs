/*
 * Lets the user pick an address from a list loaded into its view model, preselecting and scrolling
 * to the view model's current selection. Choosing pops the page with the selection left in place,
 * while cancelling clears it first. Creating a new address pushes an editor page, and when that
 * page disappears after a successful creation the list is reloaded and the new address is
 * selected.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.Resources.Localization;
using QuabeTo.Apps.Investor.Services;
using QuabeTo.Apps.Investor.ViewModels;
using QuabeTo.Common.Entities.Models;
using Syncfusion.Maui.ListView;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace QuabeTo.Apps.Investor.Views
{
    public partial class AddressSelectListPage : ContentPage
    {
        public AddressSelectListPage(AddressModel AddressModel = null)
        {
            InitializeComponent();
            BindingContext = new AddressSelectListPageViewModel(App.ServiceProvider.GetService<BaseViewModel>(), AddressModel);

            // LoadData is not awaited, so the constructor returns while the load may still be
            // running.
            LoadData();
            
        }

        /// <summary>
        /// Returns the view model's load result, or false if the load throws.
        /// </summary>
        public async Task<bool> LoadData()
        {
            bool bRet = false;
            AddressSelectListPageViewModel vm = (AddressSelectListPageViewModel)BindingContext;

            try
            {
                vm.ShowBusyIndicator = true;

                // The inner catch lets the busy indicator be switched off even when the load
                // fails.
                try
                {
                    bRet = await vm.LoadRESTDataAsync();
                }
                catch (Exception ex)
                {
                    QuabeTo.Apps.Investor.Helpers.Utils.HandleError(ex);
                }

                vm.ShowBusyIndicator = false;
            }
            catch (Exception ex)
            {
                QuabeTo.Apps.Investor.Helpers.Utils.HandleError(ex);
            }



            return bRet;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            AppShell.SetNavBarTitle(Title);
            Shell.SetTabBarIsVisible(this, false);

            // Selection only happens if SelAddress is set and the list already holds a matching
            // item.
            SelectAndScrollInList();
        }

        public void PreSelectAddress(AddressModel selAddress)
        {
            AddressSelectListPageViewModel vm = (AddressSelectListPageViewModel)BindingContext;
            vm.SelAddress = selAddress;

            SelectAndScrollInList();
        }

        private void SelectAndScrollInList()
        {
            AddressSelectListPageViewModel vm = (AddressSelectListPageViewModel)BindingContext;

            if (vm.SelAddress != null)
            {
                // Selection matches by Id, but the scroll index comes from IndexOf on the
                // SelAddress object itself, so a different instance with the same Id may be
                // selected without scrolling.
                listViewAddresses.SelectedItem = vm.ListAddressCollection.Where(c => c.Id == vm.SelAddress.Id).FirstOrDefault();

                // Scroll to selected item
                var idx = vm.ListAddressCollection.IndexOf(vm.SelAddress);
                if(idx != -1)
                {
                    listViewAddresses.ScrollTo(idx, true);
                }

            }
        }

        private async void BtnSelect_Clicked(object sender, EventArgs e)
        {
            await Shell.Current.Navigation.PopAsync();
        }
        private async void BtnCancel_Clicked(object sender, EventArgs e)
        {
            AddressSelectListPageViewModel vm = (AddressSelectListPageViewModel)BindingContext;
            // Clearing SelAddress before popping leaves the view model showing that no address was
            // chosen.
            vm.SelAddress = null;
            await Shell.Current.Navigation.PopAsync();
        }

        private async void btnCreateNew_Clicked(object sender, EventArgs e)
        {
            AddressSelectListPageViewModel vm = (AddressSelectListPageViewModel)BindingContext;
            vm.ShowBusyIndicator = true;

            var createNewAddressPage = new CreateEditAddressPage() as Page;
            // The handler runs whenever the editor page disappears, not only after a save.
            createNewAddressPage.Disappearing += CreateNewAddressPage_Disappearing;

            await App.PushAsync(createNewAddressPage);

            vm.ShowBusyIndicator = false;
        }

        private async void CreateNewAddressPage_Disappearing(object sender, EventArgs e)
        {
            CreateEditAddressPageModel createAddressPageVM = (CreateEditAddressPageModel)((CreateEditAddressPage)sender).BindingContext;

            // Only a successful creation reloads the list, so the new address can be matched by Id
            // after the reload.
            if (createAddressPageVM.AddressSucessfullyCreated == true)
            {
                AddressSelectListPageViewModel vm = (AddressSelectListPageViewModel)BindingContext;
                vm.ShowBusyIndicator = true;
                await vm.LoadRESTDataAsync();
                vm.ShowBusyIndicator = false;

                PreSelectAddress(createAddressPageVM.NewAddress);
            }
        }
    }
}
