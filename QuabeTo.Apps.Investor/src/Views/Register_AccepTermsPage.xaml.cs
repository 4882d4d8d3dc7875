/*
 * Code-behind for a registration step where the user must tick an acceptance checkbox before
 * creating a profile. Each time the page appears, it asks its view model to load REST data behind
 * a busy indicator. The create button completes registration through the shared registration view
 * model, clears that model's user data, and then pushes the finalize page.
 */
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.ViewModels;
using Syncfusion.Maui.Buttons;

namespace QuabeTo.Apps.Investor.Views;

public partial class Register_AccepTermsPage : ContentPage
{
    public Register_AccepTermsPage(BaseRegistrationViewModel baseRegistrationViewModel)
    {
        InitializeComponent();
        BindingContext = new Register_AcceptTermsPageViewModel(baseRegistrationViewModel);
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // LoadData is not awaited, so OnAppearing returns before the data arrives; its errors are
        // handled inside LoadData.
        LoadData();
    }

    private async Task<bool> LoadData()
    {
        bool bRet = false;
        var vm = (Register_AcceptTermsPageViewModel)BindingContext;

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
            // This runs after the inner catch, so the indicator is cleared whether loading
            // succeeded or failed.
            vm.ShowBusyIndicator = false;
        }
        catch (Exception ex)
        {
            Utils.HandleError(ex);
        }

        return bRet;
    }
    private async void BtnCreateProfile_OnClicked(object sender, EventArgs e)
    {
        var vm = (Register_AcceptTermsPageViewModel)BindingContext;
        bool bRes = true;

        vm.ShowBusyIndicator = true;
        try
        {
            bRes = await vm.BaseRegistrationViewModel.CompleteRegistrationAsync();
            vm.BaseRegistrationViewModel.ClearUserData();
        }
        catch { }

        vm.ShowBusyIndicator = false;
        // A false result from CompleteRegistrationAsync keeps the user on this page.
        if (bRes)
        {
            vm.ShowBusyIndicator = true;

            await Application.Current.MainPage.Navigation.PushAsync(new Register_FinalizePage());

            vm.ShowBusyIndicator = false;
        }
    }
    private void checkAccept_StateChanged(object sender, StateChangedEventArgs e)
    {
        // The button's enabled state follows the checkbox, so a profile can be created only while
        // the terms are accepted.
        btnCreateProfile.IsEnabled = checkAccept.IsChecked.Value;
    }

}
