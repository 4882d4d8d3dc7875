/*
 * Drives the investor app's deposit and payment-card flows end to end: each test starts a
 * logged-in AppSession, moves through pages by tapping controls found by type, name or text key,
 * and then checks what the phone shows, the last alert and the backend state read through app.Api
 * or BackendFixture. ChooseMethodAsync walks from the wallet to the method list and is the entry
 * point of every deposit test and of OpenNewCardFormAsync. The other helpers act on the page that
 * is already open and expect to be called in the navigation order the tests use. The Collection
 * attribute puts the class in BackendCollection, so xUnit does not run it in parallel with other
 * classes of that collection.
 */
using QuabeTo.Apps.Investor.Views;
using QuabeTo.Apps.Investor.Views.Controls;
using QuabeTo.Common.Entities.Models;
using QuabeTo.Tests.Backend;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Inputs;
using Syncfusion.Maui.ListView;
using Syncfusion.Maui.Sliders;
using static QuabeTo.Common.Utils.Enums;

namespace QuabeTo.Tests.Jobs;

/// <summary>Deposit by card, crypto, Interac e-Transfer, wire or PayPal; add and edit a payment card.</summary>
[Collection(BackendCollection.Name)]
public class DepositJobs
{
    [Fact]
    public async Task ChoosingAMethodOfTheUsersCountryOpensItsDepositPage()
    {
        using var app = await AppSession.StartLoggedInAsync();

        // The codes come back in list order, so the assertion below also checks the order the app
        // shows them in.
        var methods = await ChooseMethodAsync(app, PaymentTypeCode.WIRETRANSFER);

        await app.OnPage<WireTransferDepositPage>();
        Assert.Equal(["CARD", "INTERACETRANSFER", "WIRETRANSFER", "PAYPAL", "USDCETH"], methods);
    }

    [Fact]
    public async Task AMethodLockedAfterFailedDepositsOpensNoPage()
    {
        using var app = await AppSession.StartLoggedInAsync();
        // One reference number is reused for every attempt; each attempt names card id 999999, so
        // each one fails and adds to the count of failed card deposits.
        var reference = (await app.Api.GenerateTransactionReferenceNumberAsync()).ReturnedData;
        for (int i = 0; i < QuabeTo.Common.Utils.Constants.MAX_PAYMENT_TYPE_FAILS; i++)     // deposits by a card the user doesn't have
            await app.Api.InitiateDepositAsync(new InvestorTransactionInitiateModel
            {
                InvestorTransactionTypeCode = InvestorTransactionTypeCode.ACC_FUNDS_DEP, PaymentTypeCode = PaymentTypeCode.CARD, PaymentCardId = 999999, Amount = 100, ReferenceNumber = reference
            });

        await ChooseMethodAsync(app, PaymentTypeCode.CARD);

        // The alert comes after the tap, so the test waits for it instead of reading LastAlert
        // once; the app then stays on the wallet and opens no card page.
        await app.Phone.WaitUntil(() => app.LastAlert == AppSession.Text("DepositGeneral_04309"));
        await app.OnPage<WalletHomePage>();
    }

    [Fact]
    public async Task DepositByCardCreditsTheCashAtOnce()
    {
        // The account starts with 100 in cash, so a 300 card deposit should bring it to exactly
        // 400.
        using var app = await AppSession.StartLoggedInAsync(cash: 100);
        await ChooseMethodAsync(app, PaymentTypeCode.CARD);
        await app.OnPage<CardDepositPage>();

        await PickTheCardAsync(app);
        await SetAmountAsync(app, 300);
        await app.Tap("General_00113");

        await Shows(app, AppSession.Text("DepositGeneral_04311"));
        // 100 at the start plus 300 deposited gives 400, read straight from the backend before the
        // wallet page is checked.
        Assert.Equal(400, (await BackendFixture.FinancialsAsync(app.Api)).InvestorCashOnHandModel.CashOnHand);
        await app.Tap("General_00110");
        await app.OnPage<WalletHomePage>();
        await Shows(app, "$400.00");
    }

    [Fact]
    public async Task ACardDepositOverTheLimitLeftIsRefused()
    {
        using var app = await AppSession.StartLoggedInAsync(cash: 100);
        await ChooseMethodAsync(app, PaymentTypeCode.CARD);
        await app.OnPage<CardDepositPage>();
        await PickTheCardAsync(app);
        // The amount is set before the other deposit lands, so the app's view of the remaining
        // limit is out of date when the request is sent.
        await SetAmountAsync(app, 3000);

        await BackendFixture.DepositByCardAsync(app.Api, 2000);     // meanwhile, from another device
        await app.Tap("General_00113");

        Assert.Equal(AppSession.Text("DepositGeneral_04303"), app.LastAlert);
        // Only the other device's 2000 was credited: 100 + 2000 = 2100, and the 3000 from this
        // phone was refused.
        Assert.Equal(2100, (await BackendFixture.FinancialsAsync(app.Api)).InvestorCashOnHandModel.CashOnHand);
    }

    [Theory]
    [InlineData(PaymentTypeCode.USDCETH, typeof(CryptoDepositPage), "0x4e6f742d612d7265616c2d77616c6c6574000001")]
    [InlineData(PaymentTypeCode.INTERACETRANSFER, typeof(InteracETransferDepositPage), "deposits@investor.example.com")]
    [InlineData(PaymentTypeCode.WIRETRANSFER, typeof(WireTransferDepositPage), "1002003004")]
    [InlineData(PaymentTypeCode.PAYPAL, typeof(PayPalDepositPage), "https://www.paypal.example.com/pay/investor-services")]
    public async Task DepositByTransferShowsTheAccountAndIsRecordedPending(PaymentTypeCode code, Type page, string receivingAccount)
    {
        using var app = await AppSession.StartLoggedInAsync();
        await ChooseMethodAsync(app, code);
        // The page type arrives as a runtime Type, so the generic OnPage<T> cannot be used and the
        // check is made with IsInstanceOfType.
        await app.Phone.WaitUntil(() => page.IsInstanceOfType(app.Phone.CurrentPage));
        // Waiting for idle lets the page fill its labels before Shows searches them.
        await app.Phone.WaitForIdle();

        await Shows(app, receivingAccount);
        if (code == PaymentTypeCode.USDCETH)
            await Shows(app, AppSession.Text("DepositCryptoPage_04702") + ": $1.00");   // the exchange rate, in English's own culture
        // Shows matches a substring, so only the "TX" start of the reference number is checked,
        // not the whole number.
        await Shows(app, AppSession.Text("DepositGeneral_04312") + ": TX");     // the reference number the backend gave
        await SetAmountAsync(app, 250);
        await app.Tap("General_00113");

        await Shows(app, AppSession.Text("DepositGeneral_04310"));
        var financials = await BackendFixture.FinancialsAsync(app.Api);     // pending: not credited, counted against the limit
        // A pending deposit credits nothing yet, but it lowers what is left of the limit: 5000 −
        // 250 = 4750.
        Assert.Equal((0m, 5000m - 250m), (financials.InvestorCashOnHandModel.CashOnHand, financials.GetMaxTxAmount("ACC_FUNDS_DEP")));
    }

    [Theory]
    [InlineData(PaymentTypeCode.INTERACETRANSFER, typeof(InteracETransferDepositPage))]
    [InlineData(PaymentTypeCode.WIRETRANSFER, typeof(WireTransferDepositPage))]
    [InlineData(PaymentTypeCode.PAYPAL, typeof(PayPalDepositPage))]
    public async Task ADepositByTransferThatNeverReachesTheBackendIsShownAsFailed(PaymentTypeCode code, Type page)
    {
        using var app = await AppSession.StartLoggedInAsync();
        await ChooseMethodAsync(app, code);
        await app.Phone.WaitUntil(() => page.IsInstanceOfType(app.Phone.CurrentPage));
        await app.Phone.WaitForIdle();
        await SetAmountAsync(app, 250);

        // The session ends (the password changed on another device), so the deposit request fails.
        await app.Api.UpdateUserPasswordAsync(new ChangeUserPasswordModel { CurrentPassword = BackendFixture.Password, NewPassword = "Changed#456" });
        // The tap sends the deposit with a session that no longer holds, so the request fails.
        await app.Tap("General_00113");

        Assert.Equal(AppSession.Text("General_00104"), app.LastAlert);
        // A failed request leaves the user on the same deposit page.
        Assert.True(page.IsInstanceOfType(await app.Page()));
    }

    [Fact]
    public async Task PayPalsLinkOpensInTheBrowser()
    {
        using var app = await AppSession.StartLoggedInAsync();
        await ChooseMethodAsync(app, PaymentTypeCode.PAYPAL);
        await app.OnPage<PayPalDepositPage>();

        await app.Tap("DepositPayPalPage_05202");

        // Single also asserts that exactly one browser request was made.
        Assert.Equal("https://www.paypal.example.com/pay/investor-services", app.Phone.BrowserRequests.Single().ToString());
    }

    [Fact]
    public async Task AddACardWithANewBillingAddressReturnsWithTheCardChosen()
    {
        using var app = await AppSession.StartLoggedInAsync();
        await OpenNewCardFormAsync(app);

        await FillCardAsync(app, "5555 5555 5555 4444", "12/30", "321");
        await app.TapGesture(await app.Named<AddressCompactViewControl>("billingAddressViewControl"));
        await app.OnPage<AddressSelectListPage>();
        // Within takes the first Button inside the add-new control, so the tap reaches the button
        // and not its container.
        await app.Tap(await Within<Button>(app, await app.Find<AddNewButtonControl>()));
        await AddAddressInOttawaAsync(app);
        await app.OnPage<AddressSelectListPage>();
        await app.Tap("General_00113");
        await app.OnPage<CreateEditPaymentCardPage>();
        await app.Tap("General_00113");
        await app.OnPage<PaymentCardSelectListPage>();
        await app.Tap("General_00117");

        await app.OnPage<CardDepositPage>();
        var card = (await app.Api.GetUserPaymentCardsAsync()).ReturnedData.Single();
        Assert.Equal(("Ann Lee", "MASTERCARD", "Ottawa"), (card.NameOnCard, card.PaymentCardType.Code, card.BillingAddress.City));
        // The label on the deposit page must match the card stored on the backend, which shows
        // that the new card came back already chosen.
        Assert.Equal(card.CardDisplayLabel, (await app.Named<PaymentCardCompactViewControl>("paymentCardViewControl")).CardDisplayLabel);
    }

    [Fact]
    public async Task ACardExpiringInMonth13IsNotAdded()
    {
        using var app = await AppSession.StartLoggedInAsync();
        await OpenNewCardFormAsync(app);

        // Month 13 is outside 1 to 12, so the form must refuse the expiry.
        await FillCardAsync(app, "4111 1111 1111 1111", "13/30", "123");
        await app.Tap("General_00113");

        Assert.Equal(AppSession.Text("General_00103"), app.LastAlert);
        // Find waits until some input layout shows the expiry error text, not just any error.
        await app.Find<SfTextInputLayout>(l => l.HasError && l.ErrorText == AppSession.Text("WalletPage_01550"));
        // Nothing may reach the backend when the form is refused.
        Assert.Empty((await app.Api.GetUserPaymentCardsAsync()).ReturnedData);
    }

    [Fact]
    public async Task EditACardFromTheSettings()
    {
        using var app = await AppSession.StartLoggedInAsync();
        var address = (await app.Api.GetInvestorAddressesAsync()).ReturnedData.Single();
        // The card is created through the API, so the settings list has exactly one card to open.
        await app.Api.CreatePaymentCardAsync(new PaymentCardModel
        {
            PaymentCardTypeId = 2, CardNumber = "4111 1111 1111 1111", NameOnCard = "Ann Lee", ExpMonth = 3, ExpYear = 30, SecurityCode = "123", BillingAddressId = address.Id
        });
        await app.OpenTab<SettingsPage>("SettingsPage");
        await app.TapGesture(await app.Find<Label>(l => l.Text == AppSession.Text("WalletPage_01551")));
        await app.OnPage<PaymentCardsListPage>();
        // Taps the first button inside the first card view on the list.
        await app.Tap(await Within<Button>(app, await app.Find<PaymentCardViewControl>()));
        await app.OnPage<CreateEditPaymentCardPage>();
        // ExpMonth 3 and ExpYear 30 are shown as "03/30", so the form pads the month to two
        // digits.
        Assert.Equal(("4111 1111 1111 1111", "03/30"), ((await app.Named<Entry>("cardNumberEdit")).Text, (await app.Named<Entry>("expDateEdit")).Text));

        await app.Type(await app.Named<Entry>("nameOnCardEdit"), "Ann B. Lee");
        await app.Tap("General_00113");

        await app.OnPage<PaymentCardsListPage>();
        Assert.Equal("Ann B. Lee", (await app.Api.GetUserPaymentCardsAsync()).ReturnedData.Single().NameOnCard);
    }

    /// <summary>Opens the wallet tab, presses "deposit" and taps the method on the list; returns the codes listed.</summary>
    private static async Task<List<string>> ChooseMethodAsync(AppSession app, PaymentTypeCode code)
    {
        await app.OpenTab<WalletHomePage>("WalletPage");
        // Compares ignoring case, so the button still matches if it shows the text in another
        // casing.
        await app.Tap(await app.Find<Button>(b => string.Equals(b.Text, AppSession.Text("WalletPage_01505"), StringComparison.OrdinalIgnoreCase)));
        await app.OnPage<SelectPaymentTypeListPage>();
        var list = await app.Named<SfListView>("listViewPaymentTypes");
        List<PaymentTypeModel> methods = null;
        // The assignment inside the lambda keeps the last list read; a null ItemsSource gives a
        // null count, which is not > 0, so the wait goes on until items exist.
        await app.Phone.WaitUntil(() => (methods = list.ItemsSource?.Cast<PaymentTypeModel>().ToList())?.Count > 0);
        // First throws if the code is not offered in the list, and the test then fails here.
        await app.Do(() => list.TapItem(methods.First(p => p.Code == code.ToString())));
        return methods.Select(p => p.Code).ToList();
    }

    /// <summary>On the card deposit page: taps "select a card", taps the user's card and presses "select".</summary>
    private static async Task PickTheCardAsync(AppSession app)
    {
        await app.TapGesture(await app.Named<GeneralSelectViewControl>("selectCardViewControl"));
        await app.OnPage<PaymentCardSelectListPage>();
        var list = await app.Named<SfListView>("listViewPaymentCards");
        // Single requires the user to have exactly one card; with zero or several it throws.
        await app.Do(() => list.TapItem(list.ItemsSource.Cast<PaymentCardModel>().Single()));
        await app.Tap("General_00117");
        await app.OnPage<CardDepositPage>();
    }

    /// <summary>From the wallet: deposit by card, "select a card", "add new"; waits for the card form.</summary>
    private static async Task OpenNewCardFormAsync(AppSession app)
    {
        // Card is chosen so that the card deposit page, with its card selector, leads to the card
        // form.
        await ChooseMethodAsync(app, PaymentTypeCode.CARD);
        await app.OnPage<CardDepositPage>();
        await app.TapGesture(await app.Named<GeneralSelectViewControl>("selectCardViewControl"));
        await app.OnPage<PaymentCardSelectListPage>();
        await app.Tap(await Within<Button>(app, await app.Find<AddNewButtonControl>()));
        await app.OnPage<CreateEditPaymentCardPage>();
    }

    private static async Task FillCardAsync(AppSession app, string number, string expiry, string securityCode)
    {
        // Fields are typed in this order: number, then expiry, then security code.
        await app.Type(await app.Named<Entry>("cardNumberEdit"), number);
        await app.Type(await app.Named<Entry>("expDateEdit"), expiry);
        await app.Type(await app.Named<Entry>("secCodeEdit"), securityCode);
    }

    /// <summary>On the new address page: picks Canada and its first state, types the rest and confirms.</summary>
    private static async Task AddAddressInOttawaAsync(AppSession app)
    {
        await app.OnPage<CreateEditAddressPage>();
        var form = await app.Named<AddressEditControl>("addressEditControl");
        // The local function looks up controls by name inside the address form, not on the whole
        // page.
        T Field<T>(string name) => form.FindByName<T>(name);
        var country = await app.Phone.Run(() => Field<SfComboBox>("cmbCountry"));
        // Throws unless the country list holds an entry with code "CA".
        await app.Do(() => country.SelectedItem = ((IEnumerable<CountryModel>)country.ItemsSource).First(c => c.Code == "CA"));
        var state = await app.Phone.Run(() => Field<SfComboBox>("cmbState"));
        // The state list is null or empty until it is filled, so the wait comes first; First on an
        // empty list would throw.
        await app.Phone.WaitUntil(() => ((IEnumerable<StateModel>)state.ItemsSource)?.Any() == true);
        await app.Do(() => state.SelectedItem = ((IEnumerable<StateModel>)state.ItemsSource).First());
        await app.Type(await app.Phone.Run(() => Field<Entry>("cityEdit")), "Ottawa");
        await app.Type(await app.Phone.Run(() => Field<Entry>("streetAddressEdit")), "2 Elgin St");
        await app.Type(await app.Phone.Run(() => Field<Entry>("zipCodeEdit")), "K1P 5W1");
        // Confirms the address form, and the caller then expects to be back on the address list.
        await app.Tap("General_00113");
    }

    /// <summary>Drags the amount slider to the amount.</summary>
    private static async Task SetAmountAsync(AppSession app, double amount)
    {
        // Takes the first slider on the page, so each deposit page is assumed to have exactly one
        // amount slider.
        var slider = await app.Find<SfSlider>();
        // The value is set directly on the UI thread through Do, without a drag gesture.
        await app.Do(() => slider.Value = amount);
    }

    /// <summary>Waits until a label on the page (or an open popup) shows the text.</summary>
    private static Task Shows(AppSession app, string text) =>
        app.Find<Label>(l => (l.Text ?? l.FormattedText?.ToString())?.Contains(text) == true);

    /// <summary>
    /// Searches the descendants of root only; First throws if none of them has type T.
    /// </summary>
    private static Task<T> Within<T>(AppSession app, Element root) where T : Element =>
        app.Phone.Run(() => AppSession.Descendants(root).OfType<T>().First());
}
