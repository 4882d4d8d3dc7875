/*
 * Static UI helpers: turning a byte array into an ImageSource, parsing a hex string into a Color,
 * and HandleError. HandleError builds an EventLogModel from the exception and the current
 * settings, sends it through the RestAPIService resolved from App.ServiceProvider, and then shows
 * an alert on the main page. Failures while logging are swallowed, so the alert is still shown.
 */
using System.Globalization;
using QuabeTo.Apps.Investor.Services;
using QuabeTo.Common.Entities.Models;

namespace QuabeTo.Apps.Investor.Helpers;

public class Utils
{
    public static ImageSource GetImageFromBytes(byte[] bytes)
    {
        if (bytes != null)
        {
            try
            {
                // The factory makes a new MemoryStream over the same bytes each time the source is
                // loaded.
                return ImageSource.FromStream(() => new MemoryStream(bytes));
            }
            catch
            {
                // ignored
            }
        }

        // Null bytes or a failure give an empty string, turned into an ImageSource by its implicit
        // conversion from string.
        return "";
    }

    /// <summary>
    /// async void, so callers start it and go on without waiting for the log write or the alert.
    /// </summary>
    public static async void HandleError(Exception ex)
    {
        try
        {
            var rest = App.ServiceProvider.GetService<RestAPIService>();
            if (rest != null)
            {
                var eventLogModel = new EventLogModel
                {
                    UserName = Settings.Username,
                    Description = ex.ToString(),
                    DeviceInfo = App.UserDeviceInfo,
                    SourceIP = App.IPNumber,
                    CountryCode = Settings.CountryCode,
                    EventSource = Common.Utils.Enums.EventSource.APP,
                    EventType = Common.Utils.Enums.EventType.ERROR,
                    AppVersion = Constants.AppVersion,
                    TimeStamp = DateTime.Now.ToUniversalTime()
                };
                // Any exception from the service lookup, the model or this write falls to the
                // empty catch.
                await rest.WriteEventLog(eventLogModel);
            }
        }
        catch
        {
            // ignored
        }

        // When IsDebugMode is set the alert shows the full exception text; otherwise it shows a
        // generic message.
        if (Constants.IsDebugMode)
        {
            if (Application.Current.MainPage != null)
                await Application.Current.MainPage.DisplayAlert("Internal Error", ex.ToString(), "Close");
        }
        else
        {
            if (Application.Current.MainPage != null)
                await Application.Current.MainPage.DisplayAlert("Internal Error",
                    "Unexpected error occurred. Please try again later.", "Close");
        }
    }

    public static Color FromHex(string hex)
    {
        // The leading # is optional, and only six hex digits are accepted, e.g. "#1A2B3C" gives
        // R=26, G=43, B=60.
        hex = hex.StartsWith("#") ? hex.Substring(1) : hex;

        if (hex.Length != 6)
        {
            throw new Exception("Color not valid");
        }

        // Each two-digit pair parses to 0–255; a non-hex digit makes int.Parse throw.
        return Color.FromRgb(int.Parse(hex.Substring(0, 2), NumberStyles.HexNumber),
            int.Parse(hex.Substring(2, 2), NumberStyles.HexNumber),
            int.Parse(hex.Substring(4, 2), NumberStyles.HexNumber));
    }
}
