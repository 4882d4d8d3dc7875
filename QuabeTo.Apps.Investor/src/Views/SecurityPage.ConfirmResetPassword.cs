#if LEFT_OUT
// ViewModels.Interface (ISecurity) is found nowhere in this project.
using QuabeTo.Apps.Investor.ViewModels.Interface;
#endif
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Inputs;

namespace QuabeTo.Apps.Investor.Views;

public partial class SecurityPage : ContentPage
{
#if LEFT_OUT
	// ISecurity, AppConstants, IApiService, EntryExtensions, ErrorAlert are found nowhere; the main file has both members.
	ISecurity? customViewModel;

	public SecurityPage()
	{
		InitializeComponent();

		// The fallback means customViewModel is never null after construction, even without a
		// service provider or registration.
		BindingContext = customViewModel = AppConstants.ServiceProvider?.GetService<ISecurity>() ?? new ViewModels.SecurityPageViewModel();
        customViewModel?.NotifyPasswordSaved();

        Toolkit.UI.EntryExtensions.SetHandlers();
    }

	private async void btn_ConfirmResetPassword_Clicked(object sender, EventArgs e)
	{
        customViewModel?.NotifyPasswordSaved();

        string? newPassword = customViewModel?.NewPassword;
        string? confirmPassword = customViewModel?.ConfirmNewPassword;

        if (customViewModel?.PlaceholderUnchanged == true && (string.IsNullOrWhiteSpace(newPassword) || string.IsNullOrWhiteSpace(confirmPassword)))
        {
            await this.ErrorAlert(AppConstants.ServiceProvider?.GetService<IApiService>().LocalizationResourceManager["LOGIN_USER_PASS_MANDATORY"]?.ToString() ?? string.Empty);
            return;
        }

        // Runs after the emptiness check, so two blank fields get the mandatory message rather
        // than the mismatch one.
        if (customViewModel?.PlaceholderUnchanged == true && (confirmPassword != newPassword))
        {
            await this.ErrorAlert(AppConstants.ServiceProvider?.GetService<IApiService>().LocalizationResourceManager["SECURITY_04"]?.ToString() ?? string.Empty);
            return;
        }

        // Unlike the two checks above, this one applies whatever PlaceholderUnchanged is.
        if (string.IsNullOrWhiteSpace(customViewModel?.ConfirmPassword))
        {
            await this.ErrorAlert(AppConstants.ServiceProvider?.GetService<IApiService>().LocalizationResourceManager["LOGIN_USER_PASS_MANDATORY"]?.ToString() ?? string.Empty);
            return;
        }

        if (await customViewModel?.ConfirmResetPassword() == true)
        {
            // The screen closes only on success; any other result keeps it open with the
            // wrong-password message.
            await Navigation.PopAsync();
        }
        else
            await this.ErrorAlert(AppConstants.ServiceProvider?.GetService<IApiService>().LocalizationResourceManager["LOGIN_USER_PASS_WRONG"]?.ToString() ?? string.Empty);
    }

#endif

    private DataTemplate CreateConfirmResetPasswordTemplate() => new DataTemplate(() =>
    {
        var confirmButton = new Button
        {
            StyleId = "btn_ConfirmResetPassword",
            Margin = new Thickness(10, 0, 10, 0),
            Style = (Style?)FindResource("textURLStyle"),
            TextColor = (Color?)FindResource("LogoBlue"),
            BackgroundColor = Colors.White,
        };
        confirmButton.SetBinding(Button.TextProperty, new Binding("LocalizationResourceManager[LoginPage_00207]", BindingMode.OneWay));
        // Each button this template creates shares the same page handler.
        confirmButton.Clicked += btn_ConfirmResetPassword_Clicked;

        var grid = new Grid
        {
            BackgroundColor = Colors.White,
            Margin = new Thickness(10, 0, 10, 0),
        };
        grid.Children.Add(confirmButton);

        return grid;
    });

    private object? FindResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
            return value;

        // Page resources take precedence over application resources; a key found in neither yields
        // null.
        return Application.Current?.Resources.TryGetValue(key, out value) == true ? value : null;
    }
}
