// Stand-in for the phone's Essentials platform services (Android/iOS): preferences and secure storage
// (kept in files in a data folder, as a phone keeps them across starts), device info, browser,
// phone dialer, e-mail composer and connectivity. Requests are printed and recorded in the host.
using System.Globalization;
using System.Text.Json;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;

namespace MauiHost;

// A string dictionary kept in a JSON file; each change is written at once.
sealed class FileStore
{
    readonly string _path;
    readonly Dictionary<string, string> _values;

    public FileStore(string path)
    {
        _path = path;
        _values = File.Exists(path)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
            : new Dictionary<string, string>();
    }

    public string Get(string key)
    {
        lock (_values)
            return _values.TryGetValue(key, out var value) ? value : null;
    }

    public bool Contains(string key)
    {
        lock (_values)
            return _values.ContainsKey(key);
    }

    public void Set(string key, string value) => Change(v => v[key] = value);

    public bool Remove(string key)
    {
        var removed = false;
        Change(v => removed = v.Remove(key));
        return removed;
    }

    public void RemoveWhere(Func<string, bool> match) => Change(v =>
    {
        foreach (var key in v.Keys.Where(match).ToList())
            v.Remove(key);
    });

    void Change(Action<Dictionary<string, string>> change)
    {
        lock (_values)
        {
            change(_values);
            File.WriteAllText(_path, JsonSerializer.Serialize(_values));
        }
    }
}

sealed class PhonePreferences : IPreferences
{
    readonly FileStore _store;

    public PhonePreferences(string path) => _store = new FileStore(path);

    static string Key(string key, string sharedName) => (sharedName ?? "") + "/" + key;

    public bool ContainsKey(string key, string sharedName = null) => _store.Contains(Key(key, sharedName));

    public void Remove(string key, string sharedName = null) => _store.Remove(Key(key, sharedName));

    public void Clear(string sharedName = null) => _store.RemoveWhere(k => k.StartsWith((sharedName ?? "") + "/"));

    /// <summary>
    /// Any value type is stored here through Convert.ToString; MAUI's Preferences accept only their
    /// supported types and throw NotSupportedException for the rest.
    /// </summary>
    public void Set<T>(string key, T value, string sharedName = null)
    {
        if (value == null)
            Remove(key, sharedName);
        else
            _store.Set(Key(key, sharedName), value switch
            {
                DateTime d => d.ToBinary().ToString(CultureInfo.InvariantCulture),
                DateTimeOffset o => o.ToString("O", CultureInfo.InvariantCulture),
                _ => Convert.ToString(value, CultureInfo.InvariantCulture),
            });
    }

    public T Get<T>(string key, T defaultValue, string sharedName = null)
    {
        var text = _store.Get(Key(key, sharedName));
        if (text == null)
            return defaultValue;
        object value = typeof(T) == typeof(DateTime) ? DateTime.FromBinary(long.Parse(text, CultureInfo.InvariantCulture))
            : typeof(T) == typeof(DateTimeOffset) ? DateTimeOffset.Parse(text, CultureInfo.InvariantCulture)
            : Convert.ChangeType(text, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T), CultureInfo.InvariantCulture);
        return (T)value;
    }
}

/// <summary>
/// Values are written as plain text to a JSON file in this stub, whereas MAUI's SecureStorage keeps
/// them in the iOS Keychain or encrypted Android storage.
/// </summary>
sealed class PhoneSecureStorage : ISecureStorage
{
    readonly FileStore _store;

    public PhoneSecureStorage(string path) => _store = new FileStore(path);

    public Task<string> GetAsync(string key) => Task.FromResult(_store.Get(key));

    public Task SetAsync(string key, string value)
    {
        ArgumentNullException.ThrowIfNull(value);
        _store.Set(key, value);
        return Task.CompletedTask;
    }

    public bool Remove(string key) => _store.Remove(key);

    public void RemoveAll() => _store.RemoveWhere(_ => true);
}

sealed class PhoneDeviceInfo : IDeviceInfo
{
    /// <summary>
    /// Every property returns a fixed value here, while MAUI's DeviceInfo reads the real device.
    /// </summary>
    public string Model => "Pixel 8";
    public string Manufacturer => "Google";
    public string Name => "Test phone";
    public string VersionString => "14";
    public Version Version => new(14, 0);
    public DevicePlatform Platform => DevicePlatform.Android;
    public DeviceIdiom Idiom => DeviceIdiom.Phone;
    public DeviceType DeviceType => DeviceType.Physical;
}

sealed class PhoneBrowser(PhoneHost host) : IBrowser
{
    public Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options)
    {
        host.Record(host._browserRequests, uri, $"browser opens {uri}");
        // Nothing is opened; the stub always reports success.
        return Task.FromResult(true);
    }
}

sealed class PhoneCallDialer(PhoneHost host) : IPhoneDialer
{
    public bool IsSupported => true;

    public void Open(string number)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(number);
        host.Record(host._dialedNumbers, number, $"dialer opens {number}");
    }
}

sealed class PhoneEmail(PhoneHost host) : IEmail
{
    public bool IsComposeSupported => true;

    public Task ComposeAsync(EmailMessage message)
    {
        host.Record(host._emails, message, $"e-mail composer opens: to {string.Join(", ", message?.To ?? [])}, subject \"{message?.Subject}\"");
        return Task.CompletedTask;
    }
}

sealed class PhoneConnectivity : IConnectivity
{
    public IEnumerable<ConnectionProfile> ConnectionProfiles => [ConnectionProfile.WiFi];
    public NetworkAccess NetworkAccess => NetworkAccess.Internet;
    /// <summary>
    /// Handlers are discarded, so ConnectivityChanged never fires here, unlike MAUI, which raises
    /// it when the network changes.
    /// </summary>
    public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged { add { } remove { } }
}
