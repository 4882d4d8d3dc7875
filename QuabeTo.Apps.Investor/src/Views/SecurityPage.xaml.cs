/*
 * Lets the user change their password or open the password-reset flow. The constructor builds a
 * SecurityPageViewModel from two view models taken from the app's service provider, then starts
 * loading data for both. The confirm handler checks the current, new and confirmation passwords,
 * sends the update, then sends the user to the login route. Every async path sets
 * ShowBusyIndicator on the shared view model and passes exceptions to Utils.HandleError.
 */
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.ViewModels;
using System.ComponentModel.DataAnnotations;

namespace QuabeTo.Apps.Investor.Views;

public partial class SecurityPage : ContentPage
{
    public SecurityPage()
    {
        InitializeComponent();

        BindingContext = new SecurityPageViewModel(App.ServiceProvider.GetService<BaseViewModel>(),
                                                    App.ServiceProvider.GetService<BaseRegistrationViewModel>());
        // The returned Task is not awaited, so the constructor finishes before loading does; any
        // load failure is handled inside LoadData.
        LoadData();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        AppShell.SetNavBarTitle(Title);
        Shell.SetTabBarIsVisible(this, false);
    }

    private async Task<bool> LoadData()
    {
        bool bRet = false;
        var vm = (SecurityPageViewModel)BindingContext;

        try 
        { 
            vm.ShowBusyIndicator = true;

            // The registration data is loaded before the page's own data, and each load waits for
            // the previous one to finish.
            await vm.BaseRegistrationViewModel.LoadRESTDataAsync();
            await vm.LoadRESTDataAsync();

            bRet = true;
        }
        catch (Exception ex) 
        { 
            Utils.HandleError(ex); 
        }
        finally 
        { 
            // Clears the indicator whether the loads succeed or throw.
            vm.ShowBusyIndicator = false; 
        }

        return bRet;
    }

    private void btn_ForgotPassword_Clicked(object sender, EventArgs e)
    {
        this.forgotPasswordDialog.Show();
    }

    private async void btn_ConfirmResetPassword_Clicked(object sender, EventArgs e)
    {
        try
        {
            await Browser.OpenAsync("https://clientportal.example/Identity/Account/ForgotPassword", BrowserLaunchMode.SystemPreferred);

            // Runs only if the browser opened; if OpenAsync throws, the dialog stays open.
            this.forgotPasswordDialog.Dismiss();
        }
        catch (Exception exp)
        {
            Utils.HandleError(exp);
        }
    }

    private async void BtnConfirm_Clicked(object sender, EventArgs e)
    {
        var vm = (SecurityPageViewModel)BindingContext;

        try
        {
            var errorMessages = vm.BaseRegistrationViewModel.ValidateProperty("CurrentPassword");
            var errorMessagesP = vm.BaseRegistrationViewModel.ValidateProperty("Password");
            var errorMessagesaCP = vm.BaseRegistrationViewModel.ValidateProperty("ConfirmPassword");

            // If no issues, go to next
            if (errorMessages == null && errorMessagesP == null && errorMessagesaCP == null)
            {
                vm.ShowBusyIndicator = true;

                bool bReturn = await vm.BaseRegistrationViewModel.UpdateUserPasswordAsync();
                vm.ShowBusyIndicator = false;

                // If the update returns false, nothing more is shown here and the user stays on
                // the page.
                if (bReturn)
                {
                    await App.Current.MainPage.DisplayAlert("", LocalizationResourceManager.Instance["General_00108"].ToString(), "Ok");
                    // The "//" prefix makes this an absolute Shell route to the login page.
                    await App.Navigate("//LoginPage");
                }
            }
            else
            {
                await App.Current.MainPage.DisplayAlert("", LocalizationResourceManager.Instance["General_00103"].ToString(), "Ok");
            }
        }
        catch (Exception exp)
        {
            Utils.HandleError(exp);
        }
        finally
        {
            // Covers the case where the update throws before the indicator is turned off above.
            vm.ShowBusyIndicator = false;
        }
    }

    private async void BtnCancel_Clicked(object sender, EventArgs e)
    {
        await Shell.Current.Navigation.PopAsync();
    }
}
