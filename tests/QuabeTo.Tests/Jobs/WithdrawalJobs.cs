/*
 * End-to-end tests walk the investor app through withdrawals and through adding, editing, listing
 * and deleting bank accounts and crypto wallets. They check both what the pages show and what the
 * backend stored. Setup goes through the REST API where the page under test does not need it, for
 * instance a bank account built on the user's primary address. Each navigation helper ends by
 * waiting for the page it leads to, so callers can look up that page's controls right after.
 * TapListItem finds controls by list name and InputLayout by localized hint, and answers queued on
 * the phone decide how swipe-delete confirmations are answered.
 */
using QuabeTo.Apps.Investor.Services;
using QuabeTo.Apps.Investor.Views;
using QuabeTo.Apps.Investor.Views.Controls;
using QuabeTo.Common.Entities.Models;
using QuabeTo.Tests.Backend;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Inputs;
using Syncfusion.Maui.ListView;
using Syncfusion.Maui.Sliders;

namespace QuabeTo.Tests.Jobs;

/// <summary>Withdraw funds; bank accounts and crypto wallets: add, edit, list, delete.</summary>
[Collection(BackendCollection.Name)]
public class WithdrawalJobs
{
    [Fact]
    public async Task WithdrawToABankAccountDebitsTheCashAndReturnsToTheWallet()
    {
        using var app = await AppSession.StartLoggedInAsync(cash: 500);
        var account = await NewBankAccountAsync(app.Api);
        await OpenWithdrawalAsync(app);

        await app.TapGesture(await app.Named<GeneralSelectViewControl>("selectBankAccountViewControl"));
        // The account made through the API is picked by its id from the selection list.
        await TapListItem<BankAccountModel>(app, "listViewBankAccounts", b => b.Id == account.Id);
        await app.Tap("General_00117");
        await app.OnPage<WithdrawalPage>();
        var slider = await app.Find<SfSlider>();
        // Setting the slider value directly withdraws 200 of the 500.
        await app.Do(() => slider.Value = 200);
        await app.Tap("General_00113");

        await app.Find<Label>(l => l.Text == AppSession.Text("WalletPage_01559"));
        await app.Tap("General_00110");
        await app.OnPage<WalletHomePage>();
        // 500 − 200 = 300 tradable cash, and the wallet page shows the same sum formatted as
        // "$300.00".
        Assert.Equal(300m, (await BackendFixture.FinancialsAsync(app.Api)).TradableCash);
        await app.Find<Label>(l => l.Text == "$300.00");
    }

    [Fact]
    public async Task WithdrawRefusesZeroAndMoreThanTheCash()
    {
        using var app = await AppSession.StartLoggedInAsync(cash: 500);
        await OpenWithdrawalAsync(app);
        var kind = await app.Find<SfSegmentedControl>();
        // The third withdrawal kind is chosen. With the amount left untouched, the first submit is
        // refused with the alert for a zero amount.
        await app.Do(() => kind.SelectedIndex = 2);

        await app.Tap("General_00113");
        Assert.Contains(AppSession.Text("DepositGeneral_04302"), app.LastAlert);

        // The stand-in slider lets its value pass its maximum (the tradable cash here).
        var slider = await app.Find<SfSlider>();
        // 600 against 500 of cash leaves 100 short, which the alert states as "$100.00 USD". The
        // page and the 500 stay unchanged.
        await app.Do(() => slider.Value = 600);
        await app.Tap("General_00113");
        Assert.Contains(AppSession.Text("General_00138") + " $100.00 USD", app.LastAlert);
        await app.OnPage<WithdrawalPage>();
        Assert.Equal(500m, (await BackendFixture.FinancialsAsync(app.Api)).TradableCash);
    }

    [Fact]
    public async Task AddABankAccountWhileWithdrawingSavesItAndChoosesIt()
    {
        using var app = await AppSession.StartLoggedInAsync(cash: 500);
        await OpenNewBankAccountAsync(app);

        await FillBankAccountAsync(app, "987654321");
        // Both the beneficiary address and the receiving bank address are chosen before saving,
        // and each picks the user's primary address.
        await ChooseAddressAsync(app, "selectBeneficiaryAddressControl");
        await ChooseAddressAsync(app, "selectReceivingBankAddressControl");
        await app.Tap("General_00113");

        await app.OnPage<BankAccountSelectListPage>();
        var saved = (await app.Api.GetUserBankAccountsAsync()).ReturnedData.Single();
        Assert.Equal(("987654321", "North Bank"), (saved.BeneficiaryAccountNumber, saved.ReceivingBankName));
        // After saving, the new account is already the selected item of the list. Tapping the
        // list's button then shows it in the compact view on the withdrawal page.
        var chosen = (BankAccountModel)(await app.Named<SfListView>("listViewBankAccounts")).SelectedItem;
        Assert.Equal(saved.Id, chosen.Id);
        await app.Tap("General_00117");
        Assert.True((await app.Named<BankAccountCompactViewControl>("bankAccountViewControl")).IsVisible);
    }

    [Fact]
    public async Task AddABankAccountRefusesAShortNumberThenMissingAddresses()
    {
        using var app = await AppSession.StartLoggedInAsync(cash: 500);
        await OpenNewBankAccountAsync(app);

        await FillBankAccountAsync(app, "1234");
        await app.Tap("General_00113");
        var number = await InputLayout(app, "WithdrawalPage_05019");
        // Four digits are refused inline: the field shows the error and no dialog opens.
        Assert.True(number.HasError);
        Assert.Equal(AppSession.Text("WithdrawalPage_05022"), number.ErrorText);
        Assert.Empty(app.Dialogs);

        // Five digits get past the number check, so the next submits reach the address checks. The
        // first alert comes with neither address chosen, the second once only the beneficiary
        // address is set.
        await app.Type((Entry)number.Content, "12345");
        await app.Tap("General_00113");
        Assert.Equal(AppSession.Text("WithdrawalPage_05047"), app.LastAlert);
        await ChooseAddressAsync(app, "selectBeneficiaryAddressControl");
        await app.Tap("General_00113");
        Assert.Equal(AppSession.Text("WithdrawalPage_05048"), app.LastAlert);
        await app.OnPage<CreateEditBankAccountPage>();
        // None of the refused submits saved an account.
        Assert.Empty((await app.Api.GetUserBankAccountsAsync()).ReturnedData);
    }

    [Fact]
    public async Task EditABankAccountFromSettingsSavesTheChange()
    {
        using var app = await AppSession.StartLoggedInAsync();
        await NewBankAccountAsync(app.Api);
        await OpenSettingsEntryAsync(app, "SetupPage_01735");
        await app.OnPage<BankAccountsListPage>();

        var control = await app.Find<BankAccountViewControl>();
        // The edit button is found by name inside the row's control, not on the page.
        await app.Tap(control.FindByName<SfButton>("btnEdit"));
        await app.OnPage<CreateEditBankAccountPage>();
        var bankName = (Entry)(await InputLayout(app, "WithdrawalPage_05031")).Content;
        // The form opens filled with the bank name that NewBankAccountAsync saved.
        Assert.Equal("First Bank", bankName.Text);
        await app.Type(bankName, "Second Bank");
        await app.Tap("General_00113");

        await app.OnPage<BankAccountsListPage>();
        await app.Find<Label>(l => l.Text == "Second Bank");
        // The rename shows in the list and is stored on the backend.
        Assert.Equal("Second Bank", (await app.Api.GetUserBankAccountsAsync()).ReturnedData.Single().ReceivingBankName);
    }

    [Fact]
    public async Task SwipeDeletesABankAccountOnlyWhenConfirmed()
    {
        using var app = await AppSession.StartLoggedInAsync();
        var account = await NewBankAccountAsync(app.Api);
        await OpenSettingsEntryAsync(app, "SetupPage_01735");
        await app.OnPage<BankAccountsListPage>();
        var list = await app.Named<SfListView>("bankAccountsList");
        await app.Find<BankAccountViewControl>();

        // The queued false answers the confirmation dialog of the first swipe, so that delete is
        // declined and the account stays.
        app.Phone.QueueAnswer(false);
        await app.Do(() => list.SwipeItem(list.ItemsSource.Cast<BankAccountModel>().Single()));
        Assert.Equal(AppSession.Text("SetupPage_01738"), app.LastDialog.Title);
        Assert.Single((await app.Api.GetUserBankAccountsAsync()).ReturnedData);

        // Nothing is queued for the second swipe, and the asserts expect it to delete the account
        // both on the backend and from the list's items.
        await app.Do(() => list.SwipeItem(list.ItemsSource.Cast<BankAccountModel>().Single()));
        Assert.Empty((await app.Api.GetUserBankAccountsAsync()).ReturnedData);
        Assert.Empty(list.ItemsSource.Cast<BankAccountModel>());
    }

    [Fact]
    public async Task AddACryptoWalletWhileWithdrawingSavesItAndChoosesIt()
    {
        using var app = await AppSession.StartLoggedInAsync(cash: 500);
        await OpenNewCryptoWalletAsync(app);

        var types = await app.Find<SfComboBox>();
        // BTC is picked by its code with First.
        await app.Do(() => types.SelectedItem = types.ItemsSource.Cast<CryptoTypeModel>().First(t => t.Code == "BTC"));
        await app.Type(await app.Find<Editor>(), "bc1qexampleaddress");
        await app.Tap("General_00113");

        await app.OnPage<CryptoWalletSelectListPage>();
        var saved = (await app.Api.GetUserCryptoWalletsAsync()).ReturnedData.Single();
        Assert.Equal(("BTC", "bc1qexampleaddress"), (saved.CryptoType.Code, saved.Address));
        Assert.Equal(saved.Id, ((CryptoWalletModel)(await app.Named<SfListView>("listViewCryptoWallets")).SelectedItem).Id);
        await app.Tap("General_00117");
        Assert.True((await app.Named<CryptoWalletCompactViewControl>("cryptoWalletViewControl")).IsVisible);
    }

    [Fact]
    public async Task AddACryptoWalletRefusesAShortAddress()
    {
        using var app = await AppSession.StartLoggedInAsync(cash: 500);
        await OpenNewCryptoWalletAsync(app);

        var types = await app.Find<SfComboBox>();
        await app.Do(() => types.SelectedItem = types.ItemsSource.Cast<CryptoTypeModel>().First());
        // A four-character address is refused with an error on the layout that holds the Editor,
        // and nothing is saved.
        await app.Type(await app.Find<Editor>(), "abcd");
        await app.Tap("General_00113");

        var address = await app.Find<SfTextInputLayout>(l => l.Content is Editor);
        Assert.Equal((true, AppSession.Text("WithdrawalPage_05058")), (address.HasError, address.ErrorText));
        await app.OnPage<CreateCryptoWalletPage>();
        Assert.Empty((await app.Api.GetUserCryptoWalletsAsync()).ReturnedData);
    }

    [Fact]
    public async Task CryptoWalletsInSettingsAreListedAndSwipeDeletedWhenConfirmed()
    {
        using var app = await AppSession.StartLoggedInAsync();
        var types = (await app.Api.GetCryptoTypesAsync()).ReturnedData;
        // The wallet is created with the first crypto type the API returns, so the test does not
        // depend on a particular type.
        await app.Api.CreateCryptoWalletAsync(new CryptoWalletModel { CryptoType = types.First(), Address = "0xexamplewallet" });
        await OpenSettingsEntryAsync(app, "SetupPage_01736");
        await app.OnPage<CryptoWalletsListPage>();

        var wallet = await app.Find<CryptoWalletViewControl>();
        Assert.Equal("0xexamplewallet", wallet.DataItem.Address);
        var list = await app.Named<SfListView>("cryptoWalletsList");
        // With no answer queued, the swipe's confirmation dialog still appears and the asserts
        // expect the wallet to be deleted.
        await app.Do(() => list.SwipeItem(wallet.DataItem));

        Assert.Equal(AppSession.Text("SetupPage_01738"), app.LastDialog.Title);
        Assert.Empty((await app.Api.GetUserCryptoWalletsAsync()).ReturnedData);
        Assert.Empty(list.ItemsSource.Cast<CryptoWalletModel>());
    }

    /// <summary>The wallet tab, then its "withdraw" button.</summary>
    private static async Task OpenWithdrawalAsync(AppSession app)
    {
        await app.OpenTab<WalletHomePage>("WalletPage");
        // The button shows upper-case text, so the localized text is upper-cased with the
        // invariant culture to match.
        var withdraw = AppSession.Text("WalletPage_01506").ToUpperInvariant();
        await app.Tap(await app.Find<Button>(b => b.Text == withdraw));
        await app.OnPage<WithdrawalPage>();
    }

    /// <summary>Withdrawing by wire: the bank account selector, then "add new".</summary>
    private static async Task OpenNewBankAccountAsync(AppSession app)
    {
        await OpenWithdrawalAsync(app);
        await app.TapGesture(await app.Named<GeneralSelectViewControl>("selectBankAccountViewControl"));
        await app.OnPage<BankAccountSelectListPage>();
        await app.Tap("General_00118");
        await app.OnPage<CreateEditBankAccountPage>();
    }

    /// <summary>Withdrawing to a crypto wallet: the wallet selector, then "add new".</summary>
    private static async Task OpenNewCryptoWalletAsync(AppSession app)
    {
        await OpenWithdrawalAsync(app);
        var kind = await app.Find<SfSegmentedControl>();
        // Index 1 of the segmented control brings up the crypto wallet selector that the next tap
        // needs.
        await app.Do(() => kind.SelectedIndex = 1);
        await app.TapGesture(await app.Named<GeneralSelectViewControl>("selectCryptoWalletViewControl"));
        await app.OnPage<CryptoWalletSelectListPage>();
        await app.Tap("General_00118");
        await app.OnPage<CreateCryptoWalletPage>();
    }

    /// <summary>Types the bank account's fields (the beneficiary's name comes filled in).</summary>
    private static async Task FillBankAccountAsync(AppSession app, string accountNumber)
    {
        // Each pair is a hint key and its text. The field is the Entry inside the input layout
        // whose hint matches, so filling does not depend on field order.
        foreach (var (hint, text) in new[] { ("WithdrawalPage_05019", accountNumber), ("WithdrawalPage_05031", "North Bank"),
                     ("WithdrawalPage_05027", "NORTCA11"), ("WithdrawalPage_05035", "1234567"), ("WithdrawalPage_05039", "NORTCA11"),
                     ("WithdrawalPage_05023", "CA99887766") })
            await app.Type((Entry)(await InputLayout(app, hint)).Content, text);
    }

    /// <summary>Taps an address selector of the bank account page and chooses the user's primary address.</summary>
    private static async Task ChooseAddressAsync(AppSession app, string selector)
    {
        await app.TapGesture(await app.Named<GeneralSelectViewControl>(selector));
        await app.OnPage<AddressSelectListPage>();
        // Only the user's primary address is chosen, and TapListItem waits until the list holds
        // one.
        await TapListItem<AddressModel>(app, "listViewAddresses", a => a.IsUserPrimaryAddress);
        await app.Tap("General_00113");
        await app.OnPage<CreateEditBankAccountPage>();
    }

    /// <summary>
    /// Looks up an input layout by its localized hint text. Tests then read its error state or cast
    /// its Content to the Entry or Editor it wraps.
    /// </summary>
    private static Task<SfTextInputLayout> InputLayout(AppSession app, string hintKey) =>
        app.Find<SfTextInputLayout>(l => l.Hint == AppSession.Text(hintKey));

    private static async Task TapListItem<T>(AppSession app, string listName, Func<T, bool> match)
    {
        var list = await app.Named<SfListView>(listName);
        // Items can arrive after the list is found. Waiting until the source is non-null and holds
        // a match keeps the tap from running against a null or empty list.
        await app.Phone.WaitUntil(() => list.ItemsSource?.Cast<T>().Any(match) == true);
        // First takes the earliest match when several items fit.
        await app.Do(() => list.TapItem(list.ItemsSource.Cast<T>().First(match)));
    }

    /// <summary>The settings tab, then the entry showing the key's text.</summary>
    private static async Task OpenSettingsEntryAsync(AppSession app, string textKey)
    {
        await app.OpenTab<SettingsPage>("SettingsPage");
        // Settings entries are labels with tap gestures, so the label holding the key's localized
        // text is tapped.
        await app.TapGesture(await app.Find<Label>(l => l.Text == AppSession.Text(textKey)));
    }


    /// <summary>Setup through the backend: a bank account with the primary address for both addresses.</summary>
    private static async Task<BankAccountModel> NewBankAccountAsync(RestAPIService api)
    {
        // Single expects exactly one primary address among the user's addresses. Its id serves as
        // both the beneficiary address and the receiving bank address.
        var address = (await api.GetInvestorAddressesAsync()).ReturnedData.Single(a => a.IsUserPrimaryAddress);
        // The saved account comes back from ReturnedData, so tests can match it by Id in lists.
        return (await api.CreateBankAccountAsync(new BankAccountModel
        {
            BeneficiaryName = "Ann Lee", BeneficiaryAccountNumber = "12345678", BeneficiaryIBANNumber = "CA12345678",
            BeneficiaryAddressId = address.Id, ReceivingBankName = "First Bank", ReceivingBankAddressId = address.Id,
            ReceivingBankBICCode = "FIRSTCA1", ReceivingBankABARoutingNumber = "123456", ReceivingBankSWIFTCode = "FIRSTCA1"
        })).ReturnedData;
    }
}
