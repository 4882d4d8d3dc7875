namespace QuabeTo.Apps.Investor;

/// <summary>
/// The id of this install: made on the first start and kept in Preferences.
/// </summary>
public class DeviceID
{
    private const string DeviceIDSettingsKey = "DeviceID";

    public string GetDeviceID()
    {
        string deviceID = Preferences.Default.Get(DeviceIDSettingsKey, string.Empty);
        if (string.IsNullOrEmpty(deviceID))
        {
            deviceID = Guid.NewGuid().ToString();
            Preferences.Default.Set(DeviceIDSettingsKey, deviceID);
        }

        return deviceID;
    }
}
