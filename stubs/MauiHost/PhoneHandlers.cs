// Stand-in for the phone platform's handlers (Android/iOS): the application, the window and every
// page get a handler that draws nothing, so that MAUI's navigation, alerts and Quit reach the host.
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Handlers;

namespace MauiHost;

sealed class PhoneApplicationHandler : ElementHandler<IApplication, object>
{
    // Application.Quit() invokes "Terminate".
    public PhoneApplicationHandler(PhoneHost host)
        : base(new PropertyMapper<IApplication, PhoneApplicationHandler>(),
               new CommandMapper<IApplication, PhoneApplicationHandler> { ["Terminate"] = (_, _, _) => host.RecordQuit() })
    {
    }

    protected override object CreatePlatformElement() => new();
}

sealed class PhoneWindowHandler : ElementHandler<IWindow, object>, IWindowHandler
{
    public PhoneWindowHandler() : base(new PropertyMapper<IWindow, PhoneWindowHandler>())
    {
    }

    protected override object CreatePlatformElement() => new();
}

sealed class PhonePageHandler : ViewHandler<IView, object>
{
    // A NavigationPage waits for its platform to finish each push and pop; nothing is animated here.
    static readonly CommandMapper<IView, PhonePageHandler> Commands = new()
    {
        [nameof(IStackNavigation.RequestNavigation)] = (_, view, request) =>
            ((IStackNavigation)view).NavigationFinished(((NavigationRequest)request).NavigationStack),
    };

    public PhonePageHandler() : base(new PropertyMapper<IView, PhonePageHandler>(), Commands)
    {
    }

    protected override object CreatePlatformView() => new();
}

// The services a phone's platform hands to its handlers: the app's own, plus the UI thread's
// dispatcher and the alert, action sheet and prompt dialogs, which MAUI looks up as keyed services.
sealed class PhoneServices(IServiceProvider services, PhoneHost host) : IServiceProvider, IKeyedServiceProvider
{
    public object GetService(Type serviceType) =>
        serviceType == typeof(IDispatcher) ? host.Dispatcher : services.GetService(serviceType);

    public object GetKeyedService(Type serviceType, object serviceKey) => serviceKey switch
    {
        "Microsoft.Maui.Controls.DisplayAlert" when serviceType == typeof(Func<Page, AlertArguments, Task<bool>>) =>
            new Func<Page, AlertArguments, Task<bool>>(host.Alert),
        "Microsoft.Maui.Controls.DisplayActionSheet" when serviceType == typeof(Func<Page, ActionSheetArguments, Task<string>>) =>
            new Func<Page, ActionSheetArguments, Task<string>>(host.ActionSheet),
        "Microsoft.Maui.Controls.DisplayPrompt" when serviceType == typeof(Func<Page, PromptArguments, Task<string>>) =>
            new Func<Page, PromptArguments, Task<string>>(host.Prompt),
        _ => (services as IKeyedServiceProvider)?.GetKeyedService(serviceType, serviceKey),
    };

    public object GetRequiredKeyedService(Type serviceType, object serviceKey) =>
        GetKeyedService(serviceType, serviceKey)
        ?? throw new InvalidOperationException($"No service for type '{serviceType}' with key '{serviceKey}'.");
}
