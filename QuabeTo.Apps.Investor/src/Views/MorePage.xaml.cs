/*
 * Provides a settings-style page with logout, exit, and entries that open contact and about pages.
 * The constructor wraps a BaseViewModel resolved from the app service provider in a
 * MorePageViewModel and sets it as the binding context. Every handler that touches the busy
 * indicator casts that binding context back to MorePageViewModel. Logout and exit act only after a
 * localized confirmation alert. Each entry's tap and swipe gestures share one helper.
 */
namespace QuabeTo.Apps.Investor.Views;

using Microsoft.Extensions.DependencyInjection;
using Syncfusion.Maui.Core;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.ViewModels;

/// <summary>
/// MorePage.
/// </summary>
public partial class MorePage : ContentPage
{
    /// <summary>
    /// Initializes a new instance of the <see cref="MorePage"/> class.
    /// </summary>
    public MorePage()
    {
        InitializeComponent();

        // The handlers below cast BindingContext to MorePageViewModel, so changing this type
        // breaks them.
        BindingContext = new MorePageViewModel(App.ServiceProvider.GetService<BaseViewModel>());
    }

    /// <summary>
    /// OnAppearing.
    /// </summary>
    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Runs on every appearance, so the shell bar shows this page's title again when the user
        // returns here.
        AppShell.SetNavBarTitle(this.Title);
        NavigationPage.SetHasBackButton(this, false);
    }

    /// <summary>
    /// BtnLogout_Clicked.
    /// </summary>
    /// <param name="sender">sender.</param>
    /// <param name="e">e.</param>
    private async void BtnLogout_Clicked(object sender, EventArgs e)
    {
        // DisplayAlert yields true when the third (accept) button is pressed and false for the
        // fourth (cancel).
        bool action = await Application.Current.MainPage.DisplayAlert(
            LocalizationResourceManager.Instance["General_00152"].ToString(),// title
            LocalizationResourceManager.Instance["General_00151"].ToString(),// message
            LocalizationResourceManager.Instance["General_00153"].ToString(),// ok
            LocalizationResourceManager.Instance["General_00154"].ToString());//cancel
        if (action)
        {
            // Clears both the persisted settings and the in-memory token before navigating away.
            Settings.AccessToken = "";
            Settings.Password = "";
            App.AccessToken = "";

            MorePageViewModel vm = (MorePageViewModel)this.BindingContext;
            vm.ShowBusyIndicator = true;
            // The leading "//" is the Shell absolute-route form.
            await App.Navigate("//LoginPage");
            // Reset only after the awaited navigation finishes, so the indicator spans the whole
            // transition.
            vm.ShowBusyIndicator = false;
        }
    }

    /// <summary>
    /// BtnExit_Clicked.
    /// </summary>
    /// <param name="sender">sender.</param>
    /// <param name="e">e.</param>
    private async void BtnExit_Clicked(object sender, EventArgs e)
    {
        bool action = await Application.Current.MainPage.DisplayAlert(
            LocalizationResourceManager.Instance["General_00147"].ToString(),// title
            LocalizationResourceManager.Instance["General_00150"].ToString(),// message
            LocalizationResourceManager.Instance["General_00153"].ToString(),// ok
            LocalizationResourceManager.Instance["General_00154"].ToString());//cancel
        if (action)
        {
            // Reached only after the user confirms the exit alert.
            Application.Current.Quit();
        }
    }

    /// <summary>
    /// ContactUs_Swiped.
    /// </summary>
    /// <param name="sender">sender.</param>
    /// <param name="e">e.</param>
    private void ContactUs_Swiped(object sender, SwipedEventArgs e)
    {
        ShowContactUs();
    }

    /// <summary>
    /// ContactUs_Tapped.
    /// </summary>
    /// <param name="sender">sender.</param>
    /// <param name="e">e.</param>
    private void ContactUs_Tapped(object sender, TappedEventArgs e)
    {
        ShowContactUs();
    }

    /// <summary>
    /// Shows the busy indicator while the awaited push runs and hides it once the push completes.
    /// </summary>
    private async void ShowContactUs()
    {
        MorePageViewModel vm = (MorePageViewModel)this.BindingContext;
        vm.ShowBusyIndicator = true;
        await App.PushAsync(new ContactUsPage());
        vm.ShowBusyIndicator = false;
    }

    /// <summary>
    /// AboutUs_Tapped.
    /// </summary>
    /// <param name="sender">sender.</param>
    /// <param name="e">e.</param>
    private void AboutUs_Tapped(object sender, TappedEventArgs e)
    {
        ShowAboutUs();
    }

    /// <summary>
    /// AboutUs_Swiped.
    /// </summary>
    /// <param name="sender">sender.</param>
    /// <param name="e">e.</param>
    private void AboutUs_Swiped(object sender, SwipedEventArgs e)
    {
        ShowAboutUs();
    }

    /// <summary>
    /// Uses the same busy-indicator pattern as ShowContactUs, around pushing AboutUsPage.
    /// </summary>
    private async void ShowAboutUs()
    {
        MorePageViewModel vm = (MorePageViewModel)this.BindingContext;
        vm.ShowBusyIndicator = true;
        await App.PushAsync(new AboutUsPage());
        vm.ShowBusyIndicator = false;
    }
}
