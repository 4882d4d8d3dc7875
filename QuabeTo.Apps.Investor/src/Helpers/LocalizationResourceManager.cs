using System.ComponentModel;
using System.Globalization;
using QuabeTo.Apps.Investor.Resources.Localization;

namespace QuabeTo.Apps.Investor.Helpers;

/// <summary>
/// Looks up the app's texts by key in the current language. Pages bind to
/// "LocalizationResourceManager[KEY]", so SetLanguage raises PropertyChanged to refresh them.
/// </summary>
public class LocalizationResourceManager : INotifyPropertyChanged
{
    public static LocalizationResourceManager Instance { get; } = new LocalizationResourceManager();

    private LocalizationResourceManager()
    {
    }

    /// <summary>
    /// The text for the key in the current culture (the neutral English text when the culture has
    /// none); a key with no text returns the key itself.
    /// </summary>
    public object this[string key]
    {
        get { return AppResources.ResourceManager.GetString(key, AppResources.Culture) ?? key; }
    }

    /// <summary>
    /// Switches the app to the language code ("en", "hu", "ja", "ko", "zh-Hans", "zh-Hant"), saves
    /// it in Settings.LangCode and refreshes every text bound through the indexer.
    /// </summary>
    public void SetLanguage(string code)
    {
        var culture = new CultureInfo(code);
        var formatCulture = CultureInfo.CreateSpecificCulture(code);

        CultureInfo.CurrentUICulture = culture;
        CultureInfo.CurrentCulture = formatCulture;
        CultureInfo.DefaultThreadCurrentUICulture = culture;
        CultureInfo.DefaultThreadCurrentCulture = formatCulture;
        AppResources.Culture = culture;

        Settings.LangCode = code;

        // A null name tells bindings that every indexer value ("Item[]") may have changed.
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
    }

    public event PropertyChangedEventHandler PropertyChanged;
}
