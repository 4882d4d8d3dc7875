/*
 * Shows the language-choice step of registration. The constructor wraps a registration view model
 * resolved from the app's service provider, preselects the current culture and starts the REST
 * data load. Choosing a language enables Next. Next stores the code on that view model, applies it
 * as the app culture and opens the phone-number page with the same view model.
 */
using Microsoft.Extensions.DependencyInjection;
using QuabeTo.Apps.Investor.ViewModels;

namespace QuabeTo.Apps.Investor.Views;

public partial class Register_SelectLanguagePage
{
    public Register_SelectLanguagePage()
    {
        InitializeComponent();

        BindingContext = new Register_SelectLanguagePageViewModel(App.ServiceProvider.GetService<BaseRegistrationViewModel>());

        selectLanguageControl.IsDarkMode = false;
        selectLanguageControl.SelLanguage = App.GetCulture();

        // Next stays disabled while the current culture is null or empty.
        btnNext.IsEnabled = !string.IsNullOrEmpty(selectLanguageControl.SelLanguage);

        // Not awaited, so the constructor returns before loading ends and the returned bool is
        // discarded.
        LoadData();
    }

    private async Task<bool> LoadData()
    {
        bool bRet = false;
        var vm = (Register_SelectLanguagePageViewModel) BindingContext;

        try
        {
            vm.ShowBusyIndicator = true;

            try
            {
                bRet = await vm.BaseRegistrationViewModel!.LoadRESTDataAsync();
            }
            catch (Exception e)
            {
                Helpers.Utils.HandleError(e);
            }

            // Still reached when loading throws, because the inner catch handles the error.
            vm.ShowBusyIndicator = false;
        }
        catch (Exception e)
        {
            Helpers.Utils.HandleError(e);
        }

        return bRet;
    }

    private void selectLanguageControl_OnLanguageSelected(object? sender, EventArgs e)
    {
        // Selection only ever enables Next; an empty selection leaves the button as it was.
        if (!string.IsNullOrEmpty(selectLanguageControl.SelLanguage))
        {
            btnNext.IsEnabled = true;
        }
    }

    private async void BtnNext_OnClicked(object? sender, EventArgs e)
    {
        var vm = (Register_SelectLanguagePageViewModel)BindingContext;
        vm.BaseRegistrationViewModel!.LangCode = selectLanguageControl.SelLanguage;

        App.SetCulture(vm.BaseRegistrationViewModel.LangCode);

        await Application.Current.MainPage.Navigation.PushAsync(new Register_PhoneNumberPage(vm.BaseRegistrationViewModel));

        vm.ShowBusyIndicator = false;
    }
}
