/*
 * Hosts a form for entering an address. The constructor binds a CreateEditAddressPageModel built
 * around the registration view model from the app's service provider, then starts loading REST
 * data. On confirm, six address fields are validated on that shared registration model. Only when
 * all six pass is the address created, stored on NewAddress and the page popped. Changing the
 * country reloads the state list on the same registration model.
 */
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using QuabeTo.Common.Entities.Models;
using System.Threading.Tasks;

namespace QuabeTo.Apps.Investor.Views;

public partial class CreateEditAddressPage : ContentPage
{
    public CreateEditAddressPage()
    {
        InitializeComponent();

        // The second constructor argument is null, and the registration view model comes from
        // App.ServiceProvider, so entered values end up on that resolved instance.
        BindingContext = new CreateEditAddressPageModel(App.ServiceProvider.GetService<BaseRegistrationViewModel>(), null);
        // Not awaited, so the constructor returns before loading finishes; LoadData catches its
        // own exceptions.
        LoadData();
    }

    public async Task<bool> LoadData(bool bIsDebit = false)
    {
        bool bRet = false;

        var vm = (CreateEditAddressPageModel)BindingContext;

        try
        {
            vm.ShowBusyIndicator = true;

            bRet = await vm.LoadRESTDataAsync();

            vm.ShowBusyIndicator = false;
        }
        catch (Exception ex)
        {
            Utils.HandleError(ex);
        }

        // Returns false when LoadRESTDataAsync throws, because bRet then keeps its initial value.
        return bRet;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        AppShell.SetNavBarTitle(Title);

        // Hides the tab bar for this page only.
        Shell.SetTabBarIsVisible(this, false);
    }

    private async void BtnConfirm_Clicked(object sender, EventArgs e)
    {
        var vm = (CreateEditAddressPageModel)BindingContext;

        try
        {
            vm.ShowBusyIndicator = true;

            var countryErrors = vm.BaseRegistrationViewModel.ValidateProperty(nameof(BaseRegistrationViewModel.Country));
            var stateErrors = vm.BaseRegistrationViewModel.ValidateProperty(nameof(BaseRegistrationViewModel.State));
            var cityErrors = vm.BaseRegistrationViewModel.ValidateProperty(nameof(BaseRegistrationViewModel.City));
            var streetErrors = vm.BaseRegistrationViewModel.ValidateProperty(nameof(BaseRegistrationViewModel.StreetAddress));
            var unitErrors = vm.BaseRegistrationViewModel.ValidateProperty(nameof(BaseRegistrationViewModel.UnitNumber));
            var zipErrors = vm.BaseRegistrationViewModel.ValidateProperty(nameof(BaseRegistrationViewModel.ZipCode));

            // A null result from ValidateProperty counts as valid, so any non-null result for one
            // of the six fields blocks creation.
            if (countryErrors != null || stateErrors != null || cityErrors != null || streetErrors != null || unitErrors != null || zipErrors != null)
            {
                await Application.Current.MainPage.DisplayAlert("", LocalizationResourceManager.Instance["General_00103"].ToString(), "Ok");
            }
            else
            {
                AddressModel address = await vm.CreateAddressAsync();

                // A null address means creation failed, and the page stays open so the user can
                // try again.
                if (address == null)
                {
                    await Application.Current.MainPage.DisplayAlert("", LocalizationResourceManager.Instance["General_00104"].ToString(), "Ok");
                }
                else
                {
                    // Set before popping, so the model holds the new address once this page
                    // closes.
                    vm.NewAddress = address;

                    await Shell.Current.Navigation.PopAsync();
                }
            }
        }
        catch (Exception ex)
        {
            Utils.HandleError(ex);
        }

        // Placed after the try/catch so the indicator is cleared after success, failed validation
        // or a handled exception.
        vm.ShowBusyIndicator = false;
    }

    private async void BtnCancel_Clicked(object sender, EventArgs e)
    {
        await Shell.Current.Navigation.PopAsync();
    }

    private async void AddressEditControl_OnCountryChanged(object sender, EventArgs e)
    {
        var vm = (CreateEditAddressPageModel)BindingContext;

        // States load only when a country is selected; clearing the selection leaves the state
        // list as it is.
        if (((Controls.AddressEditControl)sender).SelectedCountry != null)
        {
            await vm.BaseRegistrationViewModel.LoadStatesForCountryAsync();
        }
    }
}
