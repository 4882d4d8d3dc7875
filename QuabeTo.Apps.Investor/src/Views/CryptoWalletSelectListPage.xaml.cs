/*
 * Shows a list of crypto wallets to pick from, with options to create a new wallet or cancel. The
 * page builds its own view model, fills the list when a caller runs LoadData, and keeps the chosen
 * wallet in the view model's SelCryptoWallet. OnAppearing, PreSelectCryptoWallet and the handler
 * for the create page closing all call SelectAndScrollInList to highlight and show that wallet.
 * Cancel sets the selection to null, and Select leaves it as it is.
 */
using Newtonsoft.Json;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.Resources.Localization;
using QuabeTo.Apps.Investor.ViewModels;
using QuabeTo.Apps.Investor.Views.Controls;
using QuabeTo.Common.Entities.Models;
using QuabeTo.Common.Utils;
using System.Linq;

namespace QuabeTo.Apps.Investor.Views;

public partial class CryptoWalletSelectListPage : ContentPage
{
    public CryptoWalletSelectListPage()
    {
        InitializeComponent();

        BindingContext = new CryptoWalletSelectListPageViewModel(App.ServiceProvider.GetService<BaseViewModel>());
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Set navigation bar title
        AppShell.SetNavBarTitle(this.Title);

        // Hides the shell tab bar while this page is shown.
        Shell.SetTabBarIsVisible(this, false);

        // Applies the stored selection again each time the page appears, so a wallet set before
        // navigation is highlighted once the list is visible.
        SelectAndScrollInList();
    }

    #region Event Functions
    /// <summary>
    /// Load Data
    /// </summary>
    /// <returns></returns>
    public async Task<bool> LoadData()
    {
        // Stays false if loading throws, so callers get false when an error was handled.
        bool bRet = false;

        CryptoWalletSelectListPageViewModel vm = (CryptoWalletSelectListPageViewModel)this.BindingContext;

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

    public void PreSelectCryptoWallet(CryptoWalletModel selCryptoWallet)
    {
        ((CryptoWalletSelectListPageViewModel)BindingContext).SelCryptoWallet = selCryptoWallet;

        SelectAndScrollInList();
    }

    private void SelectAndScrollInList()
    {
        CryptoWalletSelectListPageViewModel vm = (CryptoWalletSelectListPageViewModel)this.BindingContext;

        if (vm.SelCryptoWallet is not null)
        {
            // Matches by Id, so a different object with the same Id is still selected; if no
            // wallet matches, SelectedItem becomes null.
            listViewCryptoWallets.SelectedItem = vm.ListCryptoWallets.Where(c => c.Id == vm.SelCryptoWallet.Id).FirstOrDefault();
            // IndexOf uses the list's default equality, not the Id, so it can return -1 even when
            // the line above found a match, and then no scrolling happens.
            int iIndex = vm.ListCryptoWallets.IndexOf(vm.SelCryptoWallet);
            if (iIndex != -1)
            {
                listViewCryptoWallets.ScrollTo(iIndex, false);
            }
        }
    }

    /// <summary>
    /// Clicked select button Event
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private async void BtnSelect_Clicked(System.Object sender, System.EventArgs e)
    {
        await Shell.Current.Navigation.PopAsync();
    }

    /// <summary>
    /// Clicked cancel button Event
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private async void BtnCancel_Clicked(System.Object sender, System.EventArgs e)
    {
        ((CryptoWalletSelectListPageViewModel)BindingContext).SelCryptoWallet = null;
        // A null selection tells the rest of the app that nothing was chosen.
        await Shell.Current.Navigation.PopAsync();
    }

    /// <summary>
    /// Create new CryptoWallet button clicked 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private async void btnCreateNew_Clicked(object sender, EventArgs e)
    {
        CryptoWalletSelectListPageViewModel vm = (CryptoWalletSelectListPageViewModel)this.BindingContext;

        vm.ShowBusyIndicator = true;

        CreateCryptoWalletPage createCryptoWalletPage = new CreateCryptoWalletPage(false);
        // Subscribing to Disappearing lets this page react once the create page closes, whatever
        // way it was closed.
        createCryptoWalletPage.Disappearing += CreateNewCryptoWalletPage_Disappearing;
        await App.PushAsync(createCryptoWalletPage);

        vm.ShowBusyIndicator = false;
    }

    /// <summary>
    /// Create new CryptoWallet Page Disappearing. 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private async void CreateNewCryptoWalletPage_Disappearing(object sender, EventArgs e)
    {
        CreateEditCryptoWalletPageModel createCryptoWalletPageVM = (CreateEditCryptoWalletPageModel)((CreateCryptoWalletPage)sender).BindingContext;

        // The list is only reloaded and the new wallet only preselected when the create page
        // reports that it created one.
        if (createCryptoWalletPageVM.SucessfullyCreated)
        {
            CryptoWalletSelectListPageViewModel vm = (CryptoWalletSelectListPageViewModel)this.BindingContext;

            vm.ShowBusyIndicator = true;

            // Reload the list so that it contains the new CryptoWallet.
            await vm.LoadRESTDataAsync();

            vm.ShowBusyIndicator = false;

            // Preselect new Crypto Wallet in list
            PreSelectCryptoWallet(createCryptoWalletPageVM.NewCryptoWallet);
        }
    }
    #endregion Event Functions
}
