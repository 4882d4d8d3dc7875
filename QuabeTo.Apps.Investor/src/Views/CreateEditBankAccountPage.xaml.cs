/*
 * Provides a page for creating a new bank account or editing an existing one. The page is bound to
 * a view model built from the service provider's base view model and the optional account. The
 * constructor starts loading REST data without waiting for it. Two address pickers open an address
 * list page and read the user's choice back when that page disappears. Confirm validates six
 * fields and both addresses, then creates or updates the account and pops back, while Cancel only
 * pops.
 */
using CommunityToolkit.Maui.Views;
using QuabeTo.Apps.Investor.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Common.Entities.Models;
using Syncfusion.Maui.PullToRefresh;
using QuabeTo.Common.Utils;
using System.Collections;

namespace QuabeTo.Apps.Investor.Views;

public partial class CreateEditBankAccountPage : ContentPage
{
	public CreateEditBankAccountPage(BankAccountModel? bankAccountBeingEdited = null)
	{
		InitializeComponent();

		// A null bankAccountBeingEdited puts the page in create mode, because BtnConfirm_Clicked
		// branches on vm.BankAccountBeingEdited.
		BindingContext = new CreateEditBankAccountPageModel(App.ServiceProvider.GetService<BaseViewModel>()!, bankAccountBeingEdited);

		// The returned task is not awaited, so the constructor returns while loading continues,
		// and failures are reported inside LoadData.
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
        // Set to true only when LoadRESTDataAsync completes without throwing; the constructor
        // discards the result.
        bool bRet = false;
        CreateEditBankAccountPageModel vm = (CreateEditBankAccountPageModel)BindingContext;
        try
        {
            vm.ShowBusyIndicator = true;

            // The inner catch swallows load failures so the busy indicator below is still cleared
            // when loading throws.
            try
            {
                await vm.LoadRESTDataAsync();

                bRet = true;
            }
            catch (Exception ex)
            {
                Utils.HandleError(ex);
            }

            vm.ShowBusyIndicator = false;
        }
        catch (Exception ex)
        {
            Utils.HandleError(ex);
        }

        return bRet;
    }

    private void SelectBeneficiaryAddressControl_ItemTapped(object sender, EventArgs e)
    {
        SelectAddress1();
    }

    private async void SelectAddress1()
    {
        CreateEditBankAccountPageModel vm = (CreateEditBankAccountPageModel)BindingContext;

        vm.ShowBusyIndicator = true;
        AddressSelectListPage page = new AddressSelectListPage(null);

        // The list is loaded before the current address is pre-selected and before the page is
        // pushed.
        await page.LoadData();

        if (vm.SelBeneficiaryAddress != null)
        {
            page.PreSelectAddress(vm.SelBeneficiaryAddress);
        }
        // The choice is read back by this handler when the list page disappears, not returned from
        // PushAsync.
        page.Disappearing += AddressSelectListPage1_Disappearing;
        await App.PushAsync(page);
        // This runs once the push completes, not when the user comes back from the list.
        vm.ShowBusyIndicator = false;
    }

    private void AddressSelectListPage1_Disappearing(object? sender, EventArgs e)
    {
        AddressSelectListPageViewModel vmSel = ((AddressSelectListPage)sender!).BindingContext as AddressSelectListPageViewModel ?? throw new NullReferenceException("BindingContext is null");
        CreateEditBankAccountPageModel vm = (CreateEditBankAccountPageModel)(this.BindingContext);

        // Whatever SelAddress holds is copied, including null, and a null marks the picker with
        // its error display.
        vm.SelBeneficiaryAddress = vmSel.SelAddress;
        selectBeneficiaryAddressControl.DisplayErrorMode = (vm.SelBeneficiaryAddress == null);
    }

    private void SelectReceivingBankAddressControl_ItemTapped(object sender, EventArgs e)
    {
        SelectAddress2();
    }

    private async void SelectAddress2()
    {
        CreateEditBankAccountPageModel vm = (CreateEditBankAccountPageModel)BindingContext;

        vm.ShowBusyIndicator = true;
        AddressSelectListPage page = new AddressSelectListPage(null);

        await page.LoadData();

        if (vm.SelReceivingBankAddress != null)
        {
            page.PreSelectAddress(vm.SelReceivingBankAddress);
        }
        page.Disappearing += AddressSelectListPage2_Disappearing;
        await App.PushAsync(page);
        vm.ShowBusyIndicator = false;
    }

    private void AddressSelectListPage2_Disappearing(object? sender, EventArgs e)
    {
        AddressSelectListPageViewModel vmSel = ((AddressSelectListPage)sender!).BindingContext as AddressSelectListPageViewModel ?? throw new NullReferenceException("BindingContext is null");
        CreateEditBankAccountPageModel vm = (CreateEditBankAccountPageModel)(this.BindingContext);

        vm.SelReceivingBankAddress = vmSel.SelAddress;
        selectReceivingBankAddressControl.DisplayErrorMode = (vm.SelReceivingBankAddress == null);
    }

    private async void BtnConfirm_Clicked(object sender, EventArgs e)
    {
        CreateEditBankAccountPageModel vm = (CreateEditBankAccountPageModel)BindingContext;

        try
        {
            // Both address pickers are flagged before field validation, so their error state shows
            // even when a field fails.
            selectBeneficiaryAddressControl.DisplayErrorMode = (vm.SelBeneficiaryAddress == null);
            selectReceivingBankAddressControl.DisplayErrorMode = (vm.SelReceivingBankAddress == null);
            // All six properties are validated before any result is checked, so every field error
            // is raised at once; a null result means that field is valid.
            IEnumerable? s1 = vm.ValidateProperty(nameof(vm.BeneficiaryAccountNumber));
            object? s2 = vm.ValidateProperty(nameof(vm.BeneficiaryIBANNumber));
            object? s3 = vm.ValidateProperty(nameof(vm.ReceivingBankName));
            object? s4 = vm.ValidateProperty(nameof(vm.ReceivingBankBICCode));
            object? s5 = vm.ValidateProperty(nameof(vm.ReceivingBankABARoutingNumber));
            object? s6 = vm.ValidateProperty(nameof(vm.ReceivingBankSWIFTCode));
            if (s1 == null && s2 == null && s3 == null && s4 == null && s5 == null && s6 == null)
            {
                // The address checks run only after all six fields pass, and each one shows an
                // alert and keeps the page open.
                if (vm.SelBeneficiaryAddress == null)
                {
                    await Application.Current!.MainPage!.DisplayAlert("", LocalizationResourceManager.Instance["WithdrawalPage_05047"].ToString(), LocalizationResourceManager.Instance["General_00110"].ToString());
                    return;
                }
                if (vm.SelReceivingBankAddress == null)
                {
                    await Application.Current!.MainPage!.DisplayAlert("", LocalizationResourceManager.Instance["WithdrawalPage_05048"].ToString(), LocalizationResourceManager.Instance["General_00110"].ToString());
                    return;
                }
                if (vm.BankAccountBeingEdited == null)
                {
                    var bankAccountModel = await vm.CreateBankAccountAsync();
                    // A null result from the create call counts as failure, so an alert is shown
                    // and the page stays open.
                    if (bankAccountModel == null)
                    {
                        await Application.Current!.MainPage!.DisplayAlert("", LocalizationResourceManager.Instance["General_00104"].ToString(), "Ok");
                        return;
                    }

                    // The created account is kept on the view model as NewBankAccount before the
                    // page is popped.
                    vm.NewBankAccount = bankAccountModel;
                }
                else
                {
                    // The update's outcome is not checked here, so the page pops unless the call
                    // throws.
                    await vm.UpdateBankAccountAsync();
                }

                await Shell.Current.Navigation.PopAsync();
            }
        }
        catch (Exception ex)
        {
            // Exceptions from the alerts, the create or update calls, or the pop all end here, and
            // the page stays open.
            Utils.HandleError(ex);
        }
    }

    private async void BtnCancel_Clicked(object sender, EventArgs e)
    {
        // Leaves without validating or saving anything.
        await Shell.Current.Navigation.PopAsync();
    }
}
