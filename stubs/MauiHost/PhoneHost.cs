// Stand-in for the phone platform (Android/iOS) that starts and runs a MAUI app: its UI thread,
// its Essentials services, its handlers and its dialogs. Nothing is drawn; what the user would see
// or be asked is printed and recorded, and dialogs are answered as a caller (a test) queued.
using System.Diagnostics;
using System.Reflection;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Hosting;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;

namespace MauiHost;

/// <summary>A dialog the app showed, and the answer the phone gave.</summary>
public sealed record PhoneDialog(string Kind, string Title, string Message, IReadOnlyList<string> Buttons, object Answer);

public sealed class PhoneHost : IDisposable
{
    static readonly TimeSpan DefaultTimeout = TimeSpan.FromSeconds(15);

    readonly PhoneSynchronizationContext _context;
    readonly ActivityListener _httpListener;
    readonly Queue<object> _answers = new();
    readonly List<Exception> _errors = new();
    readonly List<PhoneDialog> _dialogs = new();
    internal readonly List<Uri> _browserRequests = new();
    internal readonly List<string> _dialedNumbers = new();
    internal readonly List<EmailMessage> _emails = new();
    int _quitRequests;
    int _httpRequests; // HTTP requests sent by anyone in this process and not yet answered

    PhoneHost(string dataFolder)
    {
        DataFolder = dataFolder;
        Directory.CreateDirectory(dataFolder);
        _context = new PhoneSynchronizationContext(e => Record(_errors, e, "the app failed: " + e));
        Dispatcher = new PhoneDispatcher(_context);
        DispatcherProvider.SetCurrent(Dispatcher);
        SetInternal(typeof(MainThread), "SetCustomImplementation",
            new Func<bool>(() => _context.IsCurrentThread), new Action<Action>(a => Dispatcher.Dispatch(a)));
        SetInternal(typeof(Preferences), "SetDefault", new PhonePreferences(Path.Combine(dataFolder, "preferences.json")));
        SetInternal(typeof(SecureStorage), "SetDefault", new PhoneSecureStorage(Path.Combine(dataFolder, "securestorage.json")));
        SetInternal(typeof(DeviceInfo), "SetCurrent", new PhoneDeviceInfo());
        SetInternal(typeof(Browser), "SetDefault", new PhoneBrowser(this));
        SetInternal(typeof(PhoneDialer), "SetDefault", new PhoneCallDialer(this));
        SetInternal(typeof(Email), "SetDefault", new PhoneEmail(this));
        SetInternal(typeof(Connectivity), "SetCurrent", new PhoneConnectivity());
        DependencyService.RegisterSingleton<Microsoft.Maui.Controls.Internals.IFontNamedSizeService>(new PhoneFontNamedSizes());
        _httpListener = new ActivityListener
        {
            ShouldListenTo = source => source.Name == "System.Net.Http",
            Sample = (ref ActivityCreationOptions<ActivityContext> _) => ActivitySamplingResult.PropagationData,
            ActivityStarted = _ => Interlocked.Increment(ref _httpRequests),
            ActivityStopped = _ => Interlocked.Decrement(ref _httpRequests),
        };
        ActivitySource.AddActivityListener(_httpListener);
    }

    /// <summary>Starts the phone: its UI thread and its services, with preferences and secure storage
    /// kept in <paramref name="dataFolder"/> (a second start on the same folder finds them again).</summary>
    public static PhoneHost Start(string dataFolder) => new(dataFolder);

    public string DataFolder { get; }
    internal PhoneDispatcher Dispatcher { get; }
    public Application Application { get; private set; }
    public Window Window { get; private set; }

    public IReadOnlyList<PhoneDialog> Dialogs => Snapshot(_dialogs);
    public IReadOnlyList<Uri> BrowserRequests => Snapshot(_browserRequests);
    public IReadOnlyList<string> DialedNumbers => Snapshot(_dialedNumbers);
    public IReadOnlyList<EmailMessage> Emails => Snapshot(_emails);
    public int QuitRequests => Volatile.Read(ref _quitRequests);

    /// <summary>The page the user sees now: the top modal page, else the window's page, going down
    /// through a Shell's or NavigationPage's current page. Read it on the UI thread (in Run or WaitUntil).</summary>
    public Page CurrentPage => Window?.Page is Page root ? Visible(root.Navigation.ModalStack.LastOrDefault() ?? root) : null;

    /// <summary>The answer to the next dialog: for an alert true (accept) or false (cancel), for an
    /// action sheet the button's text, for a prompt the text typed (null cancels). Unqueued
    /// dialogs are accepted (an action sheet's first button).</summary>
    public void QueueAnswer(object answer)
    {
        lock (_answers)
            _answers.Enqueue(answer);
    }

    /// <summary>Creates the app's window as a phone's platform does when the app starts: the
    /// application from the app's services, its window, and handlers on both and on every page.</summary>
    public Task<Window> OpenWindow(MauiApp mauiApp) => Run(() =>
    {
        var mauiContext = new MauiContext(new PhoneServices(mauiApp.Services, this));
        var application = (Application)mauiApp.Services.GetRequiredService<IApplication>();
        Attach(application, new PhoneApplicationHandler(this), mauiContext);
        var window = (Window)((IApplication)application).CreateWindow(new ActivationState(mauiContext));
        Attach(window, new PhoneWindowHandler(), mauiContext);
        window.DescendantAdded += (_, e) => AttachPage(e.Element, mauiContext);
        AttachPages(window, mauiContext);
        ((IWindow)window).Created();
        ((IWindow)window).Activated();
        Application = application;
        Window = window;
        return window;
    });

    public Task Run(Action action) => Run(() => { action(); return Task.FromResult(true); });

    public Task<T> Run<T>(Func<T> func) => Run(() => Task.FromResult(func()));

    public Task Run(Func<Task> func) => Run(async () => { await func(); return true; });

    /// <summary>Runs <paramref name="func"/> on the phone's UI thread, as the user's touches do; its
    /// awaits come back to that thread.</summary>
    public Task<T> Run<T>(Func<Task<T>> func)
    {
        if (_context.IsCurrentThread)
            return func();
        var result = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
        _context.Post(_ =>
        {
            try
            {
                func().ContinueWith(t => result.TrySetFromTask(t), TaskContinuationOptions.ExecuteSynchronously);
            }
            catch (Exception e)
            {
                result.TrySetException(e);
            }
        }, null);
        return result.Task;
    }

    /// <summary>Waits, while the UI thread goes on, until <paramref name="condition"/> (run on the UI
    /// thread) holds. Throws if the app failed meanwhile or the time runs out.</summary>
    public async Task WaitUntil(Func<bool> condition, TimeSpan? timeout = null)
    {
        var clock = Stopwatch.StartNew();
        while (true)
        {
            ThrowIfFailed();
            if (await Run(condition))
                return;
            if (clock.Elapsed > (timeout ?? DefaultTimeout))
                throw new TimeoutException($"The condition did not hold within {timeout ?? DefaultTimeout}; the page shown is {await Run(() => CurrentPage?.GetType().Name)}.");
            await Task.Delay(10);
        }
    }

    /// <summary>Waits until the app has finished reacting: no work queued on the UI thread, no async
    /// void method (an event handler) still running, no HTTP request unanswered, for a short while.
    /// Work the app started and did not await (fire-and-forget tasks) is seen only through its HTTP
    /// requests; wait for its result with WaitUntil.</summary>
    public async Task WaitForIdle(TimeSpan? timeout = null)
    {
        var clock = Stopwatch.StartNew();
        var quiet = 0;
        while (quiet < 5)
        {
            ThrowIfFailed();
            // On the UI thread, the work item running this check is the one allowed.
            quiet = _context.IsIdle(_context.IsCurrentThread ? 1 : 0) && Volatile.Read(ref _httpRequests) == 0 ? quiet + 1 : 0;
            if (clock.Elapsed > (timeout ?? DefaultTimeout))
                throw new TimeoutException($"The app did not become idle within {timeout ?? DefaultTimeout}.");
            await Task.Delay(10);
        }
        ThrowIfFailed();
    }

    public void Dispose()
    {
        _httpListener.Dispose();
        _context.Stop();
    }

    internal void Record<T>(List<T> list, T item, string text)
    {
        Console.WriteLine("[phone] " + text);
        lock (list)
            list.Add(item);
    }

    internal void RecordQuit()
    {
        Console.WriteLine("[phone] the app asks to quit");
        Interlocked.Increment(ref _quitRequests);
    }

    internal Task<bool> Alert(Page page, AlertArguments args)
    {
        var answer = NextAnswer();
        var accepted = answer is bool b ? b : answer != null ? (string)answer == args.Accept : args.Accept != null;
        RecordDialog("alert", args.Title, args.Message, [args.Accept, args.Cancel], accepted);
        return Task.FromResult(accepted);
    }

    internal Task<string> ActionSheet(Page page, ActionSheetArguments args)
    {
        string[] buttons = [.. args.Buttons ?? [], args.Destruction, args.Cancel];
        var choice = NextAnswer() is { } answer ? (string)answer : buttons.FirstOrDefault(b => b != null);
        RecordDialog("action sheet", args.Title, null, buttons, choice);
        return Task.FromResult(choice);
    }

    internal Task<string> Prompt(Page page, PromptArguments args)
    {
        var text = HasAnswer() ? (string)NextAnswer() : args.InitialValue ?? "";
        RecordDialog("prompt", args.Title, args.Message, [args.Accept, args.Cancel], text);
        return Task.FromResult(text);
    }

    void RecordDialog(string kind, string title, string message, IEnumerable<string> buttons, object answer)
    {
        var dialog = new PhoneDialog(kind, title, message, buttons.Where(b => b != null).ToArray(), answer);
        Record(_dialogs, dialog, $"{kind} \"{title}\": \"{message}\" [{string.Join(" | ", dialog.Buttons)}] -> {answer ?? "(cancelled)"}");
    }

    bool HasAnswer()
    {
        lock (_answers)
            return _answers.Count > 0;
    }

    object NextAnswer()
    {
        lock (_answers)
            return _answers.Count > 0 ? _answers.Dequeue() : null;
    }

    void ThrowIfFailed()
    {
        Exception[] errors;
        lock (_errors)
        {
            errors = _errors.ToArray();
            _errors.Clear();
        }
        if (errors.Length > 0)
            throw new AggregateException("The app failed on the phone's UI thread.", errors);
    }

    void AttachPage(Element element, IMauiContext mauiContext)
    {
        if (element is not Page page || page.Handler != null)
            return;
        Attach(page, new PhonePageHandler(), mauiContext);
        if (page is Shell shell)
        {
            // A Shell's tab pages are made by the platform when their tab is shown.
            shell.PropertyChanged += (_, e) =>
            {
                if (e.PropertyName == nameof(Shell.CurrentState))
                    ShowShellContent(shell);
            };
            ShowShellContent(shell);
        }
    }

    static void ShowShellContent(Shell shell) =>
        ((IShellContentController)shell.CurrentItem?.CurrentItem?.CurrentItem)?.GetOrCreateContent();

    void AttachPages(Element element, IMauiContext mauiContext)
    {
        AttachPage(element, mauiContext);
        foreach (var child in ((IElementController)element).LogicalChildren)
            AttachPages(child, mauiContext);
    }

    static void Attach(Element element, IElementHandler handler, IMauiContext mauiContext)
    {
        handler.SetMauiContext(mauiContext);
        element.Handler = handler;
    }

    static Page Visible(Page page) => page switch
    {
        Shell shell => shell.CurrentPage is Page current ? Visible(current) : shell,
        IPageContainer<Page> container when container.CurrentPage != null => Visible(container.CurrentPage),
        FlyoutPage flyout when flyout.Detail != null => Visible(flyout.Detail),
        _ => page,
    };

    static IReadOnlyList<T> Snapshot<T>(List<T> list)
    {
        lock (list)
            return list.ToArray();
    }

    // Essentials keep their platform implementations behind internal setters, as a platform sets them.
    static void SetInternal(Type type, string method, params object[] args) =>
        type.GetMethod(method, BindingFlags.Static | BindingFlags.NonPublic)!.Invoke(null, args);
}
