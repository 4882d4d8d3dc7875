/*
 * Code-behind for a page that lists addresses and deletes them by swipe. The constructor builds
 * the view model from the service provider and starts a load it does not await. A swipe shows a
 * one-button notice for addresses that can't be deleted, or asks for confirmation before deleting
 * and reloading. The view model in BindingContext is the shared state, and its ShowBusyIndicator
 * flag is raised and lowered around each load.
 */
using Syncfusion.Maui.ListView;
using CommunityToolkit.Maui.Alerts;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.ViewModels;
using QuabeTo.Common.Entities.Models;
using System.Threading.Tasks;

namespace QuabeTo.Apps.Investor.Views;

public partial class AddressesListPage : ContentPage
{
	public AddressesListPage()
	{
		InitializeComponent();

        BindingContext = new AddressListPageViewModel( App.ServiceProvider.GetService<BaseViewModel>() );
		// The returned task is discarded, so the page appears before the addresses arrive.
		// LoadData catches its own errors.
		LoadData();
	}

	protected override void OnAppearing()
	{
		base.OnAppearing();
		AppShell.SetNavBarTitle(Title);
        Shell.SetTabBarIsVisible(this, false);
    }

    /// <summary>
    /// Returns true only when LoadRESTDataAsync completes without throwing. The inner catch lets
    /// the busy indicator still be hidden after a failed load.
    /// </summary>
    private async Task<bool> LoadData()
	{
		bool bRet = false;
		AddressListPageViewModel vm = (AddressListPageViewModel)BindingContext;

		try
		{
			// Display the BusyIndicator Control
			vm.ShowBusyIndicator = true;

			try
			{
				// Load Addresses
				await vm.LoadRESTDataAsync();
				bRet = true;
			}
			catch (Exception ex)
			{
				Utils.HandleError(ex);
			}

			// Hide the BusyIndicator Control
			vm.ShowBusyIndicator = false;
		}
		catch (Exception ex)
		{
			Utils.HandleError(ex);
		}
		return (bRet);
	}

    private async void ListView_SwipeEnded(object sender, SwipeEndedEventArgs e)
    {
		AddressModel selAddress = (AddressModel)e.DataItem;

		// The primary-address check runs first, so a primary address that is also in use gets the
		// primary message.
		if(selAddress.IsUserPrimaryAddress)
		{
			await Application.Current.MainPage.DisplayAlert(
				LocalizationResourceManager.Instance["General_00155"].ToString(),
				LocalizationResourceManager.Instance["SetupPage_01741"].ToString(),
				LocalizationResourceManager.Instance["General_00110"].ToString() );
		}
		else if (selAddress.IsBeingUsed)
		{
            await Application.Current.MainPage.DisplayAlert(
                    LocalizationResourceManager.Instance["General_00155"].ToString(),
                    LocalizationResourceManager.Instance["SetupPage_01740"].ToString(),
                    LocalizationResourceManager.Instance["General_00110"].ToString() );
        }
		else 
		{
            // The four-argument DisplayAlert returns true when the accept button (third argument)
            // is tapped.
            bool res = await Application.Current.MainPage.DisplayAlert(
                    LocalizationResourceManager.Instance["SetupPage_01738"].ToString(),
                    LocalizationResourceManager.Instance["General_00137"].ToString(),
                    LocalizationResourceManager.Instance["General_00153"].ToString(),
                    LocalizationResourceManager.Instance["General_00154"].ToString() );

			if(res)
			{
                AddressListPageViewModel vm = (AddressListPageViewModel)BindingContext;

                // Display the BusyIndicator Control
                vm.ShowBusyIndicator = true;

                await vm.DeleteSelectedAddress(selAddress);
                // Reloads the list so the deleted address disappears.
                await vm.LoadRESTDataAsync();

				// Hide the BusyIndicator Control
				vm.ShowBusyIndicator = false;
			}
		}

		// Runs in every branch, so the swiped row always returns to its resting position.
		addressesList.ResetSwipeItem(false);
    }

    private async void BtnClose_Clicked(object sender, EventArgs e)
    {
		// close this page
        await Shell.Current.Navigation.PopAsync();
    }

    private void addressViewControl_EditButtonClicked(object sender, EventArgs e)
    {
    }
}
