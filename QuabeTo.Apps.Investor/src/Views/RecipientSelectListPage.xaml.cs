using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Views;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.ViewModels;
using QuabeTo.Common.Entities.Models;
using Syncfusion.Maui.Core;


namespace QuabeTo.Apps.Investor.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class RecipientSelectListPage : ContentPage
{

    public RecipientSelectListPage(InvestorTransferRecipientModel RecipientModel)
	{
		InitializeComponent();

        // Set the VM as the binding context so the property bindings work
        this.BindingContext = new RecipientSelectListPageViewModel(App.ServiceProvider.GetService<BaseViewModel>(),
                                                                   RecipientModel);

        // Load data
        LoadData();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        AppShell.SetNavBarTitle(Title);
        Shell.SetTabBarIsVisible(this, false); // No tab bar on this page
        // Runs on every return to this page, so the current choice is highlighted again after the
        // create page closes.
        SelectAndScrollInList(); // Scroll to the selected item if there is one
    }

    /// <summary>
    /// Load the data from the server
    /// </summary>
    /// <returns></returns>
    async public Task<bool> LoadData()
    {
        bool bRet = false;

        var vm = (RecipientSelectListPageViewModel)this.BindingContext;

        try
        {
            // Sets the ShowBusyIndicator flag to 
            // inform the user that data is being loaded	
            vm.ShowBusyIndicator = true;


            // Load recipients data from server
            try
            {
                // The inner catch lets a failed load still clear the busy flag below, so the list
                // does not stay hidden behind the loading placeholder.
                bRet = await vm.LoadRESTDataAsync();
            }
            catch (Exception e)
            {
                Utils.HandleError(e);
            }

            // Done
            vm.ShowBusyIndicator = false;
        }
        catch (Exception ex)
        {
            Utils.HandleError(ex);
        }

        return bRet;
    }


    public void PreSelectRecipient(InvestorTransferRecipientModel selRecipient)
    {
        var vm = (RecipientSelectListPageViewModel)this.BindingContext;
        vm.SelRecipient = selRecipient;
        SelectAndScrollInList(); // Scroll to the selected item if there is one
    }

    /// <summary>
    /// Selects and scrolls to the selected item in the list
    /// </summary>
    private void SelectAndScrollInList()
    {
        var vm = (RecipientSelectListPageViewModel)this.BindingContext;

        // Select and scroll to the currently selected item
        if (vm.SelRecipient != null)
        {
            listViewRecipients.SelectedItem = vm.ListRecipientsCollection.Where(c => c.Id == vm.SelRecipient.Id).FirstOrDefault();
            // IndexOf looks the item up by reference, not by Id, so when SelRecipient is a
            // separate object (for example one passed in from outside), the index is -1 and no
            // scroll happens even though the item was highlighted above.
            int sIndex = vm.ListRecipientsCollection.IndexOf(vm.SelRecipient);
            if (sIndex != -1)
            {
                listViewRecipients.ScrollTo(sIndex, true);
            }
        }
    }



    private async void BtnSelect_Clicked(object sender, EventArgs e)
    {
        await Shell.Current.Navigation.PopAsync();
    }

    private async void BtnCancel_Clicked(object sender, EventArgs e)
    {
        var vm = (RecipientSelectListPageViewModel)this.BindingContext;
        // Clearing the choice before popping is how a cancel differs from a confirm, since both
        // just leave the page.
        vm.SelRecipient = null;
        await Shell.Current.Navigation.PopAsync();
    }

    private async void btnCreateNew_Clicked(object sender, EventArgs e)
    {
        // Push the page that creates a new recipient
        var vm = (RecipientSelectListPageViewModel)this.BindingContext;
        vm.ShowBusyIndicator = true;
        Page? createRecipientPage = new CreateEditRecipientPage();
        // The list is refreshed from this page's Disappearing event, so it also fires when the
        // create page is left without saving; the success flag below filters that case.
        createRecipientPage.Disappearing += CreateNewRecipientPage_Disappearing;
        await App.PushAsync(createRecipientPage);
        vm.ShowBusyIndicator = false;
    }

    private async void CreateNewRecipientPage_Disappearing(object? sender, EventArgs e)
    {

        // Get the view model
        var createRecipientPageVM = (CreateRecipientPageModel)((CreateEditRecipientPage)sender).BindingContext;

        // Did the user create a new recipient?
        if(createRecipientPageVM.RecipientSucessfullyCreated == true) 
        {
            // Refresh the recipients list
            var vm = (RecipientSelectListPageViewModel)this.BindingContext;
            vm.ShowBusyIndicator = true;
            // Reloading replaces the items, so the new recipient has to be selected after this
            // await, not before, or it would point at a list that no longer holds it.
            await vm.LoadRESTDataAsync();
            vm.ShowBusyIndicator = false;

            // Select the new recipient in the list
            this.PreSelectRecipient(createRecipientPageVM.NewRecipient);
        }
    }
}
