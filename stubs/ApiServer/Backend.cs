// Stand-in for the backend web API: its state, held in memory (accounts, tokens for sign-in,
// addresses, cards, bank accounts, crypto wallets, recipients, cash, holdings, transactions),
// and the helpers that turn it into the shared QuabeTo.Common.Entities models.
using Newtonsoft.Json;
using QuabeTo.Common.Entities.Models;
using QuabeTo.Common.Utils;
using static QuabeTo.Common.Utils.Enums;

namespace QuabeTo.Stubs.ApiServer;

public sealed partial class Backend
{
    private readonly Seed _seed;
    private readonly Random _random = new();
    private int _nextId = 1000;

    private readonly List<User> _users = new();
    private readonly Dictionary<string, string> _tokens = new();            // token -> user id
    private readonly Dictionary<int, Owned<AddressModel>> _addresses = new();
    private readonly Dictionary<int, Owned<PaymentCardModel>> _cards = new();
    private readonly Dictionary<int, Owned<BankAccountModel>> _bankAccounts = new();
    private readonly Dictionary<int, Owned<CryptoWalletModel>> _cryptoWallets = new();
    private readonly Dictionary<int, Owned<InvestorTransferRecipientModel>> _recipients = new();
    private readonly Dictionary<string, Owned<bool>> _references = new();   // reference -> used
    private readonly List<Transaction> _transactions = new();
    private readonly List<Failure> _failures = new();
    private readonly List<string> _supportRequests = new();
    private readonly List<EventLogModel> _eventLog = new();
    private readonly List<UserLoginAttemptModel> _loginAttempts = new();

    /// <summary>What the backend would have e-mailed or texted, oldest first.</summary>
    public List<OutboxMessage> Outbox { get; } = new();

    /// <summary>The support requests received ("user: message"), oldest first.</summary>
    public IReadOnlyList<string> SupportRequests => _supportRequests;

    public Backend(Seed seed)
    {
        _seed = seed;
    }

    private int NewId() => ++_nextId;

    private string NewCode(int digits) =>
        string.Concat(Enumerable.Range(0, digits).Select(_ => _random.Next(10).ToString()));

    private void Send(string to, string text)
    {
        Outbox.Add(new OutboxMessage { To = to, Text = text, TimeStamp = DateTime.UtcNow });
        Console.WriteLine($"[outbox] to {to}: {text}");
    }

    private static string MessageAddress(NotificationPreferenceType preference, string email, string phone) =>
        preference == NotificationPreferenceType.SMS ? phone : email;

    // ---- users and tokens ----

    public User UserForToken(string token) =>
        token != null && _tokens.TryGetValue(token, out var id) ? _users.FirstOrDefault(u => u.Id == id) : null;

    private string IssueToken(User user)
    {
        var token = Guid.NewGuid().ToString("N");
        _tokens[token] = user.Id;
        return token;
    }

    private void RevokeTokens(User user)
    {
        foreach (var token in _tokens.Where(t => t.Value == user.Id).Select(t => t.Key).ToList())
            _tokens.Remove(token);
    }

    private string FullPhone(int countryId, string phone) =>
        string.IsNullOrEmpty(phone) ? "" : Helpers.CleanPhoneNumber(SeedCountry(countryId)?.AreaCode + phone);

    /// <summary>The user an e-mail address or a phone number (with its area code) names.</summary>
    private User FindUser(string userName)
    {
        if (string.IsNullOrWhiteSpace(userName))
            return null;
        userName = userName.Trim();
        if (Helpers.IsEmail(userName))
            return _users.FirstOrDefault(u => string.Equals(u.Email, userName, StringComparison.OrdinalIgnoreCase)
                                           || string.Equals(u.UserName, userName, StringComparison.OrdinalIgnoreCase));
        var digits = Helpers.CleanPhoneNumber(userName);
        return digits.Length == 0 ? null : _users.FirstOrDefault(u => u.UserName == digits || FullPhone(u.CountryId, u.PhoneNumber) == digits);
    }

    private static bool PasswordFollowsRules(string password) =>
        password != null && password.Length >= 8 && password.Length <= 15
        && password.Any(char.IsUpper) && password.Any(char.IsLower) && password.Any(char.IsDigit)
        && password.Any(c => "!@#$&*".Contains(c));

    // ---- records owned by a user ----

    private static T Mine<T>(Dictionary<int, Owned<T>> records, User user, int? id) =>
        id.HasValue && records.TryGetValue(id.Value, out var r) && r.Owner == user.Id ? r.Item : default;

    private static List<T> AllMine<T>(Dictionary<int, Owned<T>> records, User user) =>
        records.Values.Where(r => r.Owner == user.Id).Select(r => r.Item).ToList();

    private IResult Delete<T>(Dictionary<int, Owned<T>> records, User user, int id)
    {
        if (Mine(records, user, id) == null)
            return NotFound("No such record of this user.");
        records.Remove(id);
        return Ok(true);
    }

    // ---- seed lookups and models ----

    private SeedCountry SeedCountry(int id) => _seed.Countries.FirstOrDefault(c => c.Id == id);

    private SeedCountry SeedCountry(string code) =>
        _seed.Countries.FirstOrDefault(c => string.Equals(c.Code, code, StringComparison.OrdinalIgnoreCase));

    private static CountryModel CountryModel(SeedCountry c) => c == null ? null : new CountryModel
    {
        Id = c.Id, Code = c.Code, Name = c.Name, LocalizedName = c.LocalizedName,
        CultureInfo = c.CultureInfo, AreaCode = c.AreaCode, Region = c.Region, IsActive = true
    };

    private CountryModel CountryModel(int id) => CountryModel(SeedCountry(id));

    private StateModel StateModel(int? id) =>
        id == null ? null : _seed.Countries.SelectMany(c => c.States).FirstOrDefault(s => s.Id == id);

    /// <summary>A copy of an address with its country and state filled in.</summary>
    private AddressModel AddressModel(AddressModel a, User owner = null)
    {
        if (a == null)
            return null;
        var copy = JsonConvert.DeserializeObject<AddressModel>(JsonConvert.SerializeObject(a));
        copy.Country = CountryModel(a.CountryId);
        copy.State = StateModel(a.StateId);
        if (owner != null)
        {
            copy.IsUserPrimaryAddress = owner.PrimaryAddressId == a.Id;
            copy.IsBeingUsed = AllMine(_cards, owner).Any(c => c.BillingAddressId == a.Id)
                || AllMine(_bankAccounts, owner).Any(b => b.BeneficiaryAddressId == a.Id || b.ReceivingBankAddressId == a.Id
                                                           || b.IntermediaryBankAddressId == a.Id);
        }
        return copy;
    }

    private CurrencyModel CurrencyModel(int id)
    {
        var c = _seed.Currencies.FirstOrDefault(x => x.Id == id);
        if (c == null)
            return null;
        var country = SeedCountry(c.CountryCode);
        return new CurrencyModel
        {
            Id = c.Id, Code = c.Code, Symbol = c.Symbol, Name = c.Name, IsActive = true,
            CountryId = country?.Id ?? 0, Country = CountryModel(country)
        };
    }

    private static IndustryTypeModel IndustryModel(SeedIndustry i) => new() { Id = i.Id, Code = i.Code, Name = i.Name };

    private static TokenModel TokenModelOf(SeedIndustry i, CurrencyModel currency) => new()
    {
        Id = i.TokenId, IndustryType = IndustryModel(i), MaxNumberOfTokenIssue = i.MaxNumberOfTokenIssue, IsActive = true,
        Price = new TokenPriceModel { Amount = i.TokenPrice, Currency = currency }
    };

    private TokenModel TokenModel(SeedIndustry i) => TokenModelOf(i, CurrencyModel(i.CurrencyId));

    private SeedIndustry IndustryOfToken(int tokenId) => _seed.Industries.FirstOrDefault(i => i.TokenId == tokenId);

    // ---- replies ----

    internal static IResult Ok(object value) => Results.Content(JsonConvert.SerializeObject(value), "application/json");

    internal static IResult Refuse(string why) => Results.Text(why, statusCode: StatusCodes.Status400BadRequest);

    internal static IResult NotFound(string why) => Results.Text(why, statusCode: StatusCodes.Status404NotFound);

    internal static IResult Conflict(string why) => Results.Text(why, statusCode: StatusCodes.Status409Conflict);
}

public sealed class User
{
    public string Id { get; set; }
    public string UserName { get; set; }
    public string Email { get; set; }
    public string PhoneNumber { get; set; }
    public int CountryId { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string Password { get; set; }
    public string PIN { get; set; }
    public string LanguageCode { get; set; }
    public NotificationPreferenceType NotificationPreferenceType { get; set; }
    public int? PrimaryAddressId { get; set; }
    public HashSet<string> Devices { get; } = new();
    public int LoginFailures { get; set; }
    public bool Locked { get; set; }
    public DateTime LastLogin { get; set; }
    public string ResetCode { get; set; }
    public DateTime ResetCodeExpires { get; set; }
    public decimal Cash { get; set; }
    public Dictionary<int, decimal> Holdings { get; } = new();               // token id -> tokens
    public HashSet<string> ClaimedCoupons { get; } = new(StringComparer.OrdinalIgnoreCase);
}

public sealed class Owned<T>
{
    public string Owner { get; set; }
    public T Item { get; set; }
}

public sealed class Transaction
{
    public string UserId { get; set; }
    public InvestorTransactionTypeCode Type { get; set; }
    public TransactionStatusCode Status { get; set; }
    /// <summary>Cash in (+) or out (-).</summary>
    public decimal Amount { get; set; }
    /// <summary>Tokens in (+) or out (-).</summary>
    public decimal NumberOfTokens { get; set; }
    public int? TokenId { get; set; }
    public PaymentTypeCode PaymentTypeCode { get; set; }
    public int? TransferRecipientId { get; set; }
    /// <summary>For a transfer that waits: the e-mail or phone of the one who is to receive it.</summary>
    public string WaitsFor { get; set; }
    public string ReferenceNumber { get; set; }
    public DateTime TimeStamp { get; set; }
}

public sealed class Failure
{
    public string UserId { get; set; }
    public InvestorTransactionTypeCode Type { get; set; }
    public PaymentTypeCode PaymentTypeCode { get; set; }
    public DateTime TimeStamp { get; set; }
}

public sealed class OutboxMessage
{
    public string To { get; set; }
    public string Text { get; set; }
    public DateTime TimeStamp { get; set; }
}
