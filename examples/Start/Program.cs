// Starts the app as a phone's platform does: the phone stand-in, MauiProgram.CreateMauiApp(), the
// app's window; then prints the page the app shows. Preferences and secure storage are kept in the
// data folder (first argument), so a second start remembers the language, the token and "remember me".
using MauiHost;
using QuabeTo.Apps.Investor;

var dataFolder = args.Length > 0
    ? args[0]
    : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "QuabeTo.Apps.Investor");

using var phone = PhoneHost.Start(dataFolder);
var mauiApp = await phone.Run(() => MauiProgram.CreateMauiApp());
await phone.OpenWindow(mauiApp);
await phone.WaitForIdle();
Console.WriteLine("The app shows " + await phone.Run(() => phone.CurrentPage?.GetType().Name));
