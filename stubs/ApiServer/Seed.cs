// Stand-in for the backend web API: the seed data (reference tables and settings) that the
// backend would keep in its database, read from seed.json beside the server.
using Newtonsoft.Json;
using QuabeTo.Common.Entities.Models;
using static QuabeTo.Common.Utils.Enums;

namespace QuabeTo.Stubs.ApiServer;

public sealed class Seed
{
    public List<SeedCountry> Countries { get; set; }
    public List<LanguageModel> Languages { get; set; }
    public List<SeedCurrency> Currencies { get; set; }
    public SeedAppSettings AppSettings { get; set; }
    public List<SeedIndustry> Industries { get; set; }
    public List<SeedListing> Listings { get; set; }
    public List<SeedPaymentType> PaymentTypes { get; set; }
    public List<PaymentCardTypeModel> CardTypes { get; set; }
    public List<CryptoTypeModel> CryptoTypes { get; set; }
    public SeedCompanyAccounts CompanyAccounts { get; set; }
    public CorporateInfoModel CorporateInfo { get; set; }
    public List<SeedFeeBand> Fees { get; set; }
    public List<SeedLimit> Limits { get; set; }
    public SeedFailureLocks FailureLocks { get; set; }
    public List<SeedCoupon> Coupons { get; set; }

    public static Seed Load(string path) => JsonConvert.DeserializeObject<Seed>(File.ReadAllText(path));
}

public sealed class SeedCountry
{
    public int Id { get; set; }
    public string Code { get; set; }
    public string Name { get; set; }
    public string LocalizedName { get; set; }
    public string CultureInfo { get; set; }
    public string AreaCode { get; set; }
    public string Region { get; set; }
    public bool RegistrationAddressRequired { get; set; }
    public List<StateModel> States { get; set; }
}

public sealed class SeedCurrency
{
    public int Id { get; set; }
    public string Code { get; set; }
    public string Symbol { get; set; }
    public string Name { get; set; }
    public string CountryCode { get; set; }
}

public sealed class SeedAppSettings
{
    public bool IsServicePaused { get; set; }
    public string MinimumSupportedVersion { get; set; }
    public bool DisplayInventoryDetails { get; set; }
    public bool IsTestMode { get; set; }
    public List<SeedDownloadLink> DownloadLinks { get; set; }
}

public sealed class SeedDownloadLink
{
    /// <summary>Null: the link for every country without one of its own.</summary>
    public string CountryCode { get; set; }
    public string DownloadLink { get; set; }
}

public sealed class SeedIndustry
{
    public int Id { get; set; }
    public string Code { get; set; }
    public string Name { get; set; }
    public int TokenId { get; set; }
    public decimal TokenPrice { get; set; }
    public int CurrencyId { get; set; }
    public int MaxNumberOfTokenIssue { get; set; }
}

public sealed class SeedListing
{
    public int Id { get; set; }
    public int IndustryId { get; set; }
    public string CountryCode { get; set; }
    public decimal Latitude { get; set; }
    public decimal Longitude { get; set; }
    public string RiskFactorNormalized { get; set; }
    public string InvestmentObjective { get; set; }
    public decimal InterestRatePerMonth { get; set; }
    public int LoanTermNumberOfMonths { get; set; }
    public string CollateralTypeName { get; set; }
    public string FinancingReasonName { get; set; }
    public decimal FundingGoal { get; set; }
    public decimal CurrentFundingReached { get; set; }
    /// <summary>Texts by language code; "en" is the fallback.</summary>
    public Dictionary<string, InventoryListingTextContentModel> Texts { get; set; }
}

public sealed class SeedPaymentType
{
    public int Id { get; set; }
    public PaymentTypeCode Code { get; set; }
    public string Name { get; set; }
    public bool IsEnabledForDeposit { get; set; }
    public bool IsEnabledForWithdrawal { get; set; }
    public List<string> Countries { get; set; }
    public List<string> BillingAddressRequiredIn { get; set; }
}

public sealed class SeedCompanyAccounts
{
    public BankAccountModel BankAccount { get; set; }
    public InteracETransferAccountModel InteracETransfer { get; set; }
    public PayPalAccountModel PayPal { get; set; }
    public List<SeedCompanyCryptoWallet> CryptoWallets { get; set; }
}

public sealed class SeedCompanyCryptoWallet
{
    public int Id { get; set; }
    public PaymentTypeCode PaymentTypeCode { get; set; }
    public string CryptoTypeCode { get; set; }
    public string Address { get; set; }
}

/// <summary>Fee of one transaction type for amounts from From up to (not including) To.</summary>
public sealed class SeedFeeBand
{
    public InvestorTransactionTypeCode TransactionType { get; set; }
    public decimal From { get; set; }
    public decimal? To { get; set; }
    public decimal Fixed { get; set; }
    public decimal Percent { get; set; }
}

/// <summary>
/// One limit shared by the listed transaction types: each type gets an entry, and what is used
/// of it is summed over all of them (tokens when CountsTokens, else money).
/// </summary>
public sealed class SeedLimit
{
    public List<InvestorTransactionTypeCode> TransactionTypes { get; set; }
    public TransactionContexTypeCode Context { get; set; }
    public bool CountsTokens { get; set; }
    public Dictionary<TransactionLimitIntervalTypeCode, decimal> MaxAmounts { get; set; }
}

public sealed class SeedFailureLocks
{
    public int MaxLoginFailures { get; set; }
    public int MaxTransactionFailures { get; set; }
    public int TransactionLockMinutes { get; set; }
    public int ResetCodeMinutes { get; set; }
}

public sealed class SeedCoupon
{
    public string Code { get; set; }
    public int IndustryId { get; set; }
    public decimal NumberOfTokens { get; set; }
    public bool IsActive { get; set; }
    public DateTime ValidUntil { get; set; }
}
