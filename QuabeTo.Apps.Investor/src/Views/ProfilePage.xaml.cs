/*
 * Profile editing page: it builds its view model from the app's service provider and starts
 * loading profile data over REST as soon as it is constructed. Confirm validates the registration
 * fields and, if all pass, saves the profile, stores the chosen country code in settings, shows a
 * confirmation and pops back; cancel just pops. Changing country in the address control reloads
 * the state list. The busy indicator is raised around the load and the save and cleared in finally
 * blocks.
 */
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.ViewModels;
using QuabeTo.Apps.Investor.Views.Controls;
using System.Diagnostics.CodeAnalysis;
using Application = Microsoft.Maui.Controls.Application;

namespace QuabeTo.Apps.Investor.Views;

public partial class ProfilePage : ContentPage
{
	public ProfilePage(BaseRegistrationViewModel baseRegistrationViewModel)
	{
		InitializeComponent();

        // The click handlers cast BindingContext back to ProfilePageViewModel, so it must stay
        // that type.
        BindingContext = new ProfilePageViewModel(App.ServiceProvider.GetService<BaseViewModel>(), App.ServiceProvider.GetService<BaseRegistrationViewModel>());

        // Not awaited, so construction finishes while the REST load runs; its errors are handled
        // inside LoadData.
        LoadData();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        AppShell.SetNavBarTitle(Title);
        Shell.SetTabBarIsVisible(this, false);
    }

    /// <summary>
    /// Returns true only when the load completes without an exception; failures go to
    /// Utils.HandleError and yield false.
    /// </summary>
    private async Task<bool> LoadData()
    {
        bool bRet = false;

        ProfilePageViewModel vm = (ProfilePageViewModel)BindingContext;

        try
        {
            vm.ShowBusyIndicator = true;

            await vm.LoadRESTDataAsync();

            bRet = true;
        }
        catch (Exception ex)
        {
            Utils.HandleError(ex);
        }
        finally
        {
            vm.ShowBusyIndicator = false;
        }

        return bRet;
    }

    private async void BtnConfirm_Clicked(object sender, EventArgs e)
    {
        ProfilePageViewModel vm = (ProfilePageViewModel)BindingContext;

        try
        {
            vm.ShowBusyIndicator = true;

            // These start null so the address fields count as valid when no address is required.
            object cityerrordata = null;
            object streetaddresserrordata = null;
            object unitnumbererrordata = null;
            object stateerrordata = null;
            object zipcodeerrordata = null;

            // A non-null result from ValidateProperty is treated as a validation error.
            var phoneNumbererrorData = vm.BaseRegistrationViewModel.ValidateProperty("PhoneNumber");
            var countryerrorData = vm.BaseRegistrationViewModel.ValidateProperty("Country");
            var firstnameerrorData = vm.BaseRegistrationViewModel.ValidateProperty("FirstName");
            var lastnameerrorData = vm.BaseRegistrationViewModel.ValidateProperty("LastName");
            if (vm.BaseRegistrationViewModel.IsRegistrationAddressRequired)
            {
                cityerrordata = vm.BaseRegistrationViewModel.ValidateProperty("City");
                streetaddresserrordata = vm.BaseRegistrationViewModel.ValidateProperty("StreetAddress");
                unitnumbererrordata = vm.BaseRegistrationViewModel.ValidateProperty("UnitNumber");
                stateerrordata = vm.BaseRegistrationViewModel.ValidateProperty("State");
                zipcodeerrordata = vm.BaseRegistrationViewModel.ValidateProperty("ZipCode");
            }

            // Any single error blocks saving with one generic localized alert; the finally block
            // still clears the busy indicator after this return.
            if (countryerrorData != null || firstnameerrorData != null || lastnameerrorData != null ||
               cityerrordata != null || streetaddresserrordata != null || unitnumbererrordata != null ||
                stateerrordata != null || zipcodeerrordata != null || phoneNumbererrorData != null)
            {
                await Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert("", LocalizationResourceManager.Instance["General_00103"].ToString(), "Ok");
                return;
            }

            if (await vm.BaseRegistrationViewModel.UpdateUserProfileAsync())
            {
                // Saved only after the update reports success, so a failed or false update leaves
                // Settings unchanged.
                Settings.CountryCode = vm.BaseRegistrationViewModel.Country.Code;

                await Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert("", LocalizationResourceManager.Instance["General_00108"].ToString(), "Ok");
                await Shell.Current.Navigation.PopAsync();
            }
        }
        catch (Exception ex)
        {
            Utils.HandleError(ex);
        }
        finally
        {
            vm.ShowBusyIndicator = false;
        }
    }

    private async void BtnCancel_Clicked(object sender, EventArgs e)
    {
        await Shell.Current.Navigation.PopAsync();
    }

    private async void AddressEditControl_OnCountryChanged(object sender, EventArgs e)
    {
        ProfilePageViewModel vm = (ProfilePageViewModel)BindingContext;

        // States are reloaded only when a country is selected; clearing the selection keeps the
        // current list.
        if (((AddressEditControl)sender).SelectedCountry != null)
        {
            await vm.BaseRegistrationViewModel.LoadStatesForCountryAsync();
        }
    }
}
