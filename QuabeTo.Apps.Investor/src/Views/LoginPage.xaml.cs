/*
 * Code-behind for the login screen, driving one LoginViewModel that is built in the constructor
 * and shared by every handler. On appearing it checks system availability and app version, then
 * tries an automatic login with a stored access token. Buttons handle manual login, registration,
 * remember-me, the forgot-password and reset-password dialogs, and the security-code popup. Each
 * async call is wrapped in busy-indicator or working flags. When the security-code popup closes, a
 * verified code registers the device and then re-runs the login handler; an unverified one clears
 * the stored user data.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using System.Threading.Tasks;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.ViewModels;
using static QuabeTo.Common.Utils.Enums;

namespace QuabeTo.Apps.Investor.Views;

public partial class LoginPage : ContentPage
{
	/// <summary>
	/// Each new page clears the registration view model's user data. The page then hands that same
	/// container instance to the login view model, so the password fields filled in the reset
	/// dialog live on it.
	/// </summary>
	public LoginPage()
	{
		InitializeComponent();
        // Change binding context
        BindingContext = new LoginViewModel(App.ServiceProvider.GetService<BaseViewModel>());
        BaseRegistrationViewModel baseRegistrationViewModel=App.ServiceProvider.GetService<BaseRegistrationViewModel>();

		baseRegistrationViewModel.ClearUserData();

         ((LoginViewModel)BindingContext).BaseRegistrationViewModel = baseRegistrationViewModel;

		NavigationPage.SetHasNavigationBar(this, false);
	}

	/// <summary>
	/// The busy indicator covers only the availability and version check, not the auto-login that
	/// follows.
	/// </summary>
	protected override async void OnAppearing()
	{
		base.OnAppearing();
        var vm = ((LoginViewModel)BindingContext);
		vm.ShowBusyIndicator = true;
		await vm.VerifyCheckSystemAvailabilityAndAppVersionAsync();
        vm.ShowBusyIndicator = false;

        // Auto-login runs only when an access token is stored and neither the security-code popup
        // nor the update popup is open.
        if (!vm.ValidateSecurityCodePopupOpen && !vm.NeedsToUpdatePopupOpen && !string.IsNullOrEmpty(App.AccessToken))
		{
			if (!await vm.AutoLoginUserAsync())
			{
				// The popup flags are read again after the auto-login attempt rather than reused
				// from before it. Alerts are chosen in priority order: system unavailable, then
				// account locked, then a general failure unless the security-code popup is open.
				if (!vm.NeedsToUpdatePopupOpen)
				{
					if (vm.IsSystemUnavailable)
					{
						await Application.Current.MainPage.DisplayAlert(LocalizationResourceManager.Instance["General_00142"].ToString(), LocalizationResourceManager.Instance["General_00142"].ToString(), "Ok");
					}
					else if (vm.IsAcccountLocked)
					{
						await Application.Current.MainPage.DisplayAlert("", LocalizationResourceManager.Instance["General_00141"].ToString(), "Ok");
                    }
                    else if (!vm.ValidateSecurityCodePopupOpen)
					{
						await Application.Current.MainPage.DisplayAlert("", LocalizationResourceManager.Instance["General_00107"].ToString(), "Ok");
					}
				}
			}
			else 
			{
				await App.Navigate("//HomePage");
            }
		}
	}

	/// <summary>
	/// Also called with null arguments from popUpValidateSecurityCode_Closed. The busy indicator is
	/// not set here but is turned off after LoginAsync. Alert selection matches OnAppearing.
	/// </summary>
	private async void LogInButton_OnClicked(object sender, EventArgs e)
	{
        var vm = ((LoginViewModel)BindingContext);
        var result = await vm.LoginAsync();
        vm.ShowBusyIndicator = false;

        if (!result)
        {
            if (!vm.NeedsToUpdatePopupOpen)
            {
                if (vm.IsSystemUnavailable)
                {
                    await Application.Current.MainPage.DisplayAlert(LocalizationResourceManager.Instance["General_00142"].ToString(), LocalizationResourceManager.Instance["General_00142"].ToString(), "Ok");
                }
                else if (vm.IsAcccountLocked)
                {
                    await Application.Current.MainPage.DisplayAlert("", LocalizationResourceManager.Instance["General_00141"].ToString(), "Ok");
                }
                else if (!vm.ValidateSecurityCodePopupOpen)
                {
                    await Application.Current.MainPage.DisplayAlert("", LocalizationResourceManager.Instance["General_00107"].ToString(), "Ok");

                }
            }
        }
        else
        {
            await App.Navigate("//HomePage");
        }
    }

    /// <summary>
    /// Stored user settings are cleared before registration starts. The registration page is pushed
    /// onto the navigation stack only when the system is available.
    /// </summary>
    private async void btnRegister_Clicked(object sender, EventArgs e)
    {
		var vm = ((LoginViewModel)BindingContext);
		try
		{
            App.ClearUserSettingsData();
            vm.ShowBusyIndicator = true;
			await vm.VerifySytemAvailable();
			vm.ShowBusyIndicator = false;
            if (vm.IsSystemUnavailable)
            {
                await Application.Current.MainPage.DisplayAlert(LocalizationResourceManager.Instance["General_00142"].ToString(), LocalizationResourceManager.Instance["General_00143"].ToString(), "Ok");
            }
            else
            {
                await Application.Current.MainPage.Navigation.PushAsync(new Register_SelectLanguagePage());
            }
        }
        catch  { }
		// Repeated after the try block so the indicator is also switched off when an exception is
		// caught.
		vm.ShowBusyIndicator = false;

    }

    /// <summary>
    /// IsOn is nullable. A null state stores RememberMe as false through GetValueOrDefault, but it
    /// does not clear the settings, because only an explicit false passes the check below.
    /// </summary>
    private void SfSwitchRememberMe_StateChanged(object sender, Syncfusion.Maui.Buttons.SwitchStateChangedEventArgs e)
    {
        Helpers.Settings.RememberMe = switchRememberMe.IsOn.GetValueOrDefault();
		//if we are not remembering the login then clear everything
        if (switchRememberMe.IsOn == false)
		{
			App.ClearUserSettingsData();
		}
    }

    private async void btn_DownloadLink_Clicked(object sender, EventArgs e)
    {
        await Browser.OpenAsync(((LoginViewModel)BindingContext).DownloadLink,BrowserLaunchMode.SystemPreferred);
    }

    private async void btn_DownloadLink2_Clicked(object sender, EventArgs e)
    {
        // The URL opened is the clicked button's own text.
        await Browser.OpenAsync(((Button)sender).Text, BrowserLaunchMode.SystemPreferred);
    }

    private void BtnExitApp_Clicked(object sender, EventArgs e)
    {
        Application.Current.Quit();
    }

    private void btn_ForgotPassword_Clicked(object sender, EventArgs e)
    {
        forgotPasswordDialog.Show();
    }

    /// <summary>
    /// On an OK result the forgot dialog closes. The security code and both password fields are
    /// blanked so the reset dialog opens empty.
    /// </summary>
    private async void btn_ConfirmResetPassword_Clicked(object sender, EventArgs e)
    {
        ResetPasswordRequestResultCode result = await RequestSecurityCodeToBeSent();

        if (result == ResetPasswordRequestResultCode.OK)
        {
            forgotPasswordDialog.Dismiss();
            var vm = (LoginViewModel)BindingContext;
            vm.PasswordResetSecurityCode = "";
            vm.BaseRegistrationViewModel.Password = "";
            vm.BaseRegistrationViewModel.ConfirmPassword = "";
            resetPasswordDialog.Show();
        }
    }

    private async void btn_RequestNewSecurityCode_Clicked(object sender, EventArgs e)
    {
        await RequestSecurityCodeToBeSent();
    }

    /// <summary>
    /// Shared by the confirm and request-new-code buttons. For any non-OK result, the message key
    /// is built from the enum name; for example, NotSet looks up "RESET_PASSWORD_RESULT_NotSet".
    /// The result is returned so callers can decide whether to move on.
    /// </summary>
    private async Task<ResetPasswordRequestResultCode> RequestSecurityCodeToBeSent()
    {
        var vm = (LoginViewModel)BindingContext;
        vm.ShowBusyIndicator = true;
        ResetPasswordRequestResultCode result = await vm.HandleForgotPasswordAsync();
        vm.ShowBusyIndicator = false;

        if (result != ResetPasswordRequestResultCode.OK)
        {
            string resultMessage = LocalizationResourceManager.Instance["RESET_PASSWORD_RESULT_" + result.ToString()].ToString();
            await Application.Current.MainPage.DisplayAlert("", resultMessage, "Ok");
        }

        return result;
    }

    private async void btn_ConfirmUpdatePassword_Clicked(object sender, EventArgs e)
    {
        ResetPasswordRequestResultCode result = ResetPasswordRequestResultCode.NotSet;
        var vm = (LoginViewModel)BindingContext;
        vm.PasswordResetError = "";
        // Both property validations run before the short-circuiting condition below, so their
        // results exist even when the user name check fails. A null result means the property is
        // valid.
        var passwordValidation = vm.BaseRegistrationViewModel.ValidateProperty(nameof(vm.BaseRegistrationViewModel.Password));
        var confirmPasswordValidation = vm.BaseRegistrationViewModel.ValidateProperty(nameof(vm.BaseRegistrationViewModel.ConfirmPassword));

        // If any check fails, ResetPasswordAsync is not called and PasswordResetError stays empty.
        if (vm.ValidatePasswordResetUserName() && vm.ValidatePasswordResetSecurityCode() && passwordValidation == null && confirmPasswordValidation == null)
        {
            vm.WorkingOnPasswordReset = true;
            result = await vm.ResetPasswordAsync();
            vm.WorkingOnPasswordReset = false;

            if (result == ResetPasswordRequestResultCode.OK)
            {
                resetPasswordDialog.Dismiss();
                await Application.Current.MainPage.DisplayAlert("", LocalizationResourceManager.Instance["LoginPage_00219"].ToString(), "Ok");
            }
            else
            {
                // Reset failures appear inside the dialog through PasswordResetError rather than
                // as an alert, and the dialog stays open.
                vm.PasswordResetError = LocalizationResourceManager.Instance["RESET_PASSWORD_RESULT_" + result.ToString()].ToString();
            }
        }
    }

    private void btnSubmitSecurityCodeVerification_Clicked(object sender, EventArgs e)
    {
        var vm = (LoginViewModel)BindingContext;
        // Spaces are removed before comparing, so an entry of "12 34" matches a generated "1234".
        vm.VerificationCodeVerified = vm.VerificationCodeGenerated== vm.VerificationCodeEntered.Replace(" ", "");
        // Closing the popup this way raises popUpValidateSecurityCode_Closed, which acts on
        // VerificationCodeVerified.
        vm.ValidateSecurityCodePopupOpen=false;
    }

    private void btnCancelSecurityCodeVerification_Clicked(object sender, EventArgs e)
    {
        var vm = (LoginViewModel)BindingContext;
        vm.VerificationCodeVerified = false;
        vm.ValidateSecurityCodePopupOpen = false;
    }

    /// <summary>
    /// The device is registered under App.DeviceID before logging in again, so the second login
    /// attempt runs after the pairing call has completed.
    /// </summary>
    private async void popUpValidateSecurityCode_Closed(object sender, EventArgs e)
    {
        //if the user fails the test, clear the user block then the login request will return an error and they will have to try again
        var vm = (LoginViewModel)BindingContext;
        vm.ShowBusyIndicator = false;
        if (!vm.VerificationCodeVerified)
		{
            ForceLogin();
        }
        else
		{
            //register the device that is now paired with the account
            vm.ShowBusyIndicator = true;
            await vm.RegisterUserLoginDeviceAsync(App.DeviceID);
			vm.ShowBusyIndicator = false;
            //now login
            LogInButton_OnClicked(null, null);

        }
    }

    /// <summary>
    /// Async void and not awaited by its caller. The settings are cleared only after the alert is
    /// dismissed.
    /// </summary>
    private async void ForceLogin()
    {
        await Application.Current.MainPage.DisplayAlert("", LocalizationResourceManager.Instance["HomePage_01404"].ToString(), "Ok");
        App.ClearUserSettingsData();
    }

}
