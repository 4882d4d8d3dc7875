/*
 * Drives the final registration page. The constructor builds the coupon popup's templates and sets
 * a view model built from the app's service provider. Each time the page appears, data loads
 * through that view model behind a busy flag. The coupon buttons open, cancel and confirm the
 * popup, which reopens when the claim fails.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls.PlatformConfiguration;
using QuabeTo.Apps.Investor.ViewModels;

namespace QuabeTo.Apps.Investor.Views;

public partial class Register_FinalizePage : ContentPage
{
    public Register_FinalizePage()
    {
        InitializeComponent();
        popUpEnterCoupon.HeaderTemplate = CreatePopupHeaderTemplate();
        popUpEnterCoupon.ContentTemplate = CreateCouponEntryTemplate();

        // GetService returns null when no BaseViewModel is registered, and that null goes straight
        // to the view model.
        BindingContext = new Register_FinalizePageViewModel(App.ServiceProvider.GetService<BaseViewModel>());
        NavigationPage.SetHasNavigationBar(this, false);
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        // This runs on every appearance, so data reloads whenever the user returns to the page.
        await LoadData();
    }

    async Task<bool> LoadData()
    {
        bool bRet = false;

        Register_FinalizePageViewModel vm = (Register_FinalizePageViewModel)this.BindingContext;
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
                Helpers.Utils.HandleError(ex);
            }

            // The inner catch absorbs load errors, so the busy flag is still cleared after a
            // failed load.
            vm.ShowBusyIndicator = false;
        }
        catch (Exception ex)
        {
            Helpers.Utils.HandleError(ex);
        }

        return bRet;
    }


    private void btnClaimCoupon_Clicked(object sender, EventArgs e)
    {
        var vm = (Register_FinalizePageViewModel)this.BindingContext;
        // This clears the last result and code, so the popup opens empty.
        vm.OperationResultMessage = "";
        vm.CouponCodeEntered = "";

        popUpEnterCoupon.IsOpen = true;
    }

    private void btnCancelCouponEntry_Clicked(object sender, EventArgs e)
    {
        popUpEnterCoupon.IsOpen = false;
    }

    private async void btnConfirmCouponEntry_Clicked(object sender, EventArgs e)
    {
        Register_FinalizePageViewModel vm = (Register_FinalizePageViewModel)this.BindingContext;

        popUpEnterCoupon.IsOpen = false;

        // A false claim result reopens the popup with the entered code still set, so the user can
        // retry.
        if (!await vm.ClaimTokenCouponAsync())
            popUpEnterCoupon.IsOpen = true;
    }
}
