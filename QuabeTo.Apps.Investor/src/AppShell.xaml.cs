/*
 * Builds the app's tabbed shell. It registers absolute routes for the five tab pages, sets tab
 * titles from localized resources, and stores the latest shell in a static field so SetNavBarTitle
 * can update the title label from anywhere. Navigations whose target contains "/D_FAULT_" are
 * cancelled and redirected, and the hardware back button offers to quit instead of going back.
 */
using System.Linq;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.Views;

namespace QuabeTo.Apps.Investor;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class AppShell : Shell
{
    /// <summary>
    /// Set in the constructor; until a shell exists, SetNavBarTitle does nothing.
    /// </summary>
    private static AppShell _instance;

    public AppShell()
    {
        InitializeComponent();
        Routing.RegisterRoute("//HomePage", typeof(HomePage));
        Routing.RegisterRoute("//DiscoverPage", typeof(DiscoverPage));
        Routing.RegisterRoute("//WalletPage", typeof(WalletHomePage));
        Routing.RegisterRoute("//SettingsPage", typeof(SettingsPage));
        Routing.RegisterRoute("//MorePage", typeof(MorePage));
        _instance = this;
        tabHome.Title = LocalizationResourceManager.Instance["HomePage_01400"].ToString();
        tabDiscover.Title = LocalizationResourceManager.Instance["DiscoverPage_01600"].ToString();
        tabWallet.Title = LocalizationResourceManager.Instance["WalletPage_01500"].ToString();
        tabSettings.Title = LocalizationResourceManager.Instance["SetupPage_01728"].ToString();
        tabMore.Title = LocalizationResourceManager.Instance["MorePage_01750"].ToString();
        Navigating += OnShellNavigating;
    }

    private async void OnShellNavigating(object sender, ShellNavigatingEventArgs e)
    {
        var target = e.Target.Location.OriginalString;
        // Example: "//WalletPage/D_FAULT_" splits into "", "", "WalletPage", "D_FAULT_", so the
        // redirect goes to "//WalletPage".
        if (target.Contains("/D_FAULT_"))
        {
            // The original route is always cancelled; with fewer than four segments, no navigation
            // follows.
            e.Cancel();
            var rawUri = target.Split('/');
            if (rawUri.Length >= 4)
            {
                await App.Navigate("//" + rawUri[2]);
            }
        }
    }

    protected override bool OnBackButtonPressed()
    {
        // Dispatched so the alert can be awaited while this override still returns at once.
        Dispatcher.Dispatch(async () =>
        {
            if (await Application.Current.MainPage.DisplayAlert(LocalizationResourceManager.Instance["General_00147"].ToString(),
                LocalizationResourceManager.Instance["General_00150"].ToString(),
                LocalizationResourceManager.Instance["General_00153"].ToString(),
                LocalizationResourceManager.Instance["General_00154"].ToString()))
            {
                // Quits only when the user picks the accept button.
                Application.Current.Quit();
            }
        });

        // True marks the press as handled, so the shell never goes back on its own.
        return true;
    }

    private void OnBackButtonPressed(object sender, EventArgs e)
    {
        // Pops nothing when the stack holds one page or fewer, or when the top page is MainPage
        // itself.
        if (Application.Current.MainPage.Navigation.NavigationStack.Count > 1)
        {
            var currentPage = Application.Current.MainPage.Navigation.NavigationStack.LastOrDefault() as ContentPage;
            if (currentPage != null && currentPage != Application.Current.MainPage)
            {
                Application.Current.MainPage.Navigation.RemovePage(currentPage);
            }
        }
    }

    public static void SetNavBarTitle(string sTitle)
    {
        if (_instance is not null)
        {
            _instance.titleViewLabel.Text = sTitle;
        }
    }
}
