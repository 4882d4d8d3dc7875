/*
 * Code-behind for a MAUI page that lists categories, loads its data each time it appears and opens
 * detail or purchase pages from it. Every handler casts BindingContext to DiscoverPageViewModel
 * and brackets its work with that view model's ShowBusyIndicator flag. Buying tokens pushes a
 * purchase page whose Disappearing event feeds back here, so finance data reloads after a
 * successful purchase.
 */
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.ListView;
using Syncfusion.Maui.PullToRefresh;

namespace  QuabeTo.Apps.Investor.Views;

/* ------------------------------------------------------------------------- */
public partial class DiscoverPage : ContentPage
{
	/* --------------------------------------------------------------------- */
    public DiscoverPage()
	{
		InitializeComponent();
        // The view model wraps a BaseViewModel resolved from App.ServiceProvider; every handler
        // below casts BindingContext back to DiscoverPageViewModel, so it must stay that type.
        this.BindingContext = new DiscoverPageViewModel(App.ServiceProvider.GetService<BaseViewModel>());
    }

	/* --------------------------------------------------------------------- */
    protected override void OnAppearing()
    {
        base.OnAppearing();
        AppShell.SetNavBarTitle(this.Title);
        NavigationPage.SetHasBackButton(this, false);
        // Runs on each appearance, including returns from pushed pages, so REST data reloads every
        // time; the returned task is not awaited.
        LoadData();
    }

	/* --------------------------------------------------------------------- */
    private async Task<bool> LoadData()
    {
        bool bRet = false;
        DiscoverPageViewModel vm = (DiscoverPageViewModel)this.BindingContext;
        
        try
        {
            // The inner catch keeps a failed load from skipping the reset below, so the indicator
            // clears either way; bRet turns true only when LoadRESTDataAsync finishes without
            // throwing.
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

            vm.ShowBusyIndicator = false;
        }
        catch (Exception ex)
        {
            Utils.HandleError(ex);
        }

        return bRet;
    }

	/* --------------------------------------------------------------------- */
    private void Handle_CategoryItemTapped(object sender, Syncfusion.Maui.ListView.ItemTappedEventArgs e)
    {
        if (e.DataItem != null)
        {
            DisplayDetails((CategoryListModel)e.DataItem);
        }
    }

	/* --------------------------------------------------------------------- */
    private async void BtnBuyToken_Clicked(object sender, EventArgs e)
    {
        // The tapped button's ClassId carries the category id as text, which int.Parse below turns
        // into the number PurchaseTokensPage takes.
        string CategoryId = ((SfButton)sender).ClassId;
        DiscoverPageViewModel vm = (DiscoverPageViewModel)this.BindingContext;

        int iCategoryId = int.Parse(CategoryId!);
        // Zero or negative tradable cash stops here with an alert, and no purchase page is pushed.
        if (vm.InvestorFinancials.TradableCash <= 0) 
        {
            await Application.Current!.MainPage!.DisplayAlert("", LocalizationResourceManager.Instance["PurchaseTokensPage_04016"]!.ToString(), "Ok");
            return;
        }

        vm.ShowBusyIndicator = true;

        PurchaseTokensPage purchasePage = new PurchaseTokensPage(iCategoryId, vm.InvestorFinancials);
        // Subscribing lets this page react when the purchase page closes.
        purchasePage.Disappearing += PurchaseTokensPage_Disappearing;
        await App.PushAsync(purchasePage);

        vm.ShowBusyIndicator = false;
    }

	/* --------------------------------------------------------------------- */
    private async void PurchaseTokensPage_Disappearing(object? sender, EventArgs e)
    {
        ContentPage? page = (ContentPage?)sender;
        PurchaseTokensPageViewModel vm = (PurchaseTokensPageViewModel)page!.BindingContext;

        DiscoverPageViewModel thisvm = (DiscoverPageViewModel)this.BindingContext;
        // Only a purchase the purchase page's view model reports as successful triggers the
        // finance data reload.
        if (vm.PurchaseSuccessful) 
        {
            thisvm.ShowBusyIndicator = true;
            await thisvm.LoadFinanceDataAsync();
            thisvm.ShowBusyIndicator = false;
        }
    }

	/* --------------------------------------------------------------------- */
    private async void DisplayDetails(CategoryListModel? categoryListModel)
    {
        // A category with an InventoryCount of 0 shows an alert instead of opening
        // InventoryListingPage.
        if (categoryListModel!.InventoryCount == 0) 
        {
            await Application.Current!.MainPage!.DisplayAlert("", LocalizationResourceManager.Instance["DiscoverPage_01615"]!.ToString(), "Ok");
            return;
        }

        DiscoverPageViewModel vm = (DiscoverPageViewModel)this.BindingContext;
        vm.ShowBusyIndicator = true;

        await App.PushAsync(new InventoryListingPage(categoryListModel));

        vm.ShowBusyIndicator = false;
    }

	/* --------------------------------------------------------------------- */
    void OnPullToRefreshRefreshing(object sender, System.EventArgs args)
    {
        // LoadDataOnPullDownRefresh is called synchronously, so the refresh state clears as soon
        // as that call returns.
        pullToRefresh.IsRefreshing = true;
        DiscoverPageViewModel vm = (DiscoverPageViewModel)this.BindingContext;
        vm.LoadDataOnPullDownRefresh();
        pullToRefresh.IsRefreshing = false;
    }
} // DiscoverPage
