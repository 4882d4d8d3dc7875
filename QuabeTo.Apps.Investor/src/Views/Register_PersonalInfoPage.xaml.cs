/*
 * Drives the personal-information step of registration. The constructor wraps the shared
 * registration view model in a page view model. The Next handler validates name, country and, when
 * required, address fields on that shared model, then opens the security step with the same
 * instance so entered data carries forward. Changing the country reloads the state list.
 */
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.ViewModels;
using QuabeTo.Apps.Investor.Views.Controls;

namespace QuabeTo.Apps.Investor.Views;

public partial class Register_PersonalInfoPage : ContentPage
{
    public Register_PersonalInfoPage(BaseRegistrationViewModel baseRegistrationViewModel)
    {
        InitializeComponent();

        try
        {
            // If building the page view model throws, the error goes to Utils.HandleError instead
            // of escaping the constructor.
            BindingContext = new Register_PersonalInfoPageViewModel(baseRegistrationViewModel);
        }
        catch (Exception ex)
        {
            Utils.HandleError(ex);
        }
    }

    private async void BtnNext_OnClicked(object sender, EventArgs e)
    {
        var vm = (Register_PersonalInfoPageViewModel)BindingContext;

        //validations
        object result_Country = null;
        object result_FirstName = null;
        object result_LastName = null;
        object result_City = null;
        object result_StreetAddress = null;
        object result_UnitNumber = null;
        object result_State = null;
        object result_ZipCode = null;

        // A non-null result from ValidateProperty is treated as a failed check. Every check runs
        // before the combined test, so all fields get validated rather than stopping at the first
        // failure.
        result_Country = vm.BaseRegistrationViewModel.ValidateProperty("Country");
        result_FirstName = vm.BaseRegistrationViewModel.ValidateProperty("FirstName");
        result_LastName = vm.BaseRegistrationViewModel.ValidateProperty("LastName");

        // When address is not required, the address results stay null and cannot block navigation.
        if (vm.BaseRegistrationViewModel.IsRegistrationAddressRequired)
        {
            result_City = vm.BaseRegistrationViewModel.ValidateProperty("City");
            result_StreetAddress = vm.BaseRegistrationViewModel.ValidateProperty("StreetAddress");
            result_UnitNumber = vm.BaseRegistrationViewModel.ValidateProperty("UnitNumber");
            result_State = vm.BaseRegistrationViewModel.ValidateProperty("State");
            result_ZipCode = vm.BaseRegistrationViewModel.ValidateProperty("ZipCode");
        }

        // For example, if only LastName fails, result_LastName is non-null, so the alert shows and
        // the push is skipped.
        if (result_Country is not null || result_FirstName is not null || result_LastName is not null || result_City is not null || result_StreetAddress is not null || result_UnitNumber is not null || 
            result_State is not null || result_ZipCode is not null)
        {
            await Application.Current.MainPage.DisplayAlert("", LocalizationResourceManager.Instance["General_00103"].ToString(), "Ok");
            return;
        }

        vm.ShowBusyIndicator = true;
        await Application.Current.MainPage.Navigation.PushAsync(new Register_SecurityInfoPage(vm.BaseRegistrationViewModel));
        // The busy flag is cleared only after PushAsync completes.
        vm.ShowBusyIndicator = false;
    }

    private async void AddressEditControl_OnCountryChanged(object sender, EventArgs e)
    {
        var vm = (Register_PersonalInfoPageViewModel)BindingContext;
        // A state reload happens only once a country is selected.
        if (((AddressEditControl)sender).SelectedCountry is not null)
        {
            await vm.BaseRegistrationViewModel.LoadStatesForCountryAsync();
        }
    }
}
