/*
 * Checks that Settings keeps its values through the phone host, which stores them in a data
 * folder. xUnit builds a new instance of the class for each test, so every test gets its own
 * folder, and Dispose deletes it. The tests cover three cases: a secure value found in plain
 * Preferences moves to SecureStorage when read, clearing a secure value removes it from both
 * stores, and values survive stopping and restarting the host on the same folder.
 */
using MauiHost;
using Microsoft.Maui.Storage;
using QuabeTo.Apps.Investor.Helpers;

namespace QuabeTo.Tests.App;

/// <summary>The app's saved settings, kept by the phone stand-in in a data folder.</summary>
[Collection("Phone")]
public class SettingsTests : IDisposable
{
    readonly string _dataFolder = Path.Combine(Path.GetTempPath(), "quabeto-tests", Guid.NewGuid().ToString("N"));

    public void Dispose() => Directory.Delete(_dataFolder, true);

    [Fact]
    public async Task SecureValueInPlainPreferencesMovesToSecureStorage()
    {
        using var phone = PhoneHost.Start(_dataFolder);
        // Puts the token in plain Preferences only; reading Settings.AccessToken must return it,
        // drop the plain copy and write it to SecureStorage.
        Preferences.Default.Set("AccessToken", "old-token");

        Assert.Equal("old-token", Settings.AccessToken);
        Assert.False(Preferences.Default.ContainsKey("AccessToken"));
        Assert.Equal("old-token", await SecureStorage.Default.GetAsync("AccessToken"));
    }

    [Fact]
    public async Task ClearedSecureValueLeavesNoCopyInEitherStore()
    {
        using var phone = PhoneHost.Start(_dataFolder);
        Settings.Password = "secret";
        // The stale plain copy is written after the secure one, so clearing must remove the value
        // from both stores and not just from SecureStorage.
        Preferences.Default.Set("Password", "stale");

        Settings.Password = "";

        Assert.Null(await SecureStorage.Default.GetAsync("Password"));
        Assert.False(Preferences.Default.ContainsKey("Password"));
        // A cleared value reads back as an empty string, not null.
        Assert.Equal("", Settings.Password);
    }

    [Fact]
    public void SettingsSurviveASecondStart()
    {
        using (PhoneHost.Start(_dataFolder))
        {
            Settings.LangCode = "hu";
            Settings.AccessToken = "token";
            Settings.RememberMe = true;
        }

        // The first host is disposed before this start, so the values can only come from what was
        // written to the data folder.
        using (PhoneHost.Start(_dataFolder))
        {
            Assert.Equal("hu", Settings.LangCode);
            Assert.Equal("token", Settings.AccessToken);
            Assert.True(Settings.RememberMe);
        }
    }
}
