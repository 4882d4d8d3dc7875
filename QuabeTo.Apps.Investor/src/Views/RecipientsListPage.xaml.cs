/*
 * Shows the investor's transfer recipients and lets the user delete one by swiping it. The
 * constructor creates the view model from the service provider and starts LoadData without
 * awaiting it. Every REST call is wrapped by setting the view model's ShowBusyIndicator flag on
 * and then off.
 */
using CommunityToolkit.Maui.Converters;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.ViewModels;
using QuabeTo.Apps.Investor.Views.Controls;
using QuabeTo.Common.Entities.Models;
using Syncfusion.Maui.ListView;

namespace QuabeTo.Apps.Investor.Views;

public partial class RecipientsListPage : ContentPage
{
    public RecipientsListPage()
    {
        InitializeComponent();
        this.BindingContext = new RecipientListPageViewModel(App.ServiceProvider.GetService<BaseViewModel>());
        // The returned task is discarded, so the bool result goes unused, and load errors are
        // handled inside LoadData.
        LoadData();
    }
	protected override void OnAppearing()
    {
        base.OnAppearing();

        AppShell.SetNavBarTitle(this.Title);
        Shell.SetTabBarIsVisible(this, false);
    }

	async Task<bool> LoadData()
	{
		bool bRet = false;

		RecipientListPageViewModel vm = (RecipientListPageViewModel)this.BindingContext;

        try
		{
            vm.ShowBusyIndicator = true;


            try
            {
                await vm.LoadRESTDataAsync();

                bRet = true;
            }
            catch (Exception e)
            {
                Utils.HandleError(e);
            }

            // Still reached when the load fails, because the inner catch handles the error; bRet
            // then stays false.
            vm.ShowBusyIndicator = false;
        }
        catch (Exception ex)
		{
            Utils.HandleError(ex);
        }

		return bRet;
	}
	private async void ListView_SwipeEnded(object sender, SwipeEndedEventArgs e)
	{

        // Only a confirmed delete proceeds, and the list is then reloaded from a fresh REST call.
        if (await Application.Current.MainPage.DisplayAlert(LocalizationResourceManager.Instance["SetupPage_01738"].ToString(), LocalizationResourceManager.Instance["General_00137"].ToString(), LocalizationResourceManager.Instance["General_00153"].ToString(), LocalizationResourceManager.Instance["General_00154"].ToString()))
		{
			InvestorTransferRecipientModel dataItem = (InvestorTransferRecipientModel)e.DataItem;

            RecipientListPageViewModel vm = (RecipientListPageViewModel)this.BindingContext;

            vm.ShowBusyIndicator = true;

            await vm.DeleteSelectedRecipient(dataItem);

            await vm.LoadRESTDataAsync();

            vm.ShowBusyIndicator = false;
		}

		// Runs after either answer, so the swiped row closes even when the delete is declined.
		recipientsList.ResetSwipeItem(false);
	}

	private async void BtnClose_Clicked(object sender, EventArgs e)
	{
		await Shell.Current.Navigation.PopAsync();
	}

	private void recipientViewControl_EditButtonClicked(object sender, EventArgs e)
	{

	}
}
