/*
 * Sends a password reset request through the page's bound LoginViewModel, setting a busy flag
 * around the awaited call and showing a localized error for any result other than OK.
 */
using QuabeTo.Apps.Investor.Helpers;
using static QuabeTo.Common.Utils.Enums;
using QuabeTo.Apps.Investor.ViewModels;

namespace QuabeTo.Apps.Investor.Views;


public partial class LoginPage : ContentPage
{
	#region "Code Behind Methods"

	async public Task<ResetPasswordRequestResultCode> HandlePasswordReset()
	{
		LoginViewModel loginViewModel = (LoginViewModel)this.BindingContext;

		loginViewModel.PasswordResetError = "";

		if (loginViewModel.ValidatePasswordResetUserName())
        {
            loginViewModel.WorkingOnPasswordReset = true;
			ResetPasswordRequestResultCode resultCode = await loginViewModel.HandleForgotPasswordAsync();
            loginViewModel.WorkingOnPasswordReset = false;

			if (resultCode != ResetPasswordRequestResultCode.OK)
            {
                // The resource key is built from the enum name, so FAILED looks up
                // "RESET_PASSWORD_RESULT_FAILED".
                loginViewModel.PasswordResetError = LocalizationResourceManager.Instance["RESET_PASSWORD_RESULT_" + resultCode.ToString()].ToString();	
            }

			return resultCode;
        }

		// When validation fails, the view model's reset handler is never called.
		return ResetPasswordRequestResultCode.FAILED;
    }
	#endregion
}
