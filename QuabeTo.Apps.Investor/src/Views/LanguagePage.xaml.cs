/*
 * Lets the user choose the app language: the constructor preselects the current culture, Confirm
 * applies and stores the choice and then returns to the settings page, and Cancel just pops back.
 */
using Microsoft.Extensions.DependencyInjection;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.ViewModels;
using System;

namespace QuabeTo.Apps.Investor.Views;

public partial class LanguagePage : ContentPage
{
    public LanguagePage()
    {
        InitializeComponent();
        BindingContext = new LanguagePageViewModel(App.ServiceProvider.GetService<BaseViewModel>());
        this.selectLanguageControl.IsDarkMode = false;
        // Preselects the culture currently in use, so confirming without a change reapplies the
        // same language.
        this.selectLanguageControl.SelLanguage = App.GetCulture();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        AppShell.SetNavBarTitle(this.Title);
        Shell.SetTabBarIsVisible(this, false);
    }

    private async void BtnConfirm_Clicked(object sender, EventArgs e)
    {
        var viewModel = (LanguagePageViewModel)BindingContext;
        try
        {
            viewModel.ShowBusyIndicator = true;
            if (!string.IsNullOrEmpty(this.selectLanguageControl.SelLanguage))
            {
                // Update dynamically switch language/cultural
                try { App.SetCulture(this.selectLanguageControl.SelLanguage); } catch { }
                // Runs even if SetCulture threw above, because that exception is swallowed.
                await viewModel.UpdateLanguageAsync(this.selectLanguageControl.SelLanguage);
                // Read after the culture switch, so the title comes from the newly chosen
                // language.
                viewModel.Title = LocalizationResourceManager.Instance["SetupPage_01728"].ToString();
            }

        }
        catch (Exception ex) { Utils.HandleError(ex); }
        finally
        {
            // Sits in finally, so the page leaves after an error or an empty selection too.
            await App.Navigate($"//{nameof(SettingsPage)}");
            viewModel.ShowBusyIndicator = false;
        }
    }

    private async void BtnCancel_Clicked(object sender, EventArgs e) => await Shell.Current.Navigation.PopAsync();
}
