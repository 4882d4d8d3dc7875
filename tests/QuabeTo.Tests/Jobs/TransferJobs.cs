/*
 * End-to-end tests drive the running investor app through an AppSession, tapping and typing on its
 * pages, while the backend fixture creates users, buys tokens and reads balances to set up and
 * check each transfer. Setup that the test does not need to see on screen goes straight through
 * the REST API, such as buying tokens and saving recipients. The shared helpers then walk from the
 * wallet tab to the transfer page, pick a recipient and confirm. Each helper waits for the page it
 * leads to before it returns, so the next helper can find that page's named controls.
 */
using QuabeTo.Apps.Investor.Services;
using QuabeTo.Apps.Investor.ViewModels;
using QuabeTo.Apps.Investor.Views;
using QuabeTo.Apps.Investor.Views.Controls;
using QuabeTo.Common.Entities.Models;
using QuabeTo.Tests.Backend;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Inputs;
using Syncfusion.Maui.ListView;
using static QuabeTo.Common.Utils.Enums;

namespace QuabeTo.Tests.Jobs;

/// <summary>Transfer tokens or funds from the wallet; pick or add a transfer recipient.</summary>
[Collection(BackendCollection.Name)]
public class TransferJobs
{
    [Fact]
    public async Task TransferTokensToARegisteredUserMovesThemAtOnce()
    {
        using var app = await AppSession.StartLoggedInAsync(cash: 100);
        // Buying ten tokens of id 101 takes 25.00 of the 100. The token combo below then has
        // exactly one holding, which Single selects.
        await BuyAsync(app.Api, tokenId: 101, tokens: 10);               // 25.00
        var receiverEmail = BackendFixture.NewEmail();
        var receiver = await BackendFixture.NewUserAsync(receiverEmail);
        await AddRecipientAsync(app.Api, receiverEmail);

        await OpenTransferPageAsync(app);
        var tokens = await app.Named<SfComboBox>("cmbTokens");
        await app.Do(() => tokens.SelectedItem = tokens.ItemsSource.Cast<TokenHoldingListViewModel>().Single());
        var amount = await app.Named<RangeSliderControl>("tokenRangeSlider");
        // One click on the slider's plus button sets the amount, and the asserts expect that
        // amount to be 2 tokens.
        await app.Do(() => amount.FindByName<ImageButton>("plusButton").SendClicked());
        await PickRecipientAsync(app, receiverEmail);
        await ContinueAndConfirmAsync(app, fee: "$0.50 USD");

        var sender = await BackendFixture.FinancialsAsync(app.Api);
        // Worked numbers: 10 − 2 = 8 tokens are left, and 100 − 25.00 − 0.50 fee = 74.50 cash. The
        // receiver, who is already registered, holds the 2 tokens at once.
        Assert.Equal((8m, 74.50m), (sender.Tokens.Single().NumberOfTokensHeld, sender.InvestorCashOnHandModel.CashOnHand));
        Assert.Equal(2m, (await BackendFixture.FinancialsAsync(receiver)).Tokens.Single().NumberOfTokensHeld);
    }

    [Fact]
    public async Task TransferFundsToSomeoneUnregisteredWaitsUntilTheyRegister()
    {
        using var app = await AppSession.StartLoggedInAsync(cash: 500);
        var receiverEmail = BackendFixture.NewEmail();
        await AddRecipientAsync(app.Api, receiverEmail);

        await OpenTransferPageAsync(app);
        await ChooseFundsAsync(app);                                      // 100.00 at least
        await PickRecipientAsync(app, receiverEmail);
        await ContinueAndConfirmAsync(app, fee: "$2.00 USD");

        var sender = await BackendFixture.FinancialsAsync(app.Api);
        // The 2.00 fee leaves at once (500 − 2 = 498), while the 100 is held as a pending debit
        // because the receiver has no account yet.
        Assert.Equal((498m, 100m), (sender.InvestorCashOnHandModel.CashOnHand, sender.PendingCashDebits));
        // Registering the receiver's e-mail completes the pending transfer: the receiver gets 100
        // and the sender drops to 498 − 100 = 398.
        var receiver = await BackendFixture.NewUserAsync(receiverEmail);
        Assert.Equal(100m, (await BackendFixture.FinancialsAsync(receiver)).InvestorCashOnHandModel.CashOnHand);
        Assert.Equal(398m, (await BackendFixture.FinancialsAsync(app.Api)).InvestorCashOnHandModel.CashOnHand);
    }

    [Fact]
    public async Task TooLittleCashForTheAmountAndFeeSaysHowMuchIsMissing()
    {
        using var app = await AppSession.StartLoggedInAsync(cash: 50);
        var receiverEmail = BackendFixture.NewEmail();
        await AddRecipientAsync(app.Api, receiverEmail);
        await OpenTransferPageAsync(app);
        await ChooseFundsAsync(app);                                      // all 50.00, and a fee of 2.00
        await PickRecipientAsync(app, receiverEmail);

        // Only Continue is tapped here, not the confirm helper, because the test expects the
        // shortfall alert to appear instead of a confirmation.
        await app.Tap("General_00127");

        // All 50 plus the 2.00 fee needs 52, so 2.00 is missing. The alert wraps that sum between
        // two localized texts, and the page and the 50 cash stay as they were.
        Assert.Equal($"{AppSession.Text("General_00138")} $2.00 USD {AppSession.Text("General_00139")}", app.LastAlert);
        await app.OnPage<TransferPage>();
        Assert.Equal(50m, (await BackendFixture.FinancialsAsync(app.Api)).InvestorCashOnHandModel.CashOnHand);
    }

    [Fact]
    public async Task AddANewRecipientFromTheListChoosesIt()
    {
        using var app = await AppSession.StartLoggedInAsync();
        // One recipient is already saved through the API, so the check below shows that the new
        // one, not the existing one, ends up selected.
        await AddRecipientAsync(app.Api, BackendFixture.NewEmail());
        await OpenNewRecipientPageAsync(app);

        var email = ShortEmail();
        await FillRecipientAsync(app, email, "ann", "lee");
        await app.Tap("General_00113");

        await app.OnPage<RecipientSelectListPage>();
        var list = await app.Named<SfListView>("listViewRecipients");
        Assert.Equal(email, ((InvestorTransferRecipientModel)list.SelectedItem).Email);
        var added = (await app.Api.GetInvestorTransferRecipientsAsync()).ReturnedData.Single(r => r.Email == email);
        // Names typed in lower case come back capitalized, and the e-mail radio button chosen in
        // the form yields the Email preference.
        Assert.Equal(("Ann", "Lee", NotificationPreferenceType.Email), (added.FirstName, added.LastName, added.NotificationPreferenceType));
    }

    [Fact]
    public async Task AddRecipientWithoutNamesAsksForThem()
    {
        using var app = await AppSession.StartLoggedInAsync();
        await OpenNewRecipientPageAsync(app);

        await FillRecipientAsync(app, ShortEmail(), "", "");
        await app.Tap("General_00113");

        // Blank names are refused with an alert; the form stays open and nothing reaches the
        // recipient list.
        Assert.Equal(AppSession.Text("General_00103"), app.LastAlert);
        await app.OnPage<CreateEditRecipientPage>();
        Assert.Empty((await app.Api.GetInvestorTransferRecipientsAsync()).ReturnedData);
    }

    [Fact]
    public async Task ARecipientTheServerRefusesKeepsTheFormOpen()
    {
        using var app = await AppSession.StartLoggedInAsync();
        await OpenNewRecipientPageAsync(app);

        // This e-mail has no domain suffix. The alert expected here differs from the missing-names
        // one.
        await FillRecipientAsync(app, "jane.doe@example", "Jane", "Doe");
        await app.Tap("General_00113");

        Assert.Equal(AppSession.Text("General_00104"), app.LastAlert);
        await app.OnPage<CreateEditRecipientPage>();
        // The first text-keyboard Entry is the first-name field, the same one FillRecipientAsync
        // types into first. If it still holds "Jane", the form kept its input after the refusal.
        Assert.Equal("Jane", (await app.Elements()).OfType<Entry>().First(e => e.Keyboard == Keyboard.Text).Text);
        Assert.Empty((await app.Api.GetInvestorTransferRecipientsAsync()).ReturnedData);
    }

    /// <summary>The wallet tab, then its transfer button.</summary>
    private static async Task OpenTransferPageAsync(AppSession app)
    {
        // Setting the shell's current section by route selects the wallet tab directly.
        await app.Do(() =>
        {
            var tabs = Shell.Current.CurrentItem;
            tabs.CurrentItem = tabs.Items.First(s => s.CurrentItem.Route == "WalletPage");
        });
        var wallet = await app.OnPage<WalletHomePage>();
        // The transfer button is looked for only after the wallet view model stops reporting busy.
        await app.Phone.WaitUntil(() => !((WalletPageViewModel)wallet.BindingContext).ShowBusyIndicator);
        // The button shows its localized text in upper case, so the lookup upper-cases the
        // resource text to match.
        await app.Tap(await app.Find<SfButton>(b => b.Text == AppSession.Text("WalletPage_01507").ToUpper()));
        await app.OnPage<TransferPage>();
    }

    private static async Task ChooseFundsAsync(AppSession app)
    {
        var transferType = await app.Named<SfSegmentedControl>("segmentedTransferType");
        // Index 1 of the transfer-type segments is the choice the funds tests use. The token test
        // leaves the segment untouched and works with the token combo instead.
        await app.Do(() => transferType.SelectedIndex = 1);
    }

    /// <summary>Taps the transfer page's recipient box and picks the recipient from the list.</summary>
    private static async Task PickRecipientAsync(AppSession app, string email)
    {
        await app.TapGesture(await app.Named<GeneralSelectViewControl>("selectRecipentControl"));
        await app.OnPage<RecipientSelectListPage>();
        var list = await app.Named<SfListView>("listViewRecipients");
        // Single fails if the list has no recipient with this e-mail, or more than one; each test
        // guards against this by using a fresh address.
        await app.Do(() => list.TapItem(list.ItemsSource.Cast<InvestorTransferRecipientModel>().Single(r => r.Email == email)));
        await app.Tap("General_00117");
        await app.OnPage<TransferPage>();
    }

    /// <summary>Continue, the confirmation with the fee, confirm, the initiated popup closed: back on the wallet.</summary>
    private static async Task ContinueAndConfirmAsync(AppSession app, string fee)
    {
        await app.Tap("General_00127");
        // The confirmation shows the fee as a span of formatted text. Matching a span's exact
        // text, such as "$0.50 USD", is how the fee gets checked.
        await app.Find<Label>(l => l.FormattedText?.Spans.Any(s => s.Text == fee) == true);
        await app.Tap("General_00113");
        // Waiting for this label shows the transfer went through before the popup is closed and
        // the wallet page is awaited.
        await app.Find<Label>(l => l.Text == AppSession.Text("WalletPage_01559"));
        await app.Tap("General_00110");
        await app.OnPage<WalletHomePage>();
    }

    /// <summary>The transfer page, its recipient box, the list's "add new".</summary>
    private static async Task OpenNewRecipientPageAsync(AppSession app)
    {
        await OpenTransferPageAsync(app);
        await app.TapGesture(await app.Named<GeneralSelectViewControl>("selectRecipentControl"));
        await app.OnPage<RecipientSelectListPage>();
        await app.Tap("General_00118");
        var page = await app.OnPage<CreateEditRecipientPage>();
        // Filling starts only once the page's view model stops showing busy.
        await app.Phone.WaitUntil(() => !((CreateRecipientPageModel)page.BindingContext).ShowBusyIndicator);
    }

    /// <summary>On the new-recipient page: e-mail as the user name, the e-mail, Canada, the names.</summary>
    private static async Task FillRecipientAsync(AppSession app, string email, string firstName, string lastName)
    {
        var userName = await app.Named<UserNameEntryControl>("userNameEntryControl");
        // Checking rbEmail picks the e-mail as the recipient's user name before the address is
        // typed.
        await app.Do(() => userName.FindByName<SfRadioButton>("rbEmail").IsChecked = true);
        await app.Type(userName.FindByName<Entry>("emailEdit"), email);
        var country = userName.FindByName<SfComboBox>("cmbCountry");
        // The country is matched by the code "CA" with First, so a single Canada entry is enough.
        await app.Do(() => country.SelectedItem = country.ItemsSource.Cast<CountryModel>().First(c => c.Code == "CA"));
        // Text-keyboard entries are gathered in page order, and the first two are taken as first
        // and last name. An extra text entry placed before them would shift both.
        var names = (await app.Elements()).OfType<Entry>().Where(e => e.Keyboard == Keyboard.Text).ToList();
        await app.Type(names[0], firstName);
        await app.Type(names[1], lastName);
    }

    /// <summary>An e-mail address within the 40 characters that the recipient page takes.</summary>
    private static string ShortEmail() => $"r{Guid.NewGuid():N}"[..16] + "@example.com";

    /// <summary>
    /// Buys through the API as setup. A null ReturnedData fails the test here rather than later, in
    /// the UI steps.
    /// </summary>
    private static async Task BuyAsync(RestAPIService api, int tokenId, decimal tokens) =>
        Assert.NotNull((await api.BuySellTokenSync(new InvestorTransactionInitiateModel
        {
            InvestorTransactionTypeCode = InvestorTransactionTypeCode.BUY_TOKEN, TokenId = tokenId, NumOfTokens = tokens
        })).ReturnedData);

    /// <summary>
    /// Saves a recipient directly, with the names Bo Ng, country id 1 and the Email preference, so
    /// the UI steps only need to pick it by e-mail.
    /// </summary>
    private static async Task AddRecipientAsync(RestAPIService api, string email) =>
        Assert.NotNull((await api.CreateInvestorTransferRecipientAsync(new InvestorTransferRecipientModel
        {
            CountryId = 1, Email = email, PhoneNumber = "", NotificationPreferenceType = NotificationPreferenceType.Email,
            FirstName = "Bo", LastName = "Ng", IsActive = true
        })).ReturnedData);
}
