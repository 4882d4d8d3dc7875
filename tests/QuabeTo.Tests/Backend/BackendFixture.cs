/*
 * Runs one backend server for every test class in the "Backend" collection and offers the helpers
 * those tests share. xUnit calls InitializeAsync once for the collection. It starts ApiServerHost
 * on a free loopback port and publishes the address in QUABETO_API_URL, which Server() reads, so
 * the helpers only work after that call. The helpers build RestAPIService clients with a fixed
 * token, register and sign in new users, deposit by card and read financials. They also read codes
 * from the server's outbox and change its app settings through a test-only route. Because the
 * server is shared, each test creates its own user with a fresh email.
 */
using Newtonsoft.Json;
using QuabeTo.Apps.Investor.Services;
using QuabeTo.Common.Entities.Models;
using QuabeTo.Stubs.ApiServer;
using static QuabeTo.Common.Utils.Enums;

namespace QuabeTo.Tests.Backend;

[CollectionDefinition(Name)]
public sealed class BackendCollection : ICollectionFixture<BackendFixture>
{
    public const string Name = "Backend";
}

/// <summary>Starts the backend stand-in on a free loopback port and points the app's client at it.</summary>
public sealed class BackendFixture : IAsyncLifetime
{
    public const string Password = "Secret#123";

    private ApiServerHost _server;

    public async Task InitializeAsync()
    {
        // Port 0 lets the system pick a free port, so runs do not collide; the address actually
        // bound is what gets published.
        _server = await ApiServerHost.StartAsync("http://127.0.0.1:0");
        Environment.SetEnvironmentVariable("QUABETO_API_URL", _server.Address);
    }

    public async Task DisposeAsync() => await _server.DisposeAsync();

    /// <summary>
    /// With no token the client is anonymous; FixedToken hands the same token to every request.
    /// </summary>
    public static RestAPIService Client(string token = null) => new(new FixedToken(token), new HttpClientHandlerService());

    /// <summary>
    /// The "N" format gives 32 hex digits with no hyphens, so each call yields a new address on the
    /// shared server.
    /// </summary>
    public static string NewEmail() => $"u{Guid.NewGuid():N}@example.com";

    public static ApplicationUserRegistrationModel Registration(string email) => new()
    {
        UserName = email, Email = email, PhoneNumber = "416" + Random.Shared.Next(1000000, 10000000), CountryId = 1, FirstName = "Ann", LastName = "Lee",
        Password = Password, ConfirmPassword = Password, PIN = "1234", LanguageCode = "en",
        NotificationPreferenceType = NotificationPreferenceType.Email, DeviceInfo = new UserDeviceInfoModel { DeviceID = "device-1" },
        Address = new AddressModel { CountryId = 1, StateId = 1, City = "Toronto", StreetAddress = "1 Front St", ZipCode = "M5J 2X5" }
    };

    public static Task<APIResult<LoginResult>> LoginAsync(string userName, string password) =>
        Client().LoginAsync(new UserLoginModel { Password = password, LoginModel = new LoginModel { UserName = userName } });

    /// <summary>Registers a new user in Canada and returns a client signed in as that user.</summary>
    public static async Task<RestAPIService> NewUserAsync(string email = null)
    {
        email ??= NewEmail();
        // Registration must report OK before the login; otherwise the test stops here instead of
        // failing later on a null token.
        Assert.Equal(UserRegistrationResultCode.OK, (await Client().RegisterUserAsync(Registration(email))).ReturnedData.UserRegistrationResultCode);
        return Client((await LoginAsync(email, Password)).ReturnedData.AccessToken);
    }

    /// <summary>Adds a card with the primary address as billing address and deposits the amount by card.</summary>
    public static async Task<TransactionStatusCode> DepositByCardAsync(RestAPIService api, decimal amount)
    {
        // Single requires exactly one primary address, the one Registration supplied, and throws
        // if there is none or more than one.
        var address = (await api.GetInvestorAddressesAsync()).ReturnedData.Single(a => a.IsUserPrimaryAddress);
        var card = (await api.CreatePaymentCardAsync(new PaymentCardModel
        {
            PaymentCardTypeId = 2, CardNumber = "4111 1111 1111 1111", NameOnCard = "Ann Lee", ExpMonth = 12, ExpYear = DateTime.UtcNow.Year % 100 + 2,
            SecurityCode = "123", BillingAddressId = address.Id
        })).ReturnedData;
        // Returns the deposit's status instead of asserting it, so callers can expect REJECTED;
        // the reference number is fetched from the server first.
        return (await api.InitiateDepositAsync(new InvestorTransactionInitiateModel
        {
            InvestorTransactionTypeCode = InvestorTransactionTypeCode.ACC_FUNDS_DEP, PaymentTypeCode = PaymentTypeCode.CARD,
            PaymentCardId = card.Id, Amount = amount, ReferenceNumber = (await api.GenerateTransactionReferenceNumberAsync()).ReturnedData
        })).ReturnedData;
    }

    public static async Task<InvestorFinancialsModel> FinancialsAsync(RestAPIService api) => (await api.GetInvestorFinancialsAsync()).ReturnedData;

    /// <summary>The server itself: its outbox and its test-only routes.</summary>
    public static HttpClient Server() => new() { BaseAddress = new Uri(Environment.GetEnvironmentVariable("QUABETO_API_URL")) };

    /// <summary>The codes the backend sent to the address (each message ends with its code), oldest first.</summary>
    public static async Task<List<string>> CodesSentToAsync(string to)
    {
        using var server = Server();
        var outbox = JsonConvert.DeserializeObject<List<OutboxMessage>>(await server.GetStringAsync("outbox"));
        // Keeps the outbox order and takes the last space-separated word of each message to the
        // address as its code.
        return outbox.Where(m => m.To == to).Select(m => m.Text.Split(' ').Last()).ToList();
    }

    /// <summary>The server's test-only switch: pauses the service or raises the minimum app version.</summary>
    public static async Task SetAppSettingsAsync(AppSettingsModel settings)
    {
        using var server = Server();
        (await server.PostAsync("test/appsettings", new StringContent(JsonConvert.SerializeObject(settings)))).EnsureSuccessStatusCode();
    }

    /// <summary>
    /// The primary constructor keeps the token for GetAccessTokenAsync to return.
    /// </summary>
    private sealed class FixedToken(string token) : ITokenProvider
    {
        public Task<string> GetAccessTokenAsync() => Task.FromResult(token);
    }
}
