using CommunityToolkit.Maui;
using QuabeTo.Apps.Investor.Services;
using QuabeTo.Apps.Investor.ViewModels;

namespace QuabeTo.Apps.Investor;

/// <summary>
/// What a phone's platform calls to start the app: the App and the services its pages resolve
/// through App.ServiceProvider, all singletons.
/// </summary>
public static class MauiProgram
{
    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder.UseMauiApp<App>().UseMauiCommunityToolkit();

        builder.Services.AddSingleton<ITokenProvider, TokenProvider>();
        builder.Services.AddSingleton<IHttpClientHandlerService, HttpClientHandlerService>();
        builder.Services.AddSingleton<RestAPIService>();
        builder.Services.AddSingleton<BaseViewModel>();
        builder.Services.AddSingleton<BaseRegistrationViewModel>();

        var mauiApp = builder.Build();

        // BaseRegistrationViewModel.DataStore falls back to the DependencyService's instance.
        DependencyService.RegisterSingleton(mauiApp.Services.GetRequiredService<RestAPIService>());

        return mauiApp;
    }
}
