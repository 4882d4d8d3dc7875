/*
 * Static facade over MAUI Preferences and SecureStorage for login and locale settings. Username,
 * RememberMe, language and country codes are kept in plain Preferences. Password and AccessToken
 * pass through GetSecureValue and SetSecureValue, which keep them in SecureStorage and move any
 * copy found in Preferences over to it. The async SecureStorage calls are blocked on, so every
 * property stays synchronous.
 */
namespace QuabeTo.Apps.Investor.Helpers;

public static class Settings
{
    #region Setting Constants

    private const string UsernameSettingsKey = "Username";
    private const string PasswordSettingsKey = "Password";
    private const string RememberMeSettingsKey = "RememberMe";
    private const string AccessTokenSettingsKey = "AccessToken";
    private const string LanguageSettingsKey = "LanguageCode";
    private const string CountrySettingsKey = "CountryCode";

    /// <summary>
    /// Default handed to Preferences.Get, so an unset string setting reads as empty rather than
    /// null.
    /// </summary>
    private static readonly string SettingsDefault = string.Empty;

    #endregion

    public static string Username
    {
        get { return Preferences.Default.Get(UsernameSettingsKey, SettingsDefault); }
        set { Preferences.Default.Set(UsernameSettingsKey, value); }
    }

    public static string Password
    {
        get { return GetSecureValue(PasswordSettingsKey); }
        set { SetSecureValue(PasswordSettingsKey, value); }
    }

    public static string AccessToken
    {
        get { return GetSecureValue(AccessTokenSettingsKey); }
        set { SetSecureValue(AccessTokenSettingsKey, value); }
    }

    private static string GetSecureValue(string key)
    {
        // Task.Run starts the async read on the thread pool before blocking. A null result means
        // there is no secure entry yet.
        var value = Task.Run(() => SecureStorage.Default.GetAsync(key)).GetAwaiter().GetResult();
        if (value != null)
            return value;

        // Fallback for a value held in plain Preferences under the same key: a non-empty one is
        // copied into SecureStorage, and SetSecureValue then deletes the plain copy, so later
        // reads take the secure path.
        value = Preferences.Default.Get(key, SettingsDefault);
        if (!string.IsNullOrEmpty(value))
            SetSecureValue(key, value);

        return value;
    }

    private static void SetSecureValue(string key, string value)
    {
        // Null or empty clears both stores, so the getter then returns the empty default.
        if (string.IsNullOrEmpty(value))
        {
            SecureStorage.Default.Remove(key);
            Preferences.Default.Remove(key);
            return;
        }

        Task.Run(() => SecureStorage.Default.SetAsync(key, value)).GetAwaiter().GetResult();
        // Drops any plain copy once the secure write has finished.
        Preferences.Default.Remove(key);
    }

    public static bool RememberMe
    {
        // Reads as false until it is first set.
        get { return Preferences.Default.Get(RememberMeSettingsKey, false); }
        set { Preferences.Default.Set(RememberMeSettingsKey, value); }
    }

    public static string LangCode
    {
        get { return Preferences.Default.Get(LanguageSettingsKey, SettingsDefault); }
        set { Preferences.Default.Set(LanguageSettingsKey, value); }
    }

    public static string CountryCode
    {
        get { return Preferences.Default.Get(CountrySettingsKey, SettingsDefault); }
        set { Preferences.Default.Set(CountrySettingsKey, value); }
    }
}
