/*
 * Lets the user enter a new payment card or edit an existing one, using a view model built from
 * the service provider's BaseViewModel, a debit flag and the card being edited. Construction
 * starts the data load with a busy indicator showing. Confirm checks the fields, then the card
 * type, then the billing address, and then either creates or updates the card before closing the
 * page. Choosing an address pushes a list page, and its selection is copied back when that page
 * disappears.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Popup;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.ViewModels;
using QuabeTo.Common.Entities.Models;

namespace QuabeTo.Apps.Investor.Views;

public partial class CreateEditPaymentCardPage : ContentPage
{
    public CreateEditPaymentCardPage(bool isDebit, PaymentCardModel paymentCardBeingEdited = null)
    {
        InitializeComponent();

        BindingContext = new CreateEditPaymentCardPageViewModel(
            App.ServiceProvider.GetService<BaseViewModel>()
            , isDebit
            , paymentCardBeingEdited);

        this.Title = LocalizationResourceManager.Instance["WalletPage_01511"].ToString();

        // The constructor does not await LoadData, so it returns while loading goes on. Errors are
        // handled inside LoadData and its bool result is discarded.
        LoadData();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        AppShell.SetNavBarTitle(this.Title);
        Shell.SetTabBarIsVisible(this, false);
    }
    
    private async Task<bool> LoadData()
    {
        bool bRet = false;
        // The cast relies on BindingContext still being the view model set in the constructor.
        var vm = (CreateEditPaymentCardPageViewModel)BindingContext;

        try
        {
            vm.ShowBusyIndicator = true;

            try
            {
                await vm.LoadRESTDataAsync();
                bRet = true;
            }
            catch (Exception ex)
            {
                Utils.HandleError(ex);
            }

            // The inner catch absorbs load failures, so the busy indicator is cleared whether or
            // not the load succeeded.
            vm.ShowBusyIndicator = false;
        }
        catch (Exception e)
        {
            Utils.HandleError(e);
        }

        // This is true only when LoadRESTDataAsync finished without throwing.
        return bRet;
    }
    
    private async void BtnConfirm_Clicked(object? sender, EventArgs e)
    {
        var vm = (CreateEditPaymentCardPageViewModel)BindingContext;

        try
        {
            if (vm.IsBillingAddressRequired)
            {
                // The address control is marked before any other check, so its error state shows
                // even when an earlier check returns first.
                selectBillingAddressControl.DisplayErrorMode = (vm.SelAddress == null);
            }
            
            // All four validations run before the combined check, so every field is validated even
            // when an earlier one fails. A non-null result means that field has errors.
            var errors1 = vm.ValidateProperty(nameof(vm.NameOnCard));
            var errors2 = vm.ValidateProperty(nameof(vm.CardNumber));
            var errors3 = vm.ValidateProperty(nameof(vm.ExpDate));
            var errors4 = vm.ValidateProperty(nameof(vm.SecCode));
            
            if (errors1 != null || errors2 != null || errors3 != null || errors4 != null)
            {
                await Application.Current.MainPage.DisplayAlert("", LocalizationResourceManager.Instance["General_00103"].ToString(), "Ok");

                return;
            }
            
            // A missing card type is only reported once every field has passed validation.
            if (vm.CardType == null)
            {
                await Application.Current.MainPage.DisplayAlert("", LocalizationResourceManager.Instance["WalletPage_01560"].ToString(), LocalizationResourceManager.Instance["General_00110"].ToString());
                return;
            }

            // IsBillingAddressRequired also gates the error marking above, so an optional address
            // never blocks saving.
            if (vm.SelAddress == null && vm.IsBillingAddressRequired)
            {
                await Application.Current.MainPage.DisplayAlert("", LocalizationResourceManager.Instance["WalletPage_01548"].ToString(), LocalizationResourceManager.Instance["General_00110"].ToString());
                return;
            }

            // A null CardBeingEdited selects the create path, and otherwise the existing card is
            // updated.
            if (vm.CardBeingEdited == null)
            {
                // creating new
                var newPaymentCard = await vm.CreatePaymentCardAsync();

                if (newPaymentCard == null)
                {
                    await Application.Current.MainPage.DisplayAlert("", LocalizationResourceManager.Instance["General_00104"].ToString(), "Ok");
                    return;
                }

                // A null result does not reach this line: the alert is shown and the page stays
                // open.
                vm.NewCard = newPaymentCard;
            }
            else
            {
                // editing
                await vm.UpdatePaymentCardAsync();
            }

            // The page closes after a successful create or after any update, because the update's
            // outcome is not checked here.
            await Shell.Current.Navigation.PopAsync();
        }
        catch (Exception ex)
        {
            Utils.HandleError(ex);
        }
    }
    
    private async void BtnCancel_Clicked(object? sender, EventArgs e)
    {
        await Shell.Current.Navigation.PopAsync();
    }

    private void switchUseSameName_StateChanged(object? sender, SwitchStateChangedEventArgs e)
    {
        var vm = (CreateEditPaymentCardPageViewModel)BindingContext;

        // Turning the switch on copies the user's full name, and turning it off clears the field.
        if (switchUseSameName.IsOn == true)
        {
            vm.NameOnCard = vm.UserInfo.FullName;
        }
        else
        {
            vm.NameOnCard = "";
        }
    }

    private void btnSecCodeInfo_Clicked(object sender, EventArgs e)
    {
        popUpLayoutCardSecurityCodeInfo.IsOpen = true;
    }

    private async void SelectBillingAddressControl_ItemTapped(object sender, EventArgs e)
    {
        await SelectAddress();
    }

    private async void BillingAddressViewControl_ItemTapped(object sender, EventArgs e)
    {
        await SelectAddress();
    }

    private async Task SelectAddress()
    {
        var vm = (CreateEditPaymentCardPageViewModel)BindingContext;

        vm.ShowBusyIndicator = true;
        
        // The current address goes to the list page and is preselected after its data loads, if
        // one exists.
        AddressSelectListPage addressSelectListPage = new AddressSelectListPage(vm.SelAddress);
        await addressSelectListPage.LoadData();

        if (vm.SelAddress != null)
        {
            addressSelectListPage.PreSelectAddress(vm.SelAddress);
        }

        // The handler is attached before the push, so it runs when the list page closes and can
        // read that page's final selection.
        addressSelectListPage.Disappearing += AddressSelectListPage_Disappearing;
        await App.PushAsync(addressSelectListPage);

        // The indicator is cleared once the push completes, not when the user finishes choosing.
        vm.ShowBusyIndicator = false;
    }

    private void AddressSelectListPage_Disappearing(object sender, EventArgs e)
    {
        var addressVm = (AddressSelectListPageViewModel)((AddressSelectListPage)sender).BindingContext;
        var vm = (CreateEditPaymentCardPageViewModel)BindingContext;

        // The list page's selection replaces the current address, even when it is null, and the
        // error marking is then refreshed to match.
        vm.SelAddress = addressVm.SelAddress;
        selectBillingAddressControl.DisplayErrorMode = (vm.SelAddress == null);
    }   
}
