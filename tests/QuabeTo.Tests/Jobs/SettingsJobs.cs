/*
 * Drives the investor app's Settings tab end to end against a running backend, using one fresh
 * logged-in AppSession per test. Each test reaches a page through TapRow or one of the Open
 * helpers, works controls found by name, hint or resource text, then checks the alert, the page it
 * lands on and the data read back through app.Api. Addresses, cards and recipients are created
 * straight through RestAPIService before the UI opens, so each list starts with a known count.
 * Swipe deletions share DeleteByConfirmedSwipeAsync, which depends on the answer queued for the
 * next dialog. Membership in the backend collection makes xUnit run these tests one at a time with
 * the other tests of that collection.
 */
using System.Globalization;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.Services;
using QuabeTo.Apps.Investor.Views;
using QuabeTo.Apps.Investor.Views.Controls;
using QuabeTo.Common.Entities.Models;
using QuabeTo.Tests.Backend;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Inputs;
using Syncfusion.Maui.ListView;
using static QuabeTo.Common.Utils.Enums;

namespace QuabeTo.Tests.Jobs;

/// <summary>The Settings tab: the user shown, profile, password, language, addresses, saved cards and recipients.</summary>
[Collection(BackendCollection.Name)]
public class SettingsJobs
{
    [Fact]
    public async Task SettingsShowsTheUserAndEachRowOpensItsPage()
    {
        using var app = await AppSession.StartLoggedInAsync();
        await app.OpenTab<SettingsPage>("SettingsPage");

        // The seeded user is Ann Lee, so the avatar must show the initials AL; the two Find calls
        // serve as checks that the name and the session's email are shown as labels.
        Assert.Equal("AL", (await app.Find<SfAvatarView>()).AvatarName);
        await app.Find<Label>(l => l.Text == "Ann Lee");
        await app.Find<Label>(l => l.Text == app.UserEmail);
        // Each pair maps a row's resource key to the page type that row must open; the loop taps
        // the row, waits for that exact page type, and comes back before the next row.
        foreach (var (row, page) in new[]
        {
            ("SetupPage_01704", typeof(LanguagePage)), ("SetupPage_01705", typeof(SecurityPage)), ("SetupPage_01703", typeof(ProfilePage)),
            ("WalletPage_01551", typeof(PaymentCardsListPage)), ("SetupPage_01737", typeof(RecipientsListPage)),
            ("SetupPage_01735", typeof(BankAccountsListPage)), ("SetupPage_01736", typeof(CryptoWalletsListPage)), ("SetupPage_01739", typeof(AddressesListPage)),
        })
        {
            await TapRow(app, row);
            await app.Phone.WaitUntil(() => app.Phone.CurrentPage.GetType() == page);
            // Pops the opened page off Shell's navigation stack; OnPage then confirms Settings is
            // current again, so the next TapRow searches the Settings rows.
            await app.Do(() => Shell.Current.Navigation.PopAsync());
            await app.OnPage<SettingsPage>();
        }
    }

    [Fact]
    public async Task ProfileChangesAreSavedOnTheBackend()
    {
        using var app = await AppSession.StartLoggedInAsync();
        var address = await OpenProfileAsync(app);
        // Field finds the entry by its input layout's hint text; key _00404 is the first-name
        // field, as the seeded value Ann read on the next line confirms.
        var firstName = await Field(app, "RegisterPagesBaseRegistrationViewModel_00404");
        // Checks the seeded profile before editing: first name Ann and an address in Canada,
        // Ontario, Toronto. SelectedState uses ?. so a missing state compares as null instead of
        // throwing.
        Assert.Equal(("Ann", "Canada", "Ontario", "Toronto"), await app.Phone.Run(() => (firstName.Text, address.SelectedCountry.Name, address.SelectedState?.Name, address.City)));

        await app.Type(firstName, "Bea");
        await app.Type(await Field(app, "RegisterPagesBaseRegistrationViewModel_00405"), "Kim");
        await app.Type(await app.Named<SfMaskedEntry>("phoneNumberEdit"), "2125550123");
        // Country and state are chosen by setting SelectedItem on the combo boxes directly, not by
        // opening their drop-downs.
        var (country, state) = await app.Phone.Run(() => (address.FindByName<SfComboBox>("cmbCountry"), address.FindByName<SfComboBox>("cmbState")));
        await app.Do(() => country.SelectedItem = address.Countries.Single(c => c.Code == "US"));
        // Changing the country to the United States reloads the states; waiting for states of
        // country 2 keeps the Single below from running against the previous country's list and
        // throwing.
        await app.Phone.WaitUntil(() => address.States.Any(s => s.CountryId == 2));
        await app.Do(() => state.SelectedItem = address.States.Single(s => s.Name == "New York"));
        await app.Type(address.FindByName<Entry>("streetAddressEdit"), "5 Broadway");
        await app.Type(address.FindByName<Entry>("cityEdit"), "New York");
        await app.Type(address.FindByName<Entry>("zipCodeEdit"), "10004");
        // The General_00113 tap submits the form; everything after it checks what was saved.
        await app.Tap("General_00113");

        // A saved profile shows the General_00108 alert and returns to Settings; the backend read
        // then proves each field reached the server, with the United States stored as country 2
        // and New York as state 11.
        Assert.Equal(AppSession.Text("General_00108"), app.LastAlert);
        await app.OnPage<SettingsPage>();
        var user = (await app.Api.GetUserRegistrationDataAsync()).ReturnedData;
        Assert.Equal(("Bea", "Kim", "2125550123", 2), (user.FirstName, user.LastName, user.PhoneNumber, user.CountryId));
        Assert.Equal(("5 Broadway", "New York", "10004", 11), (user.Address.StreetAddress, user.Address.City, user.Address.ZipCode, user.Address.StateId));
    }

    [Fact]
    public async Task ProfileWithAClearedFirstNameIsRefused()
    {
        using var app = await AppSession.StartLoggedInAsync();
        await OpenProfileAsync(app);

        // Typing an empty string clears the seeded first name before submitting.
        await app.Type(await Field(app, "RegisterPagesBaseRegistrationViewModel_00404"), "");
        await app.Tap("General_00113");

        // The empty first name is refused in the app: the General_00103 alert shows, the profile
        // page stays open and the backend still holds Ann.
        Assert.Equal(AppSession.Text("General_00103"), app.LastAlert);
        await app.OnPage<ProfilePage>();
        Assert.Equal("Ann", (await app.Api.GetUserRegistrationDataAsync()).ReturnedData.FirstName);
    }

    [Fact]
    public async Task NewPasswordSendsBackToLoginAndLogsIn()
    {
        using var app = await AppSession.StartLoggedInAsync();
        await OpenSecurityAsync(app);

        // BackendFixture.Password is the account's current password; Better#456 is typed into both
        // new-password fields.
        await ChangePasswordAsync(app, BackendFixture.Password, "Better#456");

        Assert.Equal(AppSession.Text("General_00108"), app.LastAlert);
        // After the General_00108 alert the app is back at login, so logging in with the new
        // password and reaching HomePage proves the backend stored it.
        await app.LogInAsync(app.UserEmail, "Better#456");
        await app.OnPage<HomePage>();
    }

    [Fact]
    public async Task PasswordWithoutADigitOrWithAWrongCurrentOneIsRefused()
    {
        using var app = await AppSession.StartLoggedInAsync();
        await OpenSecurityAsync(app);

        // Better#abc has no digit, and the app refuses it with the General_00103 alert.
        await ChangePasswordAsync(app, BackendFixture.Password, "Better#abc");
        Assert.Equal(AppSession.Text("General_00103"), app.LastAlert);

        // The dialog count taken here lets the next step prove that a wrong current password adds
        // no dialog at all.
        var alerts = app.Dialogs.Count;
        await ChangePasswordAsync(app, "Wrong#123", "Better#456");
        await app.OnPage<SecurityPage>();
        Assert.Equal(alerts, app.Dialogs.Count);
        // Logging in straight on the backend with the original password shows that neither refused
        // attempt changed it.
        Assert.True((await BackendFixture.LoginAsync(app.UserEmail, BackendFixture.Password)).ReturnedData.IsSuccessfullLogon);
    }

    [Fact]
    public async Task ForgotPasswordOpensTheClientPortal()
    {
        using var app = await AppSession.StartLoggedInAsync();
        await OpenSecurityAsync(app);

        // After btn_ForgotPassword the LoginPage_00207 control must be tapped too; the check below
        // then looks for the portal's forgot-password path among the URIs the phone was asked to
        // open.
        await app.Tap(await app.Named<Button>("btn_ForgotPassword"));
        await app.Tap("LoginPage_00207");

        Assert.Contains(app.Phone.BrowserRequests, u => u.AbsolutePath == "/Identity/Account/ForgotPassword");
    }

    [Fact]
    public async Task ChosenLanguageIsTheAppsAndTheUsers()
    {
        using var app = await AppSession.StartLoggedInAsync();
        await app.OpenTab<SettingsPage>("SettingsPage");
        await TapRow(app, "SetupPage_01704");
        await app.OnPage<LanguagePage>();

        // Language buttons carry their culture code in ClassId, so vi picks Vietnamese.
        var vietnamese = await app.Find<SfRadioButton>(b => b.ClassId == "vi");
        await app.Do(() => vietnamese.IsChecked = true);
        await app.Tap("General_00113");

        await app.OnPage<SettingsPage>();
        // The choice must reach three places: the stored Settings.LangCode, the current UI culture
        // and the user's LanguageCode on the backend.
        Assert.Equal(("vi", "vi"), (Settings.LangCode, CultureInfo.CurrentUICulture.Name));
        Assert.Equal("vi", (await app.Api.GetUserRegistrationDataAsync()).ReturnedData.LanguageCode);
    }

    [Fact]
    public async Task AddressesListLetsDeleteOnlyAnAddressNotInUse()
    {
        using var app = await AppSession.StartLoggedInAsync();
        // free is an address nothing points to; the second address becomes a card's billing
        // address, which is what makes it in use.
        var free = await AddAddressAsync(app.Api, "2 Free St");
        await AddCardAsync(app.Api, (await AddAddressAsync(app.Api, "3 Used St")).Id);
        await app.OpenTab<SettingsPage>("SettingsPage");
        await TapRow(app, "SetupPage_01739");
        await app.OnPage<AddressesListPage>();
        var list = await app.Named<SfListView>("addressesList");
        // The list must hold two addresses before any swipe, so the Single calls below each find
        // their item.
        await app.Phone.WaitUntil(() => list.ItemsSource.Cast<AddressModel>().Count() == 2);

        // Swiping the in-use address is refused with the SetupPage_01740 alert; swiping the free
        // one then deletes it with no confirmation answer queued.
        await app.Do(() => list.SwipeItem(list.ItemsSource.Cast<AddressModel>().Single(a => a.IsBeingUsed)));
        Assert.Equal(AppSession.Text("SetupPage_01740"), app.LastAlert);
        await app.Do(() => list.SwipeItem(list.ItemsSource.Cast<AddressModel>().Single(a => a.Id == free.Id)));

        // Only the in-use address is left on screen, and the backend list no longer has the free
        // one.
        Assert.Equal(["3 Used St"], list.ItemsSource.Cast<AddressModel>().Select(a => a.StreetAddress));
        Assert.DoesNotContain((await app.Api.GetInvestorAddressesAsync()).ReturnedData, a => a.Id == free.Id);
    }

    [Fact]
    public async Task NewAddressIsCreatedAndSelected()
    {
        using var app = await AppSession.StartLoggedInAsync();
        // OpenNewAddressPageAsync reaches the empty address form through a card's billing address.
        var address = await OpenNewAddressPageAsync(app);

        await app.Type(address.FindByName<Entry>("streetAddressEdit"), "9 King St");
        await app.Type(address.FindByName<Entry>("cityEdit"), "Ottawa");
        await app.Type(address.FindByName<Entry>("zipCodeEdit"), "K1A 0B1");
        await app.Tap("General_00113");

        // Saving returns to the address selection list; the new address is found on the backend by
        // its street and must be the list's selected item.
        await app.OnPage<AddressSelectListPage>();
        var created = (await app.Api.GetInvestorAddressesAsync()).ReturnedData.Single(a => a.StreetAddress == "9 King St");
        Assert.Equal(("Ottawa", "K1A 0B1"), (created.City, created.ZipCode));
        Assert.Equal(created.Id, ((AddressModel)(await app.Named<SfListView>("listViewAddresses")).SelectedItem).Id);
    }

    [Fact]
    public async Task NewAddressWithABlankCityIsRefused()
    {
        using var app = await AppSession.StartLoggedInAsync();
        var address = await OpenNewAddressPageAsync(app);

        // The city is left blank while street and postal code are filled.
        await app.Type(address.FindByName<Entry>("streetAddressEdit"), "9 King St");
        await app.Type(address.FindByName<Entry>("zipCodeEdit"), "K1A 0B1");
        await app.Tap("General_00113");

        // The blank city gives General_00103, the form stays open and the backend still has only
        // the one address the user started with.
        Assert.Equal(AppSession.Text("General_00103"), app.LastAlert);
        await app.OnPage<CreateEditAddressPage>();
        Assert.Single((await app.Api.GetInvestorAddressesAsync()).ReturnedData);
    }

    [Fact]
    public async Task SavedCardIsDeletedOnlyWhenConfirmed()
    {
        using var app = await AppSession.StartLoggedInAsync();
        // Single asserts the seeded user has exactly one address; both cards use it for billing,
        // so the cards list starts with the two items DeleteByConfirmedSwipeAsync expects.
        var primary = (await app.Api.GetInvestorAddressesAsync()).ReturnedData.Single().Id;
        var card = await AddCardAsync(app.Api, primary);
        await AddCardAsync(app.Api, primary);
        await app.OpenTab<SettingsPage>("SettingsPage");
        await TapRow(app, "WalletPage_01551");

        await app.OnPage<PaymentCardsListPage>();
        // The helper checks the deletion in the list; the backend read below checks it was stored.
        await DeleteByConfirmedSwipeAsync<PaymentCardModel>(app, "paymentCardsList", c => c.Id == card.Id);
        Assert.DoesNotContain((await app.Api.GetUserPaymentCardsAsync()).ReturnedData, c => c.Id == card.Id);
    }

    [Fact]
    public async Task RecipientIsDeletedOnlyWhenConfirmed()
    {
        using var app = await AppSession.StartLoggedInAsync();
        // Two recipients give the list the two items the delete helper expects; only Tom is
        // deleted.
        var recipient = await AddRecipientAsync(app.Api, "Tom");
        await AddRecipientAsync(app.Api, "Eva");
        await app.OpenTab<SettingsPage>("SettingsPage");
        await TapRow(app, "SetupPage_01737");

        await app.OnPage<RecipientsListPage>();
        await DeleteByConfirmedSwipeAsync<InvestorTransferRecipientModel>(app, "recipientsList", r => r.Id == recipient.Id);
        Assert.DoesNotContain((await app.Api.GetInvestorTransferRecipientsAsync()).ReturnedData, r => r.Id == recipient.Id);
    }

    /// <summary>Swipes the item and answers "no" (the item stays), then swipes it again and confirms
    /// (the list, reloaded, lacks it).</summary>
    private static async Task DeleteByConfirmedSwipeAsync<T>(AppSession app, string listName, Func<T, bool> isItem)
    {
        var list = await app.Named<SfListView>(listName);
        // Waits for exactly two items: the helper is built for lists seeded with two and ends by
        // asserting one is left.
        await app.Phone.WaitUntil(() => list.ItemsSource.Cast<T>().Count() == 2);
        // The queued false answers the next confirmation dialog with no, so the first swipe must
        // leave both items in place.
        app.Phone.QueueAnswer(false);
        await app.Do(() => list.SwipeItem(list.ItemsSource.Cast<T>().Single(isItem)));
        Assert.Equal(2, list.ItemsSource.Cast<T>().Count());

        // No answer is queued now, and the test expects the dialog to go through: the
        // General_00137 alert follows and the item is gone.
        await app.Do(() => list.SwipeItem(list.ItemsSource.Cast<T>().Single(isItem)));
        Assert.Equal(AppSession.Text("General_00137"), app.LastAlert);
        Assert.DoesNotContain(list.ItemsSource.Cast<T>(), i => isItem(i));
        Assert.Single(list.ItemsSource.Cast<T>());
    }

    /// <summary>Taps the Settings row that shows the resource key's text.</summary>
    private static async Task TapRow(AppSession app, string textKey)
    {
        // A row is a ContentView that has a tap recognizer and, anywhere below it, a label with
        // the key's localized text; requiring both skips bare labels with the same text.
        var row = await app.Find<ContentView>(f => f.GestureRecognizers.OfType<TapGestureRecognizer>().Any()
                                             && AppSession.Descendants(f).OfType<Label>().Any(l => l.Text == AppSession.Text(textKey)));
        await app.TapGesture(row);
    }

    /// <summary>
    /// The cast throws InvalidCastException if the layout found holds anything other than an Entry.
    /// </summary>
    private static async Task<Entry> Field(AppSession app, string hintKey) =>
        (Entry)(await app.Find<SfTextInputLayout>(l => l.Hint == AppSession.Text(hintKey))).Content;

    /// <summary>Opens the profile from Settings and waits until it is filled from the backend.</summary>
    private static async Task<AddressEditControl> OpenProfileAsync(AppSession app)
    {
        await app.OpenTab<SettingsPage>("SettingsPage");
        await TapRow(app, "SetupPage_01703");
        await app.OnPage<ProfilePage>();
        var confirm = await app.Named<Button>("btnConfirm");
        await app.Phone.WaitUntil(() => confirm.IsEnabled);
        // The returned control is the form's address section, which callers use for the country,
        // state, street, city and postal code fields.
        return await app.Named<AddressEditControl>("addressEditControl");
    }

    private static async Task OpenSecurityAsync(AppSession app)
    {
        await app.OpenTab<SettingsPage>("SettingsPage");
        await TapRow(app, "SetupPage_01705");
        await app.OnPage<SecurityPage>();
        var confirm = await app.Named<Button>("btnConfirm");
        // As in OpenProfileAsync, the form is used only once its confirm button is enabled.
        await app.Phone.WaitUntil(() => confirm.IsEnabled);
    }

    private static async Task ChangePasswordAsync(AppSession app, string current, string next)
    {
        // Password entries are taken in page order as current, new and confirmation; fewer than
        // three makes the indexing below throw.
        var entries = (await app.Elements()).OfType<Entry>().Where(e => e.IsPassword).ToList();
        await app.Type(entries[0], current);
        await app.Type(entries[1], next);
        await app.Type(entries[2], next);
        await app.Tap("General_00113");
    }

    /// <summary>From Settings, the saved card's edit page, its billing address, "add new": the new
    /// address page with the user's country.</summary>
    private static async Task<AddressEditControl> OpenNewAddressPageAsync(AppSession app)
    {
        // A card must exist for its edit page to be reachable; Single requires the user to have
        // exactly one address, which becomes the card's billing address.
        await AddCardAsync(app.Api, (await app.Api.GetInvestorAddressesAsync()).ReturnedData.Single().Id);
        await app.OpenTab<SettingsPage>("SettingsPage");
        await TapRow(app, "WalletPage_01551");
        await app.OnPage<PaymentCardsListPage>();
        // With only one card, the first btnEdit found belongs to it.
        await app.Tap(await app.Find<Button>(b => b.StyleId == "btnEdit"));
        await app.OnPage<CreateEditPaymentCardPage>();
        await app.TapGesture((await app.Named<AddressCompactViewControl>("billingAddressViewControl")).Content);
        await app.OnPage<AddressSelectListPage>();
        // The General_00118 control on the selection list opens a blank address form.
        await app.Tap("General_00118");
        await app.OnPage<CreateEditAddressPage>();
        return await app.Named<AddressEditControl>("addressEditControl");
    }

    /// <summary>
    /// Every address made here is in Toronto with country 1 and state 1; only the street differs,
    /// and the tests tell these addresses apart by it.
    /// </summary>
    private static async Task<AddressModel> AddAddressAsync(RestAPIService api, string street) =>
        (await api.CreateInvestorAddressAsync(new AddressModel { CountryId = 1, StateId = 1, City = "Toronto", StreetAddress = street, ZipCode = "M5J 2X5" })).ReturnedData;

    /// <summary>
    /// ExpYear is a two-digit year: the current year's last two digits plus two, so a year ending
    /// in 25 gives 27 and the card is not expired.
    /// </summary>
    private static async Task<PaymentCardModel> AddCardAsync(RestAPIService api, int billingAddressId) =>
        (await api.CreatePaymentCardAsync(new PaymentCardModel
        {
            PaymentCardTypeId = 2, CardNumber = "4111 1111 1111 1111", NameOnCard = "Ann Lee", ExpMonth = 12, ExpYear = DateTime.UtcNow.Year % 100 + 2,
            SecurityCode = "123", BillingAddressId = billingAddressId
        })).ReturnedData;

    /// <summary>
    /// NewEmail gives each recipient its own email, and every recipient uses email notifications.
    /// </summary>
    private static async Task<InvestorTransferRecipientModel> AddRecipientAsync(RestAPIService api, string firstName) =>
        (await api.CreateInvestorTransferRecipientAsync(new InvestorTransferRecipientModel
        {
            CountryId = 1, FirstName = firstName, LastName = "Lee", Email = BackendFixture.NewEmail(), NotificationPreferenceType = NotificationPreferenceType.Email
        })).ReturnedData;
}
