/*
 * Code-behind for a registration step that checks the phone number and country in a shared
 * registration model, saves the country code to settings, and moves on to the personal-info page.
 */
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.ViewModels;

namespace QuabeTo.Apps.Investor.Views;

public partial class Register_PhoneNumberPage
{
    public Register_PhoneNumberPage(BaseRegistrationViewModel baseRegistrationViewModel)
    {
        InitializeComponent();
        try
        {
            BindingContext = new Register_PhoneNumberPageViewModel(baseRegistrationViewModel);
        }
        catch (Exception e)
        {
            // A failure while building the page's view model goes to Utils.HandleError instead of
            // escaping the constructor.
            Utils.HandleError(e);
        }
    }

    private async void BtnNext_OnClicked(object? sender, EventArgs e)
    {
        var vm = (Register_PhoneNumberPageViewModel)BindingContext;
        var phoneNumberErrors = vm.BaseRegistrationViewModel.ValidateProperty(nameof(vm.BaseRegistrationViewModel.PhoneNumber));
        var countryErrors = vm.BaseRegistrationViewModel.ValidateProperty(nameof(vm.BaseRegistrationViewModel.Country));
        // A non-null result from ValidateProperty means that field has errors; either failing
        // shows one alert and keeps the user here.
        if ((phoneNumberErrors != null) || (countryErrors != null))
        {
            await Application.Current?.MainPage!.DisplayAlert("", LocalizationResourceManager.Instance["General_00103"].ToString(), "Ok");
            return;
        }

        vm.ShowBusyIndicator = true;

        // The null-forgiving operators rely on the Country validation above having passed.
        Settings.CountryCode = vm.BaseRegistrationViewModel.Country!.Code!;
        vm.BaseRegistrationViewModel.SetRegistrationAddressRequired();

        // The same registration model is passed on, so the next page keeps what was entered here.
        await Application.Current?.MainPage!.Navigation.PushAsync(new Register_PersonalInfoPage(vm.BaseRegistrationViewModel))!;

        vm.ShowBusyIndicator = false;
    }
}
