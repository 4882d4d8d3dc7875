/*
 * Runs the registration step for security details, using a shared BaseRegistrationViewModel
 * wrapped in a page view model as binding context. The user-name control's type-change event sets
 * the preferred sign-up method, which decides what Next validates. If validation passes, Next
 * requests a verification code and pushes the confirmation page with the same shared model.
 */
using System;
using Microsoft.Maui.Controls;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.ViewModels;
using static QuabeTo.Common.Utils.Enums;

namespace QuabeTo.Apps.Investor.Views;

public partial class Register_SecurityInfoPage : ContentPage
{
	public Register_SecurityInfoPage(BaseRegistrationViewModel baseRegistrationViewModel)
	{
		InitializeComponent();
		BindingContext = new Register_SecurityInfoPageViewModel(baseRegistrationViewModel);
	}

	protected override void OnAppearing()
	{
		base.OnAppearing();
	}

	private async void BtnNext_OnClicked(object sender, EventArgs e)
	{
		var vm = (Register_SecurityInfoPageViewModel)BindingContext;
		object validationResultCode = null;
		// Email is validated only when email is the preferred method; otherwise its result stays
		// null and cannot block Next.
		if (vm.BaseRegistrationViewModel.PreferedSignUpMethod == NotificationPreferenceType.Email)
		{
			validationResultCode =
				vm.BaseRegistrationViewModel.ValidateProperty(nameof(BaseRegistrationViewModel.Email));
		}

		var validationPasswordResult =
			vm.BaseRegistrationViewModel.ValidateProperty(nameof(BaseRegistrationViewModel.Password));
		var validationConfirmPasswordResult =
			vm.BaseRegistrationViewModel.ValidateProperty(nameof(BaseRegistrationViewModel.ConfirmPassword));
		// Any non-null validation result counts as a failure and shows one shared alert.
		if (validationResultCode != null || validationPasswordResult != null || validationConfirmPasswordResult != null)
		{
			await Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert("",
				LocalizationResourceManager.Instance["General_00103"].ToString(), "Ok");

			return;
		}

        // The indicator stays on until the push completes, and the page is pushed even if sending
        // the code throws.
        vm.ShowBusyIndicator = true;
        try
        {
            await vm.BaseRegistrationViewModel.SendVerificationCodeAsync();
        }
        catch 
        {

        }
        await Microsoft.Maui.Controls.Application.Current.MainPage.Navigation.PushAsync(
			new Register_ConfirmRegistrationCodeCodePage(vm.BaseRegistrationViewModel));

		vm.ShowBusyIndicator = false;
	}

	private void UserNameEntryControl_OnUserNameTypeChanged(object sender, Controls.UserNameTypeEventArgs e)
	{
		((Register_SecurityInfoPageViewModel)BindingContext).BaseRegistrationViewModel.PreferedSignUpMethod =
			e.NotificationPreferenceType;
	}
}
