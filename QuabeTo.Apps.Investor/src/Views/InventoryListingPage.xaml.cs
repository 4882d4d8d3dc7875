/*
 * Shows the inventory listings of one category as a list or as markers on a world map, with a
 * dialog for one listing's details. The constructor builds the view model from the category and
 * starts LoadData without awaiting it. LoadData fills the view model's collection over REST and
 * copies each item into a map marker. A list tap or a tooltip button loads one listing's detail
 * and opens the dialog, but only while the view model allows details. Buying pushes a purchase
 * page, and finance data is reloaded when that page disappears after a successful purchase.
 */
using QuabeTo.Apps.Investor.ViewModels;
using Microsoft.Maui.Controls.Shapes;
using Syncfusion.Maui.ListView;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Common.Utils;
using Newtonsoft.Json;
using System.Net.Http.Headers;
using Syncfusion.Maui.Maps;
using Microsoft.Maui.Platform;



namespace QuabeTo.Apps.Investor.Views;
public partial class InventoryListingPage : ContentPage
{
	#region "Constructors"
	public InventoryListingPage(CategoryListModel categoryListModel)
	{
		InitializeComponent();
        this.BindingContext = new InventoryListingPageViewModel(
            App.ServiceProvider.GetService<BaseViewModel>(),
            categoryListModel
        );
        // The returned task is discarded, so the constructor finishes before any data arrives;
        // LoadData catches its own exceptions, so nothing escapes from the unobserved task.
        LoadData(categoryListModel.CategoryId);
    }
    #endregion //Constructors

    #region "Overrides"

    protected override void OnAppearing()
    {
        base.OnAppearing();
        AppShell.SetNavBarTitle(this.Title);

        // Tab Bar Is Not Visible On Other Financial Sub-Pages
        Shell.SetTabBarIsVisible(this, false);
    }
    #endregion //Overrides

    #region "Misc Functions"
    /// <summary>
    /// Returns true only when the REST load and the marker build both succeed. The inner catch lets
    /// the busy indicator still be cleared after a failure.
    /// </summary>
    async Task<bool> LoadData(int industryCategoryId)
    {
        bool bRet = false;
        var vm = (InventoryListingPageViewModel)this.BindingContext;
        try
        {

            vm.ShowBusyIndicator = true;

            try
            {
                await vm.LoadRESTDataAsync(industryCategoryId);

                List<CustomMarker> customMarkers = new List<CustomMarker>();
                foreach (var inv in vm.ListInventoryCollection)
                {
                    // A throw while building any marker goes to the inner catch before the
                    // assignment below, so the map keeps its previous markers.
                    customMarkers.Add(new CustomMarker()
                    {
                        ListingID = inv.ListingId,
                        Latitude = (double)inv.Latitude,
                        Longitude = (double)inv.Longitude,
                        AnnualReturnLabel = inv.AnnualReturnLabel,
                        CountryName = inv.CountryName,
                        CountryFlagFileName = inv.CountryFlagFileName,
                        IndustryTypeMapMarkerImageFileName = inv.IndustryTypeMapMarkerImageFileName,
                    });
                }

                // The whole marker list is replaced at once rather than added to, so reloading
                // never leaves stale markers from an earlier load.
                WorldMap.Layer.Markers = customMarkers;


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

    /// <summary>
    /// Uses the same two-level catch as LoadData. The detail itself ends up in the view model, and
    /// only success or failure is returned.
    /// </summary>
    async Task<bool> LoadItemDetailData(int listingId)
    {
        bool bRet = false;
        var vm = (InventoryListingPageViewModel)this.BindingContext;
        try
        {

            vm.ShowBusyIndicator = true;

            try
            {
                await vm.LoadItemDetailRESTDataAsync(listingId);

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
    #endregion //"Misc Functions"

    #region "Event Handlers"
    private void InventoryListingMode_SelectionChanged(object sender, Syncfusion.Maui.Buttons.SelectionChangedEventArgs e)
    {
        // Index 0 hides the map frame so the list shows, and index 1 shows the map; any other
        // index leaves the visibility as it is.
        switch (inventoryListingMode.SelectedIndex)
        {
            case 0: // List
                this.MapFrame.IsVisible = false;
                break;
            case 1: // Map
                this.MapFrame.IsVisible = true;
                break;
        }
    }

    private void BtnToolTip_Clicked(object sender, EventArgs e)
    {
        var vm = (InventoryListingPageViewModel)this.BindingContext;

        if (vm.DisplayInventoryDetails == true)
        {
            // ClassId must hold the listing id as an integer string, since int.Parse throws on
            // anything else.
            var listingId = ((ImageButton)sender).ClassId;
            LoadUpItemDetails(int.Parse(listingId));
        }
    }

    private void Handle_InventoryItemTapped(object sender, Syncfusion.Maui.ListView.ItemTappedEventArgs e)
    {
        var vm = (InventoryListingPageViewModel)this.BindingContext;

        if (vm.DisplayInventoryDetails == true && e.DataItem != null)
        {
            LoadUpItemDetails(((InventoryItemViewModel)e.DataItem).ListingId);
        }

    }

    /// <summary>
    /// The bool from LoadItemDetailData is not checked, so the dialog opens showing whatever detail
    /// the view model holds after the call.
    /// </summary>
    async void LoadUpItemDetails(int listingId)
    {
        var vm = (InventoryListingPageViewModel)this.BindingContext;
        vm.ShowBusyIndicator = true;
        await LoadItemDetailData(listingId);

        itemDetailDialog.StaysOpen = true;
        itemDetailDialog.IsOpen = true;

        vm.ShowBusyIndicator = false;
    }

    private async void BtnBuy_Clicked(object sender, EventArgs e)
    {
        var vm = (InventoryListingPageViewModel)this.BindingContext;


        // For example, TradableCash of 0.00 or below shows the localized alert and returns before
        // any navigation.
        if (vm.InvestorFinancials.TradableCash <= 0.00m)
        {
            await Application.Current.MainPage.DisplayAlert(
                "", LocalizationResourceManager.Instance["PurchaseTokensPage_04016"].ToString(), "Ok");
            return;
        }

        vm.ShowBusyIndicator = true;

        var page = new PurchaseTokensPage(vm.CategoryListModel.CategoryId, vm.InvestorFinancials);
        // The handler is attached before the push, so it fires when this purchase page leaves the
        // screen. Each click builds a new page with its own subscription.
        page.Disappearing += PurchaseTokensPage_Disappearing;
        await App.PushAsync(page);
        vm.ShowBusyIndicator = false;
    }

    private async void PurchaseTokensPage_Disappearing(object sender, EventArgs e)
    {
        // The sender must be a ContentPage bound to a PurchaseTokensPageViewModel. Finance data is
        // reloaded only when that view model reports a successful purchase.
        var currentPage = (PurchaseTokensPageViewModel)((ContentPage)sender).BindingContext;
        var thisvm = (InventoryListingPageViewModel)this.BindingContext;
        if (currentPage.PurchaseSuccessful)
        {
            thisvm.ShowBusyIndicator = true;
            await thisvm.LoadFinanceDataAsync();
            thisvm.ShowBusyIndicator = false;
        }
    }

    #endregion //Event Handlers
}
