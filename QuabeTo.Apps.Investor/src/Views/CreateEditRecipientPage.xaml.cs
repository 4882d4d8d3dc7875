/*
 * Page for creating a recipient through a CreateRecipientPageModel that wraps the shared
 * registration view model. The constructor binds that model and starts loading its data. Confirm
 * validates the country, the first and last names, and the user-name field that matches the
 * current sign-up method, then creates the recipient, stores it on the model and pops the page.
 * The user-name control's type switch sets the sign-up method that confirm uses to choose which
 * field to check.
 */
namespace QuabeTo.Apps.Investor.Views;

using QuabeTo.Apps.Investor.ViewModels;
using QuabeTo.Apps.Investor.Helpers;
using Syncfusion.Maui.Popup;
using CommunityToolkit.Maui.Views;
using QuabeTo.Apps.Investor.Views.Controls;
using QuabeTo.Common.Entities.Models;
using QuabeTo.Common.Utils;
using static QuabeTo.Common.Utils.Enums;
using Utils = QuabeTo.Apps.Investor.Helpers.Utils;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class CreateEditRecipientPage : ContentPage
{
	public CreateEditRecipientPage()
	{
		InitializeComponent();

        // The binding context must be set before LoadData, because LoadData and every handler cast
        // it to CreateRecipientPageModel.
        this.BindingContext = new CreateRecipientPageModel(App.ServiceProvider.GetService<BaseRegistrationViewModel>(), null);

		// LoadData is not awaited, so the constructor returns while the REST load runs; errors are
		// handled inside LoadData.
		LoadData();
	}

	protected override void OnAppearing()
	{
		base.OnAppearing();

		AppShell.SetNavBarTitle(Title);
        Shell.SetTabBarIsVisible(this, false);
	}

	/// <summary>
	/// Returns the result of LoadRESTDataAsync, or false if it throws.
	/// </summary>
	public async Task<bool> LoadData(bool bIsDebit = false)
	{
		bool bRet = false;

		CreateRecipientPageModel vm = (CreateRecipientPageModel)BindingContext;

		try
		{
			vm.ShowBusyIndicator = true;

			bRet = await vm.LoadRESTDataAsync();
			// The control opens on e-mail; it shows the phone number that the view model presets.
			userNameEntryControl.FindByName<Syncfusion.Maui.Buttons.SfRadioButton>("rbPhoneNumber").IsChecked = true;
			
			vm.ShowBusyIndicator = false;
		}
		catch (Exception ex)
		{
			Utils.HandleError(ex);
		}

		return bRet;
	}
	
	async void BtnConfirm_Clicked(System.Object sender, System.EventArgs e)
	{
		CreateRecipientPageModel vm = (CreateRecipientPageModel)BindingContext;

		try
		{
			vm.ShowBusyIndicator = true;
			
			// Stays null when the sign-up method is neither Email nor SMS, so no user-name check
			// runs in that case.
			var userNameHasErrors = null as System.Collections.IEnumerable;
			if (vm.BaseRegistrationViewModel.PreferedSignUpMethod == NotificationPreferenceType.Email)
				userNameHasErrors = vm.BaseRegistrationViewModel.ValidateProperty(nameof(BaseRegistrationViewModel.Email));
			else if (vm.BaseRegistrationViewModel.PreferedSignUpMethod == NotificationPreferenceType.SMS)
				userNameHasErrors = vm.BaseRegistrationViewModel.ValidateProperty(nameof(BaseRegistrationViewModel.PhoneNumber));
				
			System.Collections.IEnumerable countryHasErrors = vm.BaseRegistrationViewModel.ValidateProperty(nameof(BaseRegistrationViewModel.Country));

			System.Collections.IEnumerable firstNameHasErrors = vm.BaseRegistrationViewModel.ValidateProperty(nameof(BaseRegistrationViewModel.FirstName));

			System.Collections.IEnumerable lastNameHasErrors = vm.BaseRegistrationViewModel.ValidateProperty(nameof(BaseRegistrationViewModel.LastName));

			// Any non-null result from ValidateProperty counts as an error, even an empty
			// collection.
			if (countryHasErrors!=null || userNameHasErrors!=null || firstNameHasErrors!=null || lastNameHasErrors!=null)
            {
                await Application.Current.MainPage.DisplayAlert("",LocalizationResourceManager.Instance["General_00103"].ToString(), "Ok");
            }
            else
            {
                var recipientModel = await vm.CreateRecipientAsync();
                // After this alert the page stays open so the form input is kept.
                if (recipientModel==null){
		            await Application.Current.MainPage.DisplayAlert("", LocalizationResourceManager.Instance["General_00104"].ToString(), "Ok");
                }							
                else
                {
                    // Stores the created recipient on the view model before the page is popped.
                    vm.NewRecipient = recipientModel;	

                    await Shell.Current.Navigation.PopAsync();
                }
            }

		}
		catch (Exception ex)
		{
			QuabeTo.Apps.Investor.Helpers.Utils.HandleError(ex);
		}

		// Runs on every path, including after a validation alert, a failed creation, a handled
		// exception, or the pop.
		vm.ShowBusyIndicator = false;
	}

	async void BtnCancel_Clicked(System.Object sender, System.EventArgs e)
	{
		await Shell.Current.Navigation.PopAsync();
	}

	void UserNameEntryControl_OnUserNameTypeChanged(System.Object sender, QuabeTo.Apps.Investor.Views.Controls.UserNameTypeEventArgs e)
	{
		CreateRecipientPageModel vm = (CreateRecipientPageModel)BindingContext;
		
		// Confirm reads this value to decide whether Email or PhoneNumber is validated.
		vm.BaseRegistrationViewModel.PreferedSignUpMethod = e.NotificationPreferenceType;
	}
}
