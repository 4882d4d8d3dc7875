using QuabeTo.Apps.Investor.Views;
using QuabeTo.Apps.Investor.Views.Controls;
using QuabeTo.Common.Entities.Models;
using QuabeTo.Tests.Backend;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Inputs;
using static QuabeTo.Common.Utils.Enums;
using static QuabeTo.Tests.Jobs.AppSession;

namespace QuabeTo.Tests.Jobs;

/// <summary>Register a new account through the wizard; claim the welcome coupon.</summary>
[Collection(BackendCollection.Name)]
public class RegistrationJobs
{
    [Fact]
    public async Task RegisterThroughTheWizard()
    {
        using var app = await StartAsync();
        var email = NewEmail();
        await ToSecurityPageAsync(app);
        await SecurityAsync(app, email, BackendFixture.Password);
        // Finding a label with the typed address confirms the security step went through before
        // the code is looked up.
        await app.Find<Label>(l => l.Text == email);
        await ConfirmCodeAsync(app, email);
        await PinAndTermsAsync(app);

        await app.OnPage<Register_FinalizePage>();
        Assert.Equal((Text("RegisterPagesFinalizePage_00900"), Text("RegisterPagesFinalizePage_00903")), (app.LastDialog.Title, app.LastDialog.Message));
        // These two requests come from PinAndTermsAsync running every tap command on the terms
        // label, and they must match the spans' order.
        Assert.Equal(new[] { "https://investor.example.com/terms?lang=en", "https://investor.example.com/privacy?lang=en" },
            app.Phone.BrowserRequests.Select(u => u.ToString()));
        await app.Tap("RegisterPagesFinalizePage_00904");
        await app.OnPage<HomePage>();

        // The app is signed in as the new user, whom the backend holds.
        var user = (await BackendFixture.Client(Apps.Investor.App.AccessToken).GetUserRegistrationDataAsync()).ReturnedData;
        // The wizard typed "ann", "lee" and "m5j 2x5" in lower case, but the stored values are
        // expected capitalised.
        Assert.Equal((email, "Ann", "Lee", "1234", "Toronto", "M5J 2X5", "Ontario"),
            (user.Email, user.FirstName, user.LastName, user.PIN, user.Address.City, user.Address.ZipCode, user.Address.State.Name));
    }

    [Fact]
    public async Task RegisterIsRefusedWhileTheServiceIsPaused()
    {
        using var app = await StartAsync();
        await app.OnPage<LoginPage>();
        // The pause is set only once the login page is up, so the app's start is unaffected.
        await BackendFixture.SetAppSettingsAsync(new AppSettingsModel { IsServicePaused = true });
        try
        {
            await app.Tap("LoginPage_00206");
        }
        finally
        {
            // The backend is shared by the whole collection, so defaults are restored even if the
            // tap throws; otherwise later tests would see a paused service.
            await BackendFixture.SetAppSettingsAsync(new AppSettingsModel());
        }
        Assert.Equal((Text("General_00142"), Text("General_00143")), (app.LastDialog.Title, app.LastDialog.Message));
        Assert.IsType<LoginPage>(await app.Page());
    }

    [Fact]
    public async Task APasswordWithoutACapitalLetterIsRefused()
    {
        using var app = await StartAsync();
        await ToSecurityPageAsync(app);
        // "secret#123" has a digit and a symbol but no capital letter, so only that rule can fail.
        await SecurityAsync(app, NewEmail(), "secret#123");

        Assert.Equal(Text("General_00103"), app.LastAlert);
        Assert.Equal(Text("RegisterPagesValidationErrors_00605"), (await app.Find<SfTextInputLayout>(l => l.HasError)).ErrorText);
        Assert.IsType<Register_SecurityInfoPage>(await app.Page());
    }

    [Fact]
    public async Task AWrongCodeIsRefusedAndANewOneCanBeSent()
    {
        using var app = await StartAsync();
        var email = NewEmail();
        await ToSecurityPageAsync(app);
        await SecurityAsync(app, email, BackendFixture.Password);
        await app.OnPage<Register_ConfirmRegistrationCodeCodePage>();
        // The button is kept so its state can be checked after the wrong code is typed.
        var next = await app.Named<Button>("btnNext");
        // With no code typed yet, Next gives an alert.
        await app.Tap(next);
        Assert.Equal(Text("RegisterPagesValidationErrors_00603"), app.LastAlert);
        // This code always differs from the newest one sent: if that one is "00000", "11111" is
        // typed instead.
        await app.Type(await app.Named<SfMaskedEntry>("verificationCodeEdit"), (await BackendFixture.CodesSentToAsync(email)).Last() == "00000" ? "11111" : "00000");
        Assert.False(next.IsEnabled);

        // A second code is sent, one after the security step and one on resend, hence the count of
        // 2.
        await app.Tap("RegisterPagesConfirmCodeCommon_00802");
        Assert.Equal(Text("General_00106"), app.LastAlert);
        Assert.Equal(2, (await BackendFixture.CodesSentToAsync(email)).Count);
        // ConfirmCodeAsync takes the newest code, so the resent one has to be accepted.
        await ConfirmCodeAsync(app, email);
        await app.OnPage<Register_SelectPINPage>();
    }

    [Fact]
    public async Task APhoneNumberThatIsAUserNameAlreadyIsRefused()
    {
        // Next(1000000, 10000000) gives seven digits, so the number has ten, e.g. "4161234567"; a
        // new one per run keeps earlier runs on the same backend from colliding.
        var phone = "416" + Random.Shared.Next(1000000, 10000000);
        var taken = BackendFixture.Registration(BackendFixture.NewEmail());
        taken.PhoneNumber = phone;
        // The setup registration must succeed, or the later refusal would prove nothing.
        Assert.Equal(UserRegistrationResultCode.OK, (await BackendFixture.Client().RegisterUserAsync(taken)).ReturnedData.UserRegistrationResultCode);

        using var app = await StartAsync();
        await ToSecurityPageAsync(app, phone);
        var byPhone = await app.Find<SfRadioButton>(b => b.Text == Text("RegisterPagesSecurityInfoPage_01214"));
        // With this option the phone number becomes the user name, so SecurityAsync types no
        // e-mail address and the code goes to the phone.
        await app.Do(() => byPhone.IsChecked = true);
        await SecurityAsync(app, null, BackendFixture.Password);
        await ConfirmCodeAsync(app, phone);
        await PinAndTermsAsync(app);

        // The taken user name is refused only when the profile is created, and the wizard stays on
        // the terms page.
        Assert.Equal(Text("RegisterPagesValidationErrors_00912"), app.LastAlert);
        Assert.IsType<Register_AccepTermsPage>(await app.Page());
    }

    [Fact]
    public async Task ClaimTheWelcomeCoupon()
    {
        using var app = await StartAsync();
        var email = await RegisterAsync(app);
        // The code is typed in lower case, and the claim still succeeds.
        await ClaimCouponAsync(app, "welcome10");

        await app.Find<Label>(l => l.Text == Text("RegisterPagesFinalizePage_00909") && l.IsVisible);
        Assert.Equal(10m, (await BackendFixture.FinancialsAsync(await ClientAsync(email))).GetTradableTokens(101));
    }

    [Fact]
    public async Task AMadeUpOrAlreadyClaimedCouponIsRefused()
    {
        using var app = await StartAsync();
        var email = await RegisterAsync(app);
        await ClaimCouponAsync(app, "NOSUCHCODE");
        await app.Find<Label>(l => l.Text == Text("RegisterPagesFinalizePage_00908"));

        // The same code claimed already (setup, through the backend), then again in the app.
        var api = await ClientAsync(email);
        var claimed = await api.ClaimTokenCouponAsync(new InvestorTransactionInitiateModel
        {
            TokenCouponCode = "WELCOME10", InvestorTransactionTypeCode = InvestorTransactionTypeCode.CLAIM_TOKEN_COUPON,
            ReferenceNumber = (await api.GenerateTransactionReferenceNumberAsync()).ReturnedData
        });
        Assert.Equal(TransactionStatusCode.SETTLED, claimed.ReturnedData);
        // The popup is still open after the refused claim above, so it is not opened again.
        await ClaimCouponAsync(app, "WELCOME10", open: false);
        await app.Find<Label>(l => l.Text == Text("RegisterPagesFinalizePage_00908"));
        // Still 10 after two claims: only the one made through the backend counted.
        Assert.Equal(10m, (await BackendFixture.FinancialsAsync(api)).GetTradableTokens(101));
    }

    /// <summary>Registers a new user through the whole wizard with an e-mail address as user name.</summary>
    private static async Task<string> RegisterAsync(AppSession app)
    {
        var email = NewEmail();
        await ToSecurityPageAsync(app);
        await SecurityAsync(app, email, BackendFixture.Password);
        await ConfirmCodeAsync(app, email);
        await PinAndTermsAsync(app);
        // The coupon button lives on the finalize page, so the helper stops here.
        await app.OnPage<Register_FinalizePage>();
        return email;
    }

    /// <summary>Opens the coupon popup (unless it is open), types the code and confirms.</summary>
    private static async Task ClaimCouponAsync(AppSession app, string code, bool open = true)
    {
        if (open)
            await app.Tap("RegisterPagesFinalizePage_00906");
        // No filter is given, so the popup's entry must be the only masked entry on screen.
        await app.Type(await app.Find<SfMaskedEntry>(), code);
        await app.Tap("General_00113");
    }

    /// <summary>
    /// Each call logs in again through the backend and gets its own token.
    /// </summary>
    private static async Task<Apps.Investor.Services.RestAPIService> ClientAsync(string email) =>
        BackendFixture.Client((await BackendFixture.LoginAsync(email, BackendFixture.Password)).ReturnedData.AccessToken);

    /// <summary>Runs the wizard from the login page to the security page (Canada, with an address).</summary>
    private static async Task ToSecurityPageAsync(AppSession app, string phone = null)
    {
        await app.OnPage<LoginPage>();
        await app.Tap("LoginPage_00206");
        await app.OnPage<Register_SelectLanguagePage>();
        await app.Tap("General_00100");

        await app.OnPage<Register_PhoneNumberPage>();
        var country = await app.Named<SfComboBox>("cmbCountry");
        // Single throws if the country list lacks "CA" or holds it twice.
        await app.Do(() => country.SelectedItem = ((IEnumerable<CountryModel>)country.ItemsSource).Single(c => c.Code == "CA"));
        // Waiting for the dialing prefix means the number is typed only after the country change
        // has been applied.
        await app.Find<Label>(l => l.Text == "+1");
        // With no phone given, a random ten-digit number is used, as in the duplicate-phone test.
        await app.Type(await app.Named<SfMaskedEntry>("phoneNumberEdit"), phone ?? "416" + Random.Shared.Next(1000000, 10000000));
        await app.Tap("General_00100");

        await app.OnPage<Register_PersonalInfoPage>();
        await app.Type(await Field(app, "RegisterPagesBaseRegistrationViewModel_00404"), "ann");
        await app.Type(await Field(app, "RegisterPagesBaseRegistrationViewModel_00405"), "lee");
        var address = await app.Named<AddressEditControl>("addressEditControl");
        var state = address.FindByName<SfComboBox>("cmbState");
        await app.Do(() => state.SelectedItem = ((IEnumerable<StateModel>)state.ItemsSource).Single(s => s.Name == "Ontario"));
        await app.Type(address.FindByName<Entry>("streetAddressEdit"), "1 Front St");
        await app.Type(address.FindByName<Entry>("cityEdit"), "Toronto");
        // The postal code is typed in lower case, and the first test expects it stored as "M5J
        // 2X5".
        await app.Type(address.FindByName<Entry>("zipCodeEdit"), "m5j 2x5");
        await app.Tap("General_00100");
        await app.OnPage<Register_SecurityInfoPage>();
    }

    /// <summary>Types the e-mail address (none: the phone number is the user name) and the password twice, then Next.</summary>
    private static async Task SecurityAsync(AppSession app, string email, string password)
    {
        if (email != null)
            await app.Type(await Field(app, "RegisterPagesSecurityInfoPage_01200"), email);
        await app.Type(await app.Named<Entry>("password"), password);
        await app.Type(await app.Named<Entry>("confirmPassword"), password);
        await app.Tap("General_00100");
    }

    private static async Task ConfirmCodeAsync(AppSession app, string sentTo)
    {
        await app.OnPage<Register_ConfirmRegistrationCodeCodePage>();
        // Earlier codes may exist after a resend, so only the newest is used.
        await app.Type(await app.Named<SfMaskedEntry>("verificationCodeEdit"), (await BackendFixture.CodesSentToAsync(sentTo)).Last());
        await app.Tap("General_00100");
    }

    /// <summary>Chooses the PIN 1234, opens both terms links, accepts the terms and creates the profile.</summary>
    private static async Task PinAndTermsAsync(AppSession app)
    {
        await app.OnPage<Register_SelectPINPage>();
        foreach (var (box, digit) in new[] { ("editChar1", "1"), ("editChar2", "2"), ("editChar3", "3"), ("editChar4", "4") })
            await app.Type(await app.Named<Entry>(box), digit);
        await app.Tap("General_00100");

        await app.OnPage<Register_AccepTermsPage>();
        // The terms label is the only one expected to have formatted text, since Find returns the
        // first match.
        var terms = await app.Find<Label>(l => l.FormattedText != null);
        // Each span's tap command is run directly, in span order, so BrowserRequests records the
        // links in that order.
        foreach (var link in terms.FormattedText.Spans.SelectMany(s => s.GestureRecognizers).OfType<TapGestureRecognizer>())
            await app.Do(() => link.Command.Execute(link.CommandParameter));
        var create = await app.Named<Button>("btnCreateProfile");
        // Create stays disabled until the terms checkbox is checked.
        Assert.False(create.IsEnabled);
        var accept = await app.Named<SfCheckBox>("checkAccept");
        await app.Do(() => accept.IsChecked = true);
        await app.Tap(create);
    }

    /// <summary>A new e-mail address within the app's 40 characters.</summary>
    private static string NewEmail() => $"r{Guid.NewGuid():N}"[..16] + "@example.com";

    /// <summary>The entry inside the input layout whose hint is the key's text.</summary>
    private static async Task<InputView> Field(AppSession app, string hintKey) =>
        (InputView)(await app.Find<SfTextInputLayout>(l => l.Hint == Text(hintKey))).Content;
}
