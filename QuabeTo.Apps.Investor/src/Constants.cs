namespace QuabeTo.Apps.Investor;

/// <summary>
/// The app's own constants: its version, whether it is a debug build and the backend's address.
/// Inside the app's namespaces this hides QuabeTo.Common.Utils.Constants.
/// </summary>
public static class Constants
{
    public const string AppVersion = "Version: 1.0";

#if DEBUG
    public const bool IsDebugMode = true;
#else
    public const bool IsDebugMode = false;
#endif

    /// <summary>
    /// The backend web API; QUABETO_API_URL points it elsewhere.
    /// </summary>
    public static string ApiBaseUrl =>
        Environment.GetEnvironmentVariable("QUABETO_API_URL") is { Length: > 0 } url
            ? (url.EndsWith("/") ? url : url + "/")
            : "http://127.0.0.1:5080/";
}
