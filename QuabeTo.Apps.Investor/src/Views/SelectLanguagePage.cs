/*
 * Lets the user pick a language on a page with no navigation bar or tab bar. The constructor sets
 * up the view model and starts the picker in dark mode with nothing selected. When the picker
 * reports a choice, its code goes to the view model, and then ButtonClicked fires.
 */
using Microsoft.Extensions.DependencyInjection;
using QuabeTo.Apps.Investor.Resources.Localization;
using QuabeTo.Apps.Investor.ViewModels;
using QuabeTo.Apps.Investor.Views.Controls;
using Syncfusion.Maui.Charts;
using Syncfusion.Maui.Core;
using QuabeTo.Common.Utils;

namespace QuabeTo.Apps.Investor.Views;
///
/// SelectLanguagePage
///
public partial class SelectLanguagePage : ContentPage
{
    /// <summary>
    /// The empty delegate means ButtonClicked can be raised even when nothing has subscribed.
    /// </summary>
    public event EventHandler ButtonClicked = delegate { };
    public SelectLanguagePage()
    {
        InitializeComponent();

        this.BindingContext = new LanguagePageViewModel(App.ServiceProvider.GetService<BaseViewModel>());
        NavigationPage.SetHasNavigationBar(this, false);

        selectLanguageControl.IsDarkMode = true;
        selectLanguageControl.SelLanguage = "";
    }
    protected override void OnAppearing()
    {
        base.OnAppearing();
        AppShell.SetNavBarTitle(Title);
        Shell.SetTabBarIsVisible(this, false);
    }

    private void selectLanguageControl_OnLanguageSelected(object sender, EventArgs e)
    {
        ((LanguagePageViewModel)BindingContext).SelLanguage = ((LanguageSelectedEventArgs)e).LangCode;
        // This is raised only after the view model holds the new code, so subscribers see the
        // chosen language.
        ButtonClicked(this, new EventArgs());
    }
}
