/*
 * Runs the registration step where the user enters a verification code, on top of a registration
 * view model shared across steps. The page focuses the code entry when it appears and again after
 * each alert. Resend asks the shared view model to send a code again, with a busy indicator around
 * the call. Next validates the code and either shows a message or opens the PIN selection page
 * with the same shared view model.
 */
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.ViewModels;

namespace QuabeTo.Apps.Investor.Views;

public partial class Register_ConfirmRegistrationCodeCodePage : ContentPage
{
	public Register_ConfirmRegistrationCodeCodePage(BaseRegistrationViewModel baseRegistrationViewModel)
	{
		InitializeComponent();
		// Wrapping the shared view model keeps the code entered here on the object that later
		// pages receive.
		BindingContext = new Register_ConfirmRegistrationCodePageViewModel(baseRegistrationViewModel);
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        verificationCodeEdit.Focus();
    }


    private async void btnResendCode_Clicked(object sender, EventArgs e)
    {
        Register_ConfirmRegistrationCodePageViewModel _viewModel = (Register_ConfirmRegistrationCodePageViewModel)BindingContext;
        _viewModel.ShowBusyIndicator = true;

        // Any exception from sending is discarded, so the indicator is cleared and the alert shown
        // either way.
        try
        {
            await _viewModel.BaseRegistrationViewModel.SendVerificationCodeAsync();
        }
        catch
        {

        }

        _viewModel.ShowBusyIndicator = false;

        await Application.Current.MainPage.DisplayAlert("", LocalizationResourceManager.Instance["General_00106"].ToString(), "Ok");

        verificationCodeEdit.Focus();
    }

    private async void BtnNext_OnClicked(object sender, EventArgs e)
    {
        Register_ConfirmRegistrationCodePageViewModel _viewModel = (Register_ConfirmRegistrationCodePageViewModel)BindingContext;

        // A non-null result from ValidateProperty means the code failed validation.
        if (_viewModel.BaseRegistrationViewModel.ValidateProperty("VerificationCode") != null)
        {
            var errors = _viewModel.BaseRegistrationViewModel.GetErrors("VerificationCode");
            string errorMessage = LocalizationResourceManager.Instance["General_00103"].ToString();

            // Without an errors collection the general message is kept; otherwise the first error
            // is shown.
            if (errors != null)
                errorMessage = errors.Cast<string>().FirstOrDefault().ToString();

            await Application.Current.MainPage.DisplayAlert("", errorMessage, "Ok");

            verificationCodeEdit.Focus();
            return;
        }

        _viewModel.ShowBusyIndicator = true;
        // The busy indicator stays on until the push finishes.
        await Application.Current.MainPage.Navigation.PushAsync(new Register_SelectPINPage(_viewModel.BaseRegistrationViewModel));

        _viewModel.ShowBusyIndicator = false;
    }
}
