/*
 * Sets up the investor app at startup. The constructor reads the device ID and IP, fills the list
 * of supported languages, applies the stored culture, loads the access token and then chooses the
 * first page. Static members keep that state for the rest of the app and offer navigation helpers.
 * Navigate reaches the live instance through _instance so it can replace MainPage. The root page
 * depends on whether a language code is stored: with none, a language picker is shown, and its
 * button handler applies the choice and runs page selection again.
 */
using QuabeTo.Apps.Investor.Views;
using QuabeTo.Common.Entities.Models;

namespace QuabeTo.Apps.Investor;
public partial class App : Application
{
    /// <summary>
    /// Set in the constructor. The static Navigate uses it to replace this instance's MainPage, so
    /// Navigate cannot run before App is constructed.
    /// </summary>
    static App _instance; // big hack! for Navigate()

    public static IServiceProvider ServiceProvider { get; set; }

    // Global Variables

    public  static string? AccessToken { get; set; }
    public static string? DeviceID { get; set; }
    public static string? IPNumber { get; set; }
    public static UserDeviceInfoModel? UserDeviceInfo { get; set; }
    public static List<LanguageAndCountry>? SupportedLanguages { get; set; }
    public App(IServiceProvider sp)
    {
        DeviceID = new DeviceID().GetDeviceID();
        IPNumber = new IPAddress().GetIPNumber();
        _instance = this;
        ServiceProvider = sp;

        SupportedLanguages = new List<LanguageAndCountry>
        {
            new LanguageAndCountry { Language = "en", CountryCode = "CA" },
            new LanguageAndCountry { Language = "hu", CountryCode = "HU" },
            new LanguageAndCountry { Language = "ja", CountryCode = "JP" },
            new LanguageAndCountry { Language = "ko", CountryCode = "KR" },
            new LanguageAndCountry { Language = "zh-Hans", CountryCode = "CN" },
            new LanguageAndCountry { Language = "zh-Hant", CountryCode = "CN" },
        };

        Syncfusion.Licensing.SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");

        InitializeComponent();

        SetCulture(Helpers.Settings.LangCode);
        // Runs after DeviceID is assigned, because the device info model copies DeviceID.
        GetDeviceInfo();


        AccessToken = Helpers.Settings.AccessToken;
        SetMainPage();
    }
    /// <summary>
    /// Any route containing LoginPage, such as "//LoginPage", makes a plain NavigationPage the
    /// root. Every other route first builds a fresh AppShell, so Shell.Current is that new shell
    /// before GoToAsync runs.
    /// </summary>
    public static async Task Navigate(string route)
    {
        /// 1. This is hack to avoid navigation problems when app is close and re-open.
        /// 
        /// When the App is closed by user and re-opended, Before calling this function, app setmainpage has been exed, 
        /// but still getting some Routing errors. e.g. "Route case sensitivity does not match registered route..."
        

        if (route.Contains("LoginPage"))             // only for LoginPage hack now
        {
            _instance.MainPage = new NavigationPage(new LoginPage());
        }
        else
        {
            _instance.MainPage = new AppShell();

            await Shell.Current.GoToAsync(route);
        }
    }
    public static async Task PushModalAsync(Page page)
    {
        await Shell.Current.Navigation.PushModalAsync(page);
    }
    public static async Task PushAsync(Page page)
    {
        await Shell.Current.Navigation.PushAsync(page);
    }
    private void SetMainPage()
    {
        if (string.IsNullOrEmpty(Helpers.Settings.LangCode)) 
        {
            SelectLanguagePage ssp = new SelectLanguagePage();
            ssp.ButtonClicked += SelectLanguagePage_ButtonClicked;
            MainPage = new NavigationPage(ssp);
        }
        else
        {
            MainPage = new NavigationPage(new LoginPage());
        }
    }
    private void SelectLanguagePage_ButtonClicked(object sender, EventArgs e)
    {
        // The cast expects sender to be a SelectLanguagePage bound to a LanguagePageViewModel. If
        // no language is selected, English is applied.
        var viewModel = (ViewModels.LanguagePageViewModel)((SelectLanguagePage)sender).BindingContext;
        if (viewModel.SelLanguage != null)
        {
            SetCulture(viewModel.SelLanguage);
        }
        else
        {
            SetCulture("en");
        }
        // Checks Settings.LangCode again. If it is still empty, the picker is shown again on a new
        // page.
        SetMainPage();
    }
    /// <summary>
    /// A null or empty code is ignored, so the current language stays as it is.
    /// </summary>
    public static void SetCulture(string sLangCode)
    {
        if (!string.IsNullOrEmpty(sLangCode))
        {
            Helpers.LocalizationResourceManager.Instance.SetLanguage(sLangCode);
        }
    }
    /// <summary>
    /// Matching uses the exact culture name. A UI culture of "ja" matches, but "ja-JP" does not and
    /// falls through to "en". SupportedLanguages is filled by the constructor and must be set
    /// before this runs.
    /// </summary>
    public static string GetCulture()
    {
        var culture = "";

        // 1. From Settings
        if (!string.IsNullOrEmpty(Helpers.Settings.LangCode))  
            culture = Helpers.Settings.LangCode;
        // 2. From system
        else if (SupportedLanguages.Where(c => c.Language == System.Threading.Thread.CurrentThread.CurrentUICulture.Name).Any())
            culture = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
        // 3. Set as default
        if (string.IsNullOrEmpty(culture)) culture = "en";
        
        return culture;
    }
    /// <summary>
    /// Clears the stored token and credentials but keeps LangCode, so the next SetMainPage goes
    /// straight to LoginPage. The static AccessToken keeps its value.
    /// </summary>
    public static void ClearUserSettingsData()
    {
        Helpers.Settings.AccessToken = "";
        Helpers.Settings.RememberMe = false;
        Helpers.Settings.Username = "";
        Helpers.Settings.Password = "";
    }
   
    void GetDeviceInfo()
    {
        // If any device read throws, the exception is dropped and UserDeviceInfo keeps its
        // previous value, which is null on first start.
        try
        {
            UserDeviceInfo = new UserDeviceInfoModel
            {
                Model = Microsoft.Maui.Devices.DeviceInfo.Model.ToString(),
                Manufacturer = Microsoft.Maui.Devices.DeviceInfo.Manufacturer.ToString(),
                Name = Microsoft.Maui.Devices.DeviceInfo.Name.ToString(),
                Version = Microsoft.Maui.Devices.DeviceInfo.Version.ToString(),
                Platform = Microsoft.Maui.Devices.DeviceInfo.Platform.ToString(),
                Idiom = Microsoft.Maui.Devices.DeviceInfo.Idiom.ToString(),
                DeviceType = Microsoft.Maui.Devices.DeviceInfo.DeviceType.ToString(),
                DeviceID = DeviceID
            };
        }
        catch
        {  }
       
    }
}

public class LanguageAndCountry
{
    /// <summary>
    /// GetCulture compares this with CurrentUICulture.Name, so it must hold the full culture name,
    /// such as "zh-Hans".
    /// </summary>
    public string Language { get; set; }
    public string CountryCode { get; set; }
}
