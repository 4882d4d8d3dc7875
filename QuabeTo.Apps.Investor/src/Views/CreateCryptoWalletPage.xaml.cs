/*
 * Builds a page for creating a crypto wallet, binding a new view model and loading its REST data
 * behind a busy indicator. Confirm validates the address, creates the wallet, stores it on the
 * view model and closes the page, while Cancel closes the page without creating anything.
 */
using Microsoft.Extensions.DependencyInjection;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.ViewModels;
using QuabeTo.Common.Entities.Models;

namespace QuabeTo.Apps.Investor.Views;
public partial class CreateCryptoWalletPage : ContentPage
{
    public CreateCryptoWalletPage(bool isDebit)
    {
        InitializeComponent();     
        this.BindingContext = new CreateEditCryptoWalletPageModel(App.ServiceProvider.GetService<BaseViewModel>()!, null);
        // LoadData is not awaited, so the page can show before loading finishes.
        LoadData();
    }

    #region Override Methods
    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Each time the page appears, the Shell title is set from this page's Title and the tab
        // bar is hidden.
        AppShell.SetNavBarTitle(this.Title);
        Shell.SetTabBarIsVisible(this, false);
    }
    #endregion

    #region Private Methods

    private async Task<bool> LoadData()
    {
        bool bRet = false;               
        CreateEditCryptoWalletPageModel vm = (CreateEditCryptoWalletPageModel)BindingContext;
        try
        {
            vm.ShowBusyIndicator = true;
            try
            {
                await vm.LoadRESTDataAsync();
                bRet = true;
            }
            catch (Exception ex)
            {
                Utils.HandleError(ex);
            }
            // The inner catch handles load failures, so the busy indicator is cleared either way
            // and bRet stays false on failure.
            vm.ShowBusyIndicator = false;
        }
        catch (Exception ex)
        {
            Utils.HandleError(ex);
        }
        return bRet;
    }
    #endregion

    private async void BtnConfirm_Clicked(object sender, EventArgs e)
    {
        CreateEditCryptoWalletPageModel vm = (CreateEditCryptoWalletPageModel)BindingContext;
        try
        {
            // A null validation result means the address passed; otherwise the handler returns
            // without creating.
            if (vm.ValidateProperty("Address") is null)
            {
                CryptoWalletModel? newCryptoWallet = await vm.CreateCryptoWalletAsync();
                // A null wallet means creation failed, so the page stays open after the alert.
                if (newCryptoWallet is null)
                {
                    await Application.Current!.MainPage!.DisplayAlert("", LocalizationResourceManager.Instance["General_00104"].ToString(), "Ok");
                    return;
                }
                vm.NewCryptoWallet = newCryptoWallet;
                await Shell.Current.Navigation.PopAsync();
            }
        }
        catch (Exception ex)
        {
            Utils.HandleError(ex);
        }
        return;
    }

    private async void BtnCancel_Clicked(object sender, EventArgs e)
    {
        await Shell.Current.Navigation.PopAsync();
    }
}
