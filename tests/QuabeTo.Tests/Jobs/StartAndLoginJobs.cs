/*
 * Tests the app from first launch through login, device verification, password reset, the version
 * check, log out and exit. Each test opens an AppSession with StartAsync or StartLoggedInAsync;
 * tests that restart keep DataFolder from the first session and pass it to the second, so stored
 * settings survive the restart. Backend state is prepared or checked through BackendFixture: new
 * users, codes emailed to them, direct logins and app settings. Tests that change app settings put
 * them back in a finally block, because every test of the collection uses the same backend. The
 * private helpers at the end drive the remembered login and the reset popup in order.
 */
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.Views;
using QuabeTo.Common.Entities.Models;
using QuabeTo.Tests.Backend;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Inputs;
using static QuabeTo.Tests.Jobs.AppSession;

namespace QuabeTo.Tests.Jobs;

/// <summary>First start and language, log in, new device, forgotten password, outdated app, log out and exit.</summary>
[Collection(BackendCollection.Name)]
public class StartAndLoginJobs
{
    /// <summary>
    /// FillPasswordResetAsync types this into both new-password fields, and the reset tests then
    /// log in with it.
    /// </summary>
    private const string NewPassword = "Changed#456";

    [Fact]
    public async Task FirstStartAsksForTheLanguageThenOpensLogin()
    {
        string dataFolder;
        // With language null the app starts with no language chosen, so the first page is the
        // language selection.
        using (var app = await StartAsync(language: null))
        {
            // The data folder is kept before the session is disposed, so the second start reads
            // the same stored settings.
            dataFolder = app.DataFolder;
            await app.OnPage<SelectLanguagePage>();
            var hungarian = await app.Find<SfRadioButton>(b => b.ClassId == "hu");
            // Checking a language is enough to move on to login; no confirm tap is made.
            await app.Do(() => hungarian.IsChecked = true);

            await app.OnPage<LoginPage>();
            Assert.Equal("hu", Settings.LangCode);
        }

        // On the same data the language is remembered, so the second start goes straight to login.
        using var secondStart = await StartAsync(language: null, dataFolder: dataFolder);
        await secondStart.OnPage<LoginPage>();
    }

    [Fact]
    public async Task LogInOpensTheHomeTab()
    {
        // The assertions below read the stored Settings after the helper's login.
        using var app = await StartLoggedInAsync();

        // "Remember me" is off: the user name stays, the token and password are not kept.
        Assert.Equal(app.UserEmail, Settings.Username);
        Assert.Equal("", Settings.AccessToken);
        Assert.Equal("", Settings.Password);
    }

    [Fact]
    public async Task RememberMeLogsInByItselfAtTheNextStart()
    {
        string dataFolder;
        using (var app = await StartAsync())
        {
            dataFolder = app.DataFolder;
            // LogInRememberedAsync switches remember me on before logging in.
            await LogInRememberedAsync(app);
        }

        // On the same data folder the remembered login is used at start, and HomePage opens with
        // no login step.
        using var secondStart = await StartAsync(dataFolder: dataFolder);
        await secondStart.OnPage<HomePage>();
    }

    [Fact]
    public async Task LoginMistakesShowTheirAlerts()
    {
        using var app = await StartAsync();
        // The user is registered on this session's device before the login attempts.
        var (email, _) = await app.RegisterUserAsync();

        // A user name under 5 characters and no password: field errors, the page's alert.
        await app.Type(await app.Find<Entry>(e => !e.IsPassword), "abcd");
        await app.Tap("LoginPage_00205");
        // Every input layout on the page must show an error after the short user name and empty
        // password.
        Assert.All((await app.Elements()).OfType<SfTextInputLayout>(), layout => Assert.True(layout.HasError));
        Assert.Equal(Text("General_00107"), app.LastAlert);

        // The wrong password adds the second dialog, with the same General_00107 text the field
        // errors gave.
        await app.LogInAsync(email, "Wrong#999");
        Assert.Equal(2, app.Dialogs.Count);
        Assert.Equal(Text("General_00107"), app.LastAlert);

        // Four more wrong logins on the backend make five in a row with the one above; the right
        // password after them is answered with General_00141 instead of a login.
        for (var i = 0; i < 4; i++)
            await BackendFixture.LoginAsync(email, "Wrong#999");
        await app.LogInAsync(email, BackendFixture.Password);
        Assert.Equal(Text("General_00141"), app.LastAlert);

        // Pausing the service in the backend settings changes the login answer to General_00142;
        // finally resets them to a default model so later tests find the service running.
        await BackendFixture.SetAppSettingsAsync(new AppSettingsModel { IsServicePaused = true });
        try
        {
            await app.LogInAsync(email, BackendFixture.Password);
            Assert.Equal(Text("General_00142"), app.LastAlert);
        }
        finally
        {
            await BackendFixture.SetAppSettingsAsync(new AppSettingsModel());
        }
        // After all these refusals the app is still on the login page.
        await app.OnPage<LoginPage>();
    }

    [Fact]
    public async Task ANewDeviceIsVerifiedWithTheCodeSent()
    {
        using var app = await StartAsync();
        var email = BackendFixture.NewEmail();
        // The user is created only on the backend, and the returned api is used afterwards to read
        // that user's device state.
        var api = await BackendFixture.NewUserAsync(email);

        await app.LogInAsync(email, BackendFixture.Password);
        // Last takes the newest code the backend sent to this email.
        await app.Type(await app.Find<SfMaskedEntry>(), (await BackendFixture.CodesSentToAsync(email)).Last());
        await app.Tap("General_00113");

        await app.OnPage<HomePage>();
        // The backend must now report App.DeviceID as verified for this user.
        Assert.True((await api.GetUserInfoAsync(new UserDeviceInfoModel { DeviceID = Apps.Investor.App.DeviceID })).ReturnedData.DeviceVerified);
    }

    [Fact]
    public async Task AWrongDeviceCodeClearsTheSavedLogin()
    {
        using var app = await StartAsync();
        var email = BackendFixture.NewEmail();
        var api = await BackendFixture.NewUserAsync(email);
        // Remember me is switched on first so the test can show that a wrong code turns it off.
        var rememberMe = await app.Find<SfSwitch>();
        await app.Do(() => rememberMe.IsOn = true);

        await app.LogInAsync(email, BackendFixture.Password);
        var code = (await BackendFixture.CodesSentToAsync(email)).Last();
        // Replacing the first digit with 9, or with 0 if it already is 9, keeps the length but
        // makes the code wrong: 123456 becomes 923456 and 912345 becomes 012345.
        await app.Type(await app.Find<SfMaskedEntry>(), (code[0] == '9' ? "0" : "9") + code[1..]);
        await app.Tap("General_00113");

        // The wrong code shows HomePage_01404, clears RememberMe, returns to login and leaves the
        // device unverified.
        Assert.Equal(Text("HomePage_01404"), app.LastAlert);
        Assert.False(Settings.RememberMe);
        await app.OnPage<LoginPage>();
        Assert.False((await api.GetUserInfoAsync(new UserDeviceInfoModel { DeviceID = Apps.Investor.App.DeviceID })).ReturnedData.DeviceVerified);
    }

    [Fact]
    public async Task AForgottenPasswordIsResetWithTheCodeSent()
    {
        using var app = await StartAsync();
        var (email, _) = await app.RegisterUserAsync();
        await OpenPasswordResetAsync(app, email);

        // This tap makes the backend send a second code, as the count of two shows; the test fills
        // in the newest.
        await app.Tap("RegisterPagesConfirmCodeCommon_00802");
        Assert.Equal(2, (await BackendFixture.CodesSentToAsync(email)).Count);
        await FillPasswordResetAsync(app, (await BackendFixture.CodesSentToAsync(email)).Last());

        Assert.Equal(Text("LoginPage_00219"), app.LastAlert);
        // The old password no longer works on the backend, and the new one logs in through the
        // app.
        Assert.False((await BackendFixture.LoginAsync(email, BackendFixture.Password)).ReturnedData.IsSuccessfullLogon);
        await app.LogInAsync(email, NewPassword);
        await app.OnPage<HomePage>();
    }

    [Fact]
    public async Task AShortOrWrongResetCodeIsRefused()
    {
        using var app = await StartAsync();
        var (email, _) = await app.RegisterUserAsync();
        await OpenPasswordResetAsync(app, email);

        // A code under 6 characters: a field error, nothing sent.
        var codeEntry = await FillPasswordResetAsync(app, "12345");
        var error = await app.Find<Label>(l => l.StyleId == "passwordResetError");
        Assert.True(((SfTextInputLayout)codeEntry.Parent).HasError);
        Assert.Equal("", error.Text);

        var code = (await BackendFixture.CodesSentToAsync(email)).Last();
        // A wrong code of the right length, built as in the device test, is answered with the
        // invalid-code text in the error label; the old password still logs in.
        await FillPasswordResetAsync(app, (code[0] == '9' ? "0" : "9") + code[1..]);
        Assert.Equal(Text("RESET_PASSWORD_RESULT_INVALID_CODE"), error.Text);
        Assert.True((await BackendFixture.LoginAsync(email, BackendFixture.Password)).ReturnedData.IsSuccessfullLogon);
    }

    [Fact]
    public async Task AnOutdatedAppOffersTheDownloadLinksAndExits()
    {
        // Raising MinimumSupportedVersion to 2.0 makes this build count as outdated; finally puts
        // 1.0 back for the other tests.
        await BackendFixture.SetAppSettingsAsync(new AppSettingsModel { MinimumSupportedVersion = "2.0" });
        try
        {
            using var app = await StartAsync();
            var homeLink = await app.Find<Button>(b => b.StyleId == "btn_DownloadLink");
            // The second link is the last button on the page with that StyleId.
            var otherLink = (await app.Elements()).OfType<Button>().Last(b => b.StyleId == "btn_DownloadLink2");
            await app.Tap(homeLink);
            await app.Tap(otherLink);
            // Each link button shows its URI as text, and the phone must have been asked to open
            // exactly those two, in tap order.
            Assert.Equal([new Uri(homeLink.Text), new Uri(otherLink.Text)], app.Phone.BrowserRequests);

            // Tapping General_00147 asks the phone to quit once, counted by QuitRequests.
            await app.Tap("General_00147");
            Assert.Equal(1, app.Phone.QuitRequests);
        }
        finally
        {
            await BackendFixture.SetAppSettingsAsync(new AppSettingsModel { MinimumSupportedVersion = "1.0" });
        }
    }

    [Fact]
    public async Task LogOutClearsTheSavedLogin()
    {
        string dataFolder;
        using (var app = await StartAsync())
        {
            dataFolder = app.DataFolder;
            // Remember me is on here, so logging out is what must clear the token and password.
            await LogInRememberedAsync(app);
            await app.OpenTab<MorePage>("MorePage");
            await app.Tap("SetupPage_01700");

            await app.OnPage<LoginPage>();
            Assert.Equal("", Settings.AccessToken);
            Assert.Equal("", Settings.Password);
        }

        // The restart on the same data opens login, so nothing remembered is left.
        using var secondStart = await StartAsync(dataFolder: dataFolder);
        await secondStart.OnPage<LoginPage>();
        Assert.IsType<LoginPage>(await secondStart.Page());
    }

    [Fact]
    public async Task ExitAndTheBackButtonQuitOnlyOnYes()
    {
        using var app = await StartLoggedInAsync();
        await app.OpenTab<MorePage>("MorePage");

        // The false answers the first quit dialog with no; the second tap finds no answer queued,
        // and the app asks to quit, raising QuitRequests to 1.
        app.Phone.QueueAnswer(false);
        await app.Tap("General_00147");
        Assert.Equal(0, app.Phone.QuitRequests);
        await app.Tap("General_00147");
        Assert.Equal(1, app.Phone.QuitRequests);

        app.Phone.QueueAnswer(false);
        // The window's back button follows the same rule: no on the first press, a quit request on
        // the second.
        await app.Do(() => ((IWindow)app.Phone.Window).BackButtonClicked());
        Assert.Equal(1, app.Phone.QuitRequests);
        await app.Do(() => ((IWindow)app.Phone.Window).BackButtonClicked());
        Assert.Equal(2, app.Phone.QuitRequests);

        // Each of the four attempts showed one General_00150 dialog, and MorePage is still current
        // because quitting is only requested.
        Assert.Equal(4, app.Dialogs.Count(d => d.Message == Text("General_00150")));
        Assert.IsType<MorePage>(await app.Page());
    }

    /// <summary>Registers a user on this phone's device, turns "remember me" on and logs in.</summary>
    private static async Task LogInRememberedAsync(AppSession app)
    {
        var (email, _) = await app.RegisterUserAsync();
        var rememberMe = await app.Find<SfSwitch>();
        await app.Do(() => rememberMe.IsOn = true);
        // The login runs with remember me already on, then waits for HomePage.
        await app.LogInAsync(email, BackendFixture.Password);
        await app.OnPage<HomePage>();
    }

    /// <summary>"Forgot password", the user name, "confirm": the reset popup opens.</summary>
    private static async Task OpenPasswordResetAsync(AppSession app, string email)
    {
        await app.Tap("LoginPage_00203");
        // The reset popup's user-name entry is found by its StyleId.
        await app.Type(await app.Find<Entry>(e => e.StyleId == "passwordResetUserName"), email);
        await app.Tap("General_00127");
    }

    /// <summary>Types the code and the new password twice into the reset popup and presses "update".</summary>
    private static async Task<Entry> FillPasswordResetAsync(AppSession app, string code)
    {
        // The code entry is returned so callers can check its input layout for an error.
        var codeEntry = await app.Find<Entry>(e => e.StyleId == "passwordResetSecurityCode");
        await app.Type(codeEntry, code);
        await app.Type(await app.Find<Entry>(e => e.StyleId == "newPassword"), NewPassword);
        await app.Type(await app.Find<Entry>(e => e.StyleId == "confirmPassword"), NewPassword);
        // The LoginPage_00207 tap sends the code and new password.
        await app.Tap("LoginPage_00207");
        return codeEntry;
    }
}
