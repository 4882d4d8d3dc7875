/*
 * Collects a PIN during registration from four entry boxes on a MAUI page. Each box's text-changed
 * handler joins the trimmed contents of all four into PINCode on the shared registration view
 * model and moves focus forward once its box is filled. The Next button checks that PINCode passes
 * validation before passing the same registration view model on to the terms page.
 */
using System.Collections.Generic;
using System.Linq;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.ViewModels;

namespace QuabeTo.Apps.Investor.Views;

public partial class Register_SelectPINPage : ContentPage
{
    public Register_SelectPINPage(BaseRegistrationViewModel baseRegistrationViewModel)
    {
        InitializeComponent();
        // The page's own view model wraps the registration view model passed in, so the PIN
        // entered here lands on the object later handed to the terms page.
        this.BindingContext = new Register_SelectPINPageViewModel(baseRegistrationViewModel);
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        Register_SelectPINPageViewModel vm = (Register_SelectPINPageViewModel)this.BindingContext;
        // Runs the PINCode validation as soon as the page appears, before any digit is typed.
        vm.BaseRegistrationViewModel.ValidateProperty("PINCode");
        editChar1.Focus();
    }

    private void editChar1_TextChanged(object sender, TextChangedEventArgs e)
    {
        Register_SelectPINPageViewModel vm = (Register_SelectPINPageViewModel)this.BindingContext;
        // Each handler rebuilds PINCode from all four boxes, so clearing any box also updates it;
        // boxes holding "1", "", "3", "4" give "134".
        vm.BaseRegistrationViewModel.PINCode = GetStringValue(editChar1.Text) + GetStringValue(editChar2.Text) + GetStringValue(editChar3.Text) + GetStringValue(editChar4.Text);

        // Focus only moves forward, and only when this box is non-empty; clearing a box leaves
        // focus where it is.
        if (GetStringValue(editChar1.Text) != "")
        {
            editChar2.Focus();
        }
    }

    private void editChar2_TextChanged(object sender, TextChangedEventArgs e)
    {
        Register_SelectPINPageViewModel vm = (Register_SelectPINPageViewModel)this.BindingContext;
        vm.BaseRegistrationViewModel.PINCode = GetStringValue(editChar1.Text) + GetStringValue(editChar2.Text) + GetStringValue(editChar3.Text) + GetStringValue(editChar4.Text);

        if (GetStringValue(editChar2.Text) != "")
        {
            editChar3.Focus();
        }
    }

    private void editChar3_TextChanged(object sender, TextChangedEventArgs e)
    {
        Register_SelectPINPageViewModel vm = (Register_SelectPINPageViewModel)this.BindingContext;
        vm.BaseRegistrationViewModel.PINCode = GetStringValue(editChar1.Text) + GetStringValue(editChar2.Text) + GetStringValue(editChar3.Text) + GetStringValue(editChar4.Text);

        if (GetStringValue(editChar3.Text) != "")
        {
            editChar4.Focus();
        }
    }

    private void editChar4_TextChanged(object sender, TextChangedEventArgs e)
    {
        Register_SelectPINPageViewModel vm = (Register_SelectPINPageViewModel)this.BindingContext;
        // The last box has no next field, so it only updates PINCode.
        vm.BaseRegistrationViewModel.PINCode = GetStringValue(editChar1.Text) + GetStringValue(editChar2.Text) + GetStringValue(editChar3.Text) + GetStringValue(editChar4.Text);
    }

    private string GetStringValue(string? input)
    {
        // Null and empty both give "", and trimming means a box holding only spaces adds nothing
        // to the PIN.
        if (!string.IsNullOrEmpty(input))
        {
            return input.Trim();
        }
        else
        {
            return "";
        }
    }

    private async void BtnNext_OnClicked(object sender, EventArgs e)
    {
        Register_SelectPINPageViewModel vm = (Register_SelectPINPageViewModel)this.BindingContext;

        // A non-null result counts as a failure; the alert shows the first PINCode error, or the
        // localized fallback message when GetErrors returns null.
        if (vm.BaseRegistrationViewModel.ValidateProperty("PINCode") != null)
        {
            var errors = vm.BaseRegistrationViewModel.GetErrors("PINCode");
            string displayMessage = LocalizationResourceManager.Instance["General_00103"].ToString();
            if (errors != null)
            {
                displayMessage = (errors as List<string>).FirstOrDefault().ToString();
            }
            await Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert("", displayMessage, "Ok");
            return;
        }
        // The busy flag stays on until the awaited push to the terms page completes.
        vm.ShowBusyIndicator = true;
        await App.Current.MainPage.Navigation.PushAsync(new Register_AccepTermsPage(vm.BaseRegistrationViewModel));
        vm.ShowBusyIndicator = false;
    }
}
