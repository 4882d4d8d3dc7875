/*
 * Tests the home tabs, Discover categories and listings, the wallet, and buying and selling tokens
 * against the seeded backend. Prices come from the seed data named in the constants, so each
 * expected dollar label is worked out from them. StartLoggedInAsync gets the starting cash, and
 * holdings are set up by BuyAsync straight through the API before the UI opens. Each test then
 * finds labels and list items by text or name and checks cash and holdings again through
 * BackendFixture.FinancialsAsync. Helpers find a category's row and buy button, pull to refresh
 * and match labels built from spans.
 */
using QuabeTo.Apps.Investor.ViewModels;
using QuabeTo.Apps.Investor.Views;
using QuabeTo.Apps.Investor.Views.Controls;
using QuabeTo.Common.Entities.Models;
using QuabeTo.Tests.Backend;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Charts;
using Syncfusion.Maui.ListView;
using Syncfusion.Maui.Maps;
using Syncfusion.Maui.Popup;
using Syncfusion.Maui.PullToRefresh;
using Syncfusion.Maui.Sliders;
using static QuabeTo.Common.Utils.Enums;

namespace QuabeTo.Tests.Jobs;

/// <summary>The home tab and its tabs, browsing categories and listings, the wallet, buying and selling tokens.</summary>
[Collection(BackendCollection.Name)]
public class TradingJobs
{
    /// <summary>
    /// Category ids of the seeded industries; the prices in the trailing comment drive the sums
    /// below, so one Agriculture token bought from 100 leaves 100 - 2.50 = 97.50.
    /// </summary>
    private const int Agriculture = 1, RealEstate = 2, Transport = 4;     // seed industries: 2.50, 10.00, 1.25 a token
    /// <summary>
    /// Token ids bought through the API, one for Agriculture and one for Real estate.
    /// </summary>
    private const int AgricultureToken = 101, RealEstateToken = 102;

    [Fact]
    public async Task HomeTabOpensAfterLoginAndEachTabOpensItsPage()
    {
        using var app = await AppSession.StartLoggedInAsync();

        // Each OpenTab taps a tab and waits for the named page type; ending on HomePage checks the
        // way back to the first tab.
        await app.OpenTab<DiscoverPage>("DiscoverPage");
        await app.OpenTab<WalletHomePage>("WalletPage");
        await app.OpenTab<SettingsPage>("SettingsPage");
        await app.OpenTab<MorePage>("MorePage");
        await app.OpenTab<HomePage>("HomePage");
    }

    [Fact]
    public async Task DiscoverShowsCategoriesAndAPullReloads()
    {
        using var app = await AppSession.StartLoggedInAsync();
        await app.OpenTab<DiscoverPage>("DiscoverPage");
        await app.Find<Label>(l => l.Text == "Agriculture");
        // The Agriculture row shows its 2.50 price formatted as $2.50.
        await app.Find<Label>(l => l.Text == "$2.50");

        var (list, transport) = await Row(app, Transport);
        // Tapping Transport shows the DiscoverPage_01615 alert rather than opening listings, and
        // Buy on Agriculture with no cash shows PurchaseTokensPage_04016.
        await app.Do(() => list.TapItem(transport));
        Assert.Equal(AppSession.Text("DiscoverPage_01615"), app.LastAlert);
        await app.Tap(await BuyButton(app, Agriculture));
        Assert.Equal(AppSession.Text("PurchaseTokensPage_04016"), app.LastAlert);

        // After a deposit of 100 the page needs a pull to reload before Buy opens the purchase
        // page.
        await BackendFixture.DepositByCardAsync(app.Api, 100);
        await Pull(app);
        await app.Tap(await BuyButton(app, Agriculture));
        await app.OnPage<PurchaseTokensPage>();
        await app.Find<Label>(l => l.Text == "$97.50 USD");        // cash left after one token
    }

    [Fact]
    public async Task ACategoryShowsItsListingsOnListAndMapAndAListingsDetails()
    {
        using var app = await AppSession.StartLoggedInAsync(100);
        await app.OpenTab<DiscoverPage>("DiscoverPage");
        var (list, agriculture) = await Row(app, Agriculture);
        await app.Do(() => list.TapItem(agriculture));

        await app.OnPage<InventoryListingPage>();
        // Agriculture has two listings, shown as two InventoryItemView items, and the map frame
        // stays hidden in list mode.
        Assert.Equal(2, (await app.Elements()).OfType<InventoryItemView>().Count());
        var map = await app.Named<Frame>("MapFrame");
        Assert.False(map.IsVisible);
        var mode = await app.Named<SfSegmentedControl>("inventoryListingMode");
        // Segment 1 switches to the map, which must carry one marker for each of the two listings.
        await app.Do(() => mode.SelectedIndex = 1);
        Assert.True(map.IsVisible);
        Assert.Equal(2, (await app.Named<SfMaps>("WorldMap")).Layer.Markers.Count());

        var listings = await app.Named<SfListView>("listView");
        // Tapping the first listing opens the detail popup with its description, and its buy
        // button leads to the purchase page with 97.50 left.
        await app.Do(() => listings.TapItem(listings.ItemsSource.Cast<InventoryItemViewModel>().First()));
        Assert.True((await app.Named<SfPopup>("itemDetailDialog")).IsOpen);
        await app.Find<Label>(l => l.Text == "Prairie grain farm, Canada");

        await app.Tap(await app.Named<SfButton>("btnBuy"));
        await app.OnPage<PurchaseTokensPage>();
        await app.Find<Label>(l => l.Text == "$97.50 USD");
    }

    [Fact]
    public async Task BuyTheMostTokensThePageOffersFromTheWalletMovesCashAndHoldings()
    {
        // The user starts with 8 in cash, as the wallet label shows.
        using var app = await AppSession.StartLoggedInAsync(8);
        await app.OpenTab<WalletHomePage>("WalletPage");
        await app.Find<Label>(l => l.Text == "$8.00");

        // PurchaseTokensPage_04000 opens a category list; picking Agriculture opens the purchase
        // page for it.
        await app.Tap("PurchaseTokensPage_04000");
        var categories = (await app.Find<SfListView>(l => l.ItemsSource is IEnumerable<CategoryListModel>));
        await app.Do(() => categories.TapItem(categories.ItemsSource.Cast<CategoryListModel>().Single(c => c.CategoryId == Agriculture)));
        await app.OnPage<PurchaseTokensPage>();
        // plusButton sits inside the budget slider control, and each click asks for one more
        // token.
        var plus = (ImageButton)(await app.Named<RangeSliderControl>("BudgetRangeSlider")).FindByName("plusButton");
        for (var i = 0; i < 3; i++)
            await app.Do(() => plus.SendClicked());                  // stops at 3 tokens, the most $8.00 buys
        await app.Find<Label>(l => l.Text == "$7.50 USD");           // 3 × 2.50
        await app.Find<Label>(l => l.Text == "$0.50 USD");           // left in the wallet
        // General_00113 buys; the WalletPage_01559 text confirms it and General_00110 returns to
        // the wallet.
        await app.Tap("General_00113");

        await app.Find<Label>(l => l.Text == AppSession.Text("WalletPage_01559"));
        await app.Tap("General_00110");
        await app.OnPage<WalletHomePage>();
        await app.Find<Label>(l => l.Text == "$0.50");
        await app.Find<Label>(l => l.Text == "Agriculture");
        // The backend agrees with the screen: 0.50 cash and three Agriculture tokens.
        var financials = await BackendFixture.FinancialsAsync(app.Api);
        Assert.Equal(0.50m, financials.InvestorCashOnHandModel.CashOnHand);
        Assert.Equal(3m, financials.Tokens.Single(t => t.Token.Id == AgricultureToken).NumberOfTokensHeld);
    }

    [Fact]
    public async Task BuyingWhileBuyingIsLockedShowsTheLockMessage()
    {
        using var app = await AppSession.StartLoggedInAsync(100);
        for (var i = 0; i < 3; i++)       // three refused purchases lock buying for an hour
            await app.Api.BuySellTokenSync(new InvestorTransactionInitiateModel { InvestorTransactionTypeCode = InvestorTransactionTypeCode.BUY_TOKEN, TokenId = AgricultureToken });
        await app.OpenTab<DiscoverPage>("DiscoverPage");
        await app.Tap(await BuyButton(app, Agriculture));
        await app.OnPage<PurchaseTokensPage>();

        await app.Tap("General_00113");
        // The lock text's placeholders are filled with 0 hours and 59 minutes, the time the test
        // expects left on the hour-long lock; the backend must show no token bought.
        Assert.Equal(AppSession.Text("General_00131").Replace("[hours]", "0").Replace("[minutes]", "59"), app.LastAlert);
        Assert.Null((await BackendFixture.FinancialsAsync(app.Api)).Tokens.SingleOrDefault());
    }

    [Fact]
    public async Task WalletShowsCashAndHoldingsAndReloadsOnPullAndOnAppearing()
    {
        using var app = await AppSession.StartLoggedInAsync(100);
        await BuyAsync(app, AgricultureToken, 10);                   // 100 - 25
        await app.OpenTab<WalletHomePage>("WalletPage");
        await app.Find<Label>(l => l.Text == "$75.00");
        await app.Find<Label>(l => l.Text == "10");
        await Spans(app, "$25.00 USD");                               // market value
        // The chart series is kept so its data can be read after the second purchase.
        var chart = await app.Named<PieSeries>("pieSeries");

        await BuyAsync(app, RealEstateToken, 2);                      // 75 - 20
        await Pull(app);
        await app.Find<Label>(l => l.Text == "$55.00");
        await app.Find<Label>(l => l.Text == "12");
        // Holdings are 10 × 2.50 = 25 and 2 × 10.00 = 20, total 45, so 25/45 = 55.6% and 20/45 =
        // 44.4% after rounding to one place.
        Assert.Equal(new[] { 55.6m, 44.4m }, ((List<ChartHoldingPercentModel>)chart.ItemsSource).Select(p => Math.Round(p.PercentHolding, 1)));

        // The 10 deposit shows without a pull: leaving and reopening the tab gives 55 + 10 = 65.
        await BackendFixture.DepositByCardAsync(app.Api, 10);
        await app.OpenTab<HomePage>("HomePage");
        await app.OpenTab<WalletHomePage>("WalletPage");
        await app.Find<Label>(l => l.Text == "$65.00");
    }

    [Fact]
    public async Task AHoldingsBuyOpensThePurchaseWithItsLimitsLeft()
    {
        using var app = await AppSession.StartLoggedInAsync(100);
        await BuyAsync(app, AgricultureToken, 10);
        await app.OpenTab<WalletHomePage>("WalletPage");
        var holdings = await app.Named<SfListView>("TokenList");
        // The only holding is Agriculture; tapping it opens the trade-type popup.
        await app.Do(() => holdings.TapItem(holdings.ItemsSource.Cast<TokenHoldingListViewModel>().Single()));
        // the trade-type popup's buy button (the holdings list header's is an SfButton)
        await app.Tap(await app.Find<Button>(b => b.Text == AppSession.Text("PurchaseTokensPage_04000") && b is not SfButton));

        await app.OnPage<PurchaseTokensPage>();
        await app.Find<Label>(l => l.Text == "$72.50 USD");           // 75 less one token
        var limits = await app.Named<TransactionLimitControl>("transactionLimitControl");
        // Tapping the limits control shows the remaining limit in span text.
        await app.TapGesture(limits);
        await Spans(app, "9,990 ");                                   // left of the day's 10,000 tokens
    }

    [Fact]
    public async Task SellTokensFromAHoldingMovesHoldingsAndCash()
    {
        using var app = await AppSession.StartLoggedInAsync(100);
        await BuyAsync(app, AgricultureToken, 10);                   // cash 75
        await app.OpenTab<WalletHomePage>("WalletPage");
        var holdings = await app.Named<SfListView>("TokenList");
        await app.Do(() => holdings.TapItem(holdings.ItemsSource.Cast<TokenHoldingListViewModel>().Single()));
        // SellTokensPage_04100 picks selling in the trade-type popup.
        await app.Tap("SellTokensPage_04100");

        await app.OnPage<SellTokensPage>();
        var slider = await app.Named<RangeSliderControl>("BudgetRangeSlider");
        // The slider is set to 4 tokens directly; General_00127 then shows the fee before
        // General_00113 confirms the sale.
        await app.Do(() => ((SfSlider)slider.FindByName("rangeSlider")).Value = 4);
        await app.Tap("General_00127");
        await Spans(app, "$1.00 USD");              // the fee
        await app.Tap("General_00113");

        // The SellTokensPage_04110 text confirms the sale, and General_00110 returns to the wallet
        // to check 84 cash and 6 of the 10 tokens left.
        await app.Find<Label>(l => l.Text == AppSession.Text("SellTokensPage_04110"));
        await app.Tap("General_00110");
        await app.OnPage<WalletHomePage>();
        await app.Find<Label>(l => l.Text == "$84.00");                // 75 + 4 × 2.50 - 1
        await app.Find<Label>(l => l.Text == "6");
        var financials = await BackendFixture.FinancialsAsync(app.Api);
        Assert.Equal(84m, financials.InvestorCashOnHandModel.CashOnHand);
        Assert.Equal(6m, financials.Tokens.Single().NumberOfTokensHeld);
    }

    /// <summary>Taps a tab of the shell's tab bar, as the platform does: the tab becomes the current one.</summary>
    private static async Task<(SfListView list, CategoryListModel item)> Row(AppSession app, int categoryId)
    {
        // Waits for the categories to load, then returns the list with the row of the given
        // CategoryId; Single throws if none or more than one row matches.
        var list = await app.Named<SfListView>("MainList");
        await app.Phone.WaitUntil(() => list.ItemsSource.Cast<CategoryListModel>().Any());
        return (list, await app.Phone.Run(() => list.ItemsSource.Cast<CategoryListModel>().Single(c => c.CategoryId == categoryId)));
    }

    private static async Task Pull(AppSession app)
    {
        var pull = await app.Named<SfPullToRefresh>("pullToRefresh");
        // Triggers the refresh on the control the way a user's pull would.
        await app.Do(() => pull.Pull());
    }

    /// <summary>A label of several spans that shows the text.</summary>
    private static Task<Label> Spans(AppSession app, string text) => app.Find<Label>(l => l.FormattedText?.ToString().Contains(text) == true);

    /// <summary>
    /// Each category's buy button carries the category id, as text, in ClassId.
    /// </summary>
    private static Task<SfButton> BuyButton(AppSession app, int categoryId) => app.Find<SfButton>(b => b.ClassId == categoryId.ToString());

    /// <summary>Setup through the backend: buys tokens for the user.</summary>
    private static async Task BuyAsync(AppSession app, int tokenId, int tokens) =>
        Assert.NotNull((await app.Api.BuySellTokenSync(new InvestorTransactionInitiateModel
        {
            InvestorTransactionTypeCode = InvestorTransactionTypeCode.BUY_TOKEN, TokenId = tokenId, NumOfTokens = tokens
        })).ReturnedData);
}
