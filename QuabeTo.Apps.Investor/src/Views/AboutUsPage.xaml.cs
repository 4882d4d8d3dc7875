/*
 * Code-behind for a page that offers outside links: the constructor attaches a view model built
 * from the app's service provider, and each appearance sets the nav bar title, hides the tab bar
 * and reloads REST data. The button handlers open the view model's links in the system browser or
 * close the page.
 */
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.ViewModels;

namespace QuabeTo.Apps.Investor.Views;

public partial class AboutUsPage : ContentPage
{
    
    public AboutUsPage()
	{
		InitializeComponent();
        BindingContext = new AboutUsPageViewModel(App.ServiceProvider.GetService<BaseViewModel>());
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        AppShell.SetNavBarTitle(Title);

        Shell.SetTabBarIsVisible(this, false);

        // LoadData is not awaited, so OnAppearing returns before the data arrives, and its bool
        // result is discarded.
        LoadData();
    }


    /// <summary>
    /// Returns true only when LoadRESTDataAsync completes without throwing.
    /// </summary>
    private async Task<bool> LoadData()
    {
        bool bRet = false;
        var vm = (AboutUsPageViewModel)BindingContext;
        try
        {
            vm.ShowBusyIndicator = true;
            try
            {
                await vm.LoadRESTDataAsync();
                bRet = true;

            }
            catch (Exception ex) 
            {
                Utils.HandleError(ex);
            }

            // The inner catch handles load errors, so this line clears the busy flag after both
            // success and failure.
            vm.ShowBusyIndicator = false;

        }
        catch(Exception ex) 
        {
            Utils.HandleError(ex);
        }

        return bRet;
    }

    private async void btn_ViewHomePage_Clicked(object sender, EventArgs e)
    {
        var vm = (AboutUsPageViewModel)BindingContext;
        await Browser.OpenAsync(vm.CorpWebsiteLink, BrowserLaunchMode.SystemPreferred);
    }
    
    private async void btn_ViewTerms_Clicked(object sender, EventArgs e)
    {
        var vm = (AboutUsPageViewModel)BindingContext;
        await Browser.OpenAsync(vm.TermsAndConditionsLink, BrowserLaunchMode.SystemPreferred);
    }

    private async void btn_ViewPrivacy_Clicked(object sender, EventArgs e)
    {
        var vm = (AboutUsPageViewModel)BindingContext;
        await Browser.OpenAsync(vm.PrivacyStatementLink, BrowserLaunchMode.SystemPreferred);
    }

    private async void BtnClose_Clicked(object sender, EventArgs e)
    {
        // Pops the top page off the current Shell navigation stack.
        await Shell.Current.Navigation.PopAsync();
    }
}
