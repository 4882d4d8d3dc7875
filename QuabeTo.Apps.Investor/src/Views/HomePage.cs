using QuabeTo.Apps.Investor.Helpers;

namespace QuabeTo.Apps.Investor.Views;

/// <summary>
/// The shell's Home tab, where the login ends: a page with its title.
/// </summary>
public class HomePage : ContentPage
{
    public HomePage()
    {
        Title = LocalizationResourceManager.Instance["HomePage_01400"].ToString();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        AppShell.SetNavBarTitle(Title);
    }
}
