/*
 * Shows bank accounts in a swipeable list, backed by a BankAccountListPageViewModel that the
 * constructor creates and then starts loading. Each load, delete and edit path turns the view
 * model's busy indicator on around its REST calls. Swiping an item asks for confirmation before
 * deleting it and reloading the list. The edit button opens CreateEditBankAccountPage and reloads
 * the list once that page disappears.
 */
using Microsoft.Maui.Storage;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.ViewModels;
using QuabeTo.Common.Entities.Models;
using Syncfusion.Maui.ListView;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using QuabeTo.Apps.Investor.Views.Controls;

namespace QuabeTo.Apps.Investor.Views;

public partial class BankAccountsListPage : ContentPage
{

	public BankAccountsListPage()
	{
		InitializeComponent();
		BindingContext = new BankAccountListPageViewModel(App.ServiceProvider.GetService<BaseViewModel>());
		// The load is started without being awaited, so the constructor returns before the data
		// arrives.
		LoadData();
	}

    protected override void OnAppearing()
    {
        base.OnAppearing();

        AppShell.SetNavBarTitle(this.Title);
        // This runs on every appearance, so the title and hidden tab bar are set again when the
        // user comes back from the edit page.
        Shell.SetTabBarIsVisible(this, false);
    }

    private async Task<bool> LoadData()
    {
        // This stays false unless LoadRESTDataAsync completes without throwing.
        bool bRet = false;
        var vm = (BankAccountListPageViewModel)BindingContext;

        try
        {
            vm.ShowBusyIndicator = true;

            try
            {
                await vm.LoadRESTDataAsync();

                bRet = true;
            }
            catch (Exception Ex)
            {
                Utils.HandleError(Ex);
            }

            // The inner catch absorbs load errors, so the indicator is switched off even when
            // loading fails.
            vm.ShowBusyIndicator = false;

        }
        catch (Exception Ex)
        {
            Utils.HandleError(Ex);
        }

        return bRet;
    }
    private async void ListView_SwipeEnded(object sender, SwipeEndedEventArgs e)
    {
        // DisplayAlert returns true only for the accept button, so cancelling skips both the
        // delete and the reload.
        if (await Application.Current.MainPage.DisplayAlert(LocalizationResourceManager.Instance["SetupPage_01738"].ToString(),
                                                             LocalizationResourceManager.Instance["General_00137"].ToString(),
                                                             LocalizationResourceManager.Instance["General_00153"].ToString(),
                                                             LocalizationResourceManager.Instance["General_00154"].ToString()))
        {
            BankAccountModel item = ((BankAccountModel)e.DataItem);
            var vm = (BankAccountListPageViewModel)BindingContext;
            vm.ShowBusyIndicator = true;

            await vm.DeleteSelectedBankAccount(item);
            // Reloading after the delete keeps the list in step with the server-side data.
            await vm.LoadRESTDataAsync();

            vm.ShowBusyIndicator = false;
        }

        // Force Reset
        bankAccountsList.ResetSwipeItem(false);
    }

    private async void BtnClose_Clicked(object sender, EventArgs e)
    {
        await Shell.Current.Navigation.PopAsync();
    }

    private async void bankAccountControl_EditButtonClicked(object sender, EventArgs e)
    {
        var vm = (BankAccountListPageViewModel)BindingContext;
        vm.ShowBusyIndicator = true;

        // Edit bank data
        ContentPage editBankAccountPage = new CreateEditBankAccountPage(((BankAccountViewControl)sender).DataItem);
        // This subscription is how the list learns that editing has finished.
        editBankAccountPage.Disappearing += EditBankAccountPage_Disappearing;

        await App.PushAsync(editBankAccountPage);

        // The indicator is hidden as soon as the push completes, not when editing ends.
        vm.ShowBusyIndicator = false;
    }

    private async void EditBankAccountPage_Disappearing(object sender, EventArgs e)
    {
        var vm = (BankAccountListPageViewModel)BindingContext;
        vm.ShowBusyIndicator = true;

        // Update bank data
        await vm.LoadRESTDataAsync();

        vm.ShowBusyIndicator = false;
    }
}
