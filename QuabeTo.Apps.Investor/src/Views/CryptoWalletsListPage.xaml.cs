/*
 * Shows the user's crypto wallets, loaded over REST through the view model, and lets the user
 * delete one by swiping it and confirming. The constructor creates the view model and starts the
 * first load. A confirmed swipe deletes the wallet and reloads the list. The close button pops the
 * page from the navigation stack.
 */
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.ViewModels;
using QuabeTo.Common.Entities.Models;
using Syncfusion.Maui.ListView;
using Color = Microsoft.Maui.Graphics.Color;
using Colors = Microsoft.Maui.Graphics.Colors;

namespace QuabeTo.Apps.Investor.Views;

public partial class CryptoWalletsListPage : ContentPage
{
    public CryptoWalletsListPage()
    {
        InitializeComponent();

        // The view model is built around a BaseViewModel resolved from App.ServiceProvider, and it
        // must be set before LoadData runs, since LoadData reads it back from BindingContext.
        BindingContext = new CryptoWalletListPageViewModel(App.ServiceProvider.GetService<BaseViewModel>());
        // LoadData is not awaited, so the constructor returns while loading continues, and its
        // result is discarded.
        LoadData();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        AppShell.SetNavBarTitle(this.Title);
        // Hides the tab bar only while this page is shown.
        Shell.SetTabBarIsVisible(this, false);
    }

    private async Task<bool> LoadData()
    {
        bool bRet = false;
        var vm = (CryptoWalletListPageViewModel)BindingContext;
        try
        {
            vm.ShowBusyIndicator = true;
            try
            {
                await vm.LoadRESTDataAsync();
                // True only when the load finished without throwing.
                bRet = true;
            }
            catch (Exception ex)
            {
                // Catching here lets the busy indicator still be cleared below after a failed
                // load.
                Utils.HandleError(ex);
            }

            vm.ShowBusyIndicator = false;
        }
        catch (Exception ex)
        {
            Utils.HandleError(ex);
        }

        return bRet;
    }

    /// <summary>
    /// Runs whenever a swipe ends. The swiped row is reset whether the user confirmed or cancelled.
    /// </summary>
    private async void ListView_SwipeEnded(object sender, SwipeEndedEventArgs e)
    {
        //Confirm delete
        if (await Application.Current.MainPage.DisplayAlert(LocalizationResourceManager.Instance["SetupPage_01738"].ToString(), LocalizationResourceManager.Instance["General_00137"].ToString(), LocalizationResourceManager.Instance["General_00153"].ToString(), LocalizationResourceManager.Instance["General_00154"].ToString()))
        {
            //Get selected CryptoWalletModel
            var SelectedCryptoWalletModel = (CryptoWalletModel)e.DataItem;

            //Get ViewModel
            var vm = (CryptoWalletListPageViewModel)BindingContext;

            //Show Busyindicator
            vm.ShowBusyIndicator = true;

            //Delete CryptoWalletModel
            await vm.DeleteSelectedCryptoWallet(SelectedCryptoWalletModel);

            //Update the View
            await vm.LoadRESTDataAsync();

            //Hide BusyIndicator
            vm.ShowBusyIndicator = false;
        }

        //Reset swiped item
        cryptoWalletsList.ResetSwipeItem(false);
    }

    private async void BtnClose_Clicked(object sender, EventArgs e)
    {
        await Shell.Current.Navigation.PopAsync();
    }

    private void cryptoWalletViewControl_EditButtonClicked(object sender, EventArgs e)
    {
    }
}
