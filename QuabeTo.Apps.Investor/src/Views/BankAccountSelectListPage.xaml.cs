/*
 * Shows a bank-account picker page whose chosen account is held in the view model's SelBankAccount
 * and mirrored onto the Syncfusion list. LoadData fetches accounts, PreSelectBankAccount marks an
 * existing choice, and OnAppearing reapplies that choice to the list. Select pops the page and
 * keeps the choice, while Cancel clears it before popping. Create and edit open
 * CreateEditBankAccountPage and reload the list from the server when that page disappears; after a
 * successful create, the new account is selected.
 */
using System;
using QuabeTo.Common.Entities.Models;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.ViewModels;
using Syncfusion.Maui.ListView;
using System.Threading.Tasks;

namespace QuabeTo.Apps.Investor.Views
{
    public partial class BankAccountSelectListPage : ContentPage
    {
        public BankAccountSelectListPage()
        {
            InitializeComponent();
            // The view model gets a BaseViewModel resolved from the app's service provider, and
            // the null-forgiving operator assumes it is registered.
            BindingContext = new BankAccountSelectListPageViewModel(App.ServiceProvider.GetService<BaseViewModel>()!);
        }

		protected override void OnAppearing()
		{
			base.OnAppearing();

            AppShell.SetNavBarTitle(Title);
			AppShell.SetTabBarIsVisible(this, false);

			// The selection is reapplied on every appearance, so a choice set before the page was
			// shown becomes visible here.
			SelectAndScrollInList();
        }

        /// <summary>
        /// Returns LoadRESTDataAsync's result, or false if it throws, in which case the exception
        /// goes to Utils.HandleError.
        /// </summary>
        public async Task<bool> LoadData()
        {
            bool bRet = false;

            BankAccountSelectListPageViewModel vm = (BankAccountSelectListPageViewModel)BindingContext;
            try
            {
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


        public void PreSelectBankAccount(BankAccountModel selBankAccount)
        {
            BankAccountSelectListPageViewModel vm = (BankAccountSelectListPageViewModel)BindingContext;
            vm.SelBankAccount = selBankAccount;

            SelectAndScrollInList();
        }

        private void SelectAndScrollInList()
        {
            BankAccountSelectListPageViewModel vm = (BankAccountSelectListPageViewModel)BindingContext;

            if (vm.SelBankAccount != null)
            {
                // The list item is matched by Id, so an account with the same Id is selected even
                // if it is a different object from SelBankAccount.
                this.listViewBankAccounts.SelectedItem = vm.ListBankAccounts.Where(c => c.Id == vm.SelBankAccount.Id).FirstOrDefault();

                int index = vm.ListBankAccounts.IndexOf(vm.SelBankAccount);
                // IndexOf returns -1 when the account is not in the list, and then no scrolling is
                // done.
                if (index != -1)
                {
                    this.listViewBankAccounts.ScrollTo(index, animate: false);
                }
            }
        }

        private async void BtnSelect_Clicked(object sender, EventArgs e)
        {
            await Shell.Current.Navigation.PopAsync();
        }

        private async void BtnCancel_Clicked(object sender, EventArgs e)
        {
            BankAccountSelectListPageViewModel vm = (BankAccountSelectListPageViewModel)BindingContext;
            // Clearing SelBankAccount before popping marks that no account was chosen.
            vm.SelBankAccount = null;
            await Shell.Current.Navigation.PopAsync();
        }

        private async void btnCreateNew_Clicked(object? sender, EventArgs e)
        {
			BankAccountSelectListPageViewModel vm = (BankAccountSelectListPageViewModel)BindingContext;
			vm.ShowBusyIndicator = true;

            CreateEditBankAccountPage createBankAccountPage = new CreateEditBankAccountPage(null);
            // The list is refreshed after the create page closes because this handler runs when
            // that page disappears.
            createBankAccountPage.Disappearing += CreateNewBankAccountPage_Disappearing;
            await App.PushAsync(createBankAccountPage);

			vm.ShowBusyIndicator = false;
		}

        private async void CreateNewBankAccountPage_Disappearing(object? sender, EventArgs e)
        {
            // The cast relies on this handler being attached only to a CreateEditBankAccountPage.
            CreateEditBankAccountPageModel createBankAccountPageVM = (CreateEditBankAccountPageModel)((CreateEditBankAccountPage)sender!).BindingContext;
            if (createBankAccountPageVM.SucessfullyCreated)
            {
                //Refresh data from server
			    BankAccountSelectListPageViewModel vm = (BankAccountSelectListPageViewModel)BindingContext;
			    vm.ShowBusyIndicator = true;
			    await vm.LoadRESTDataAsync();
                vm.ShowBusyIndicator = false;

				// Runs after the reload so the new account can be found in the refreshed list,
				// then selected and scrolled to.
				PreSelectBankAccount(createBankAccountPageVM.NewBankAccount);
            }
        }

        private async void bankAccountControl_EditButtonClicked(object? sender, EventArgs e)
        {
			BankAccountSelectListPageViewModel vm = (BankAccountSelectListPageViewModel)BindingContext;
			vm.ShowBusyIndicator = true;

			// Sender is the row control whose DataItem is the account to edit.
			Controls.BankAccountViewControl bankAccountControl = (Controls.BankAccountViewControl)sender!;
            BankAccountModel bankAccount = bankAccountControl.DataItem;
            CreateEditBankAccountPage editBankAccountPage = new CreateEditBankAccountPage(bankAccount);
            editBankAccountPage.Disappearing += EditBankAccountPage_Disappearing;
            await App.PushAsync(editBankAccountPage);

			vm.ShowBusyIndicator = false;
		}

        private async void EditBankAccountPage_Disappearing(object? sender, EventArgs e)
        {
            //Refresh data from server
			BankAccountSelectListPageViewModel vm = (BankAccountSelectListPageViewModel)BindingContext;
			vm.ShowBusyIndicator = true;
			// Reloads whether or not the edit was saved, because this handler does not check the
			// edit page's outcome.
			await vm.LoadRESTDataAsync();
			vm.ShowBusyIndicator = false;
		}

    }
}
