// Stand-in for the backend web API: builds and starts the server (from Program.cs or, in
// process, from a test) and maps each route that the app's RestAPIService calls.
using Newtonsoft.Json;
using QuabeTo.Common.Entities.Models;
using static QuabeTo.Common.Utils.Enums;

namespace QuabeTo.Stubs.ApiServer;

public sealed class ApiServerHost : IAsyncDisposable
{
    public const string DefaultUrl = "http://127.0.0.1:5080";

    private readonly WebApplication _app;

    private ApiServerHost(WebApplication app) => _app = app;

    /// <summary>The address the server listens on, e.g. http://127.0.0.1:5080/.</summary>
    public string Address => _app.Urls.First().TrimEnd('/') + "/";

    /// <summary>Builds the server; it listens on DefaultUrl unless --urls (or ASPNETCORE_URLS) says otherwise.</summary>
    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        if (string.IsNullOrEmpty(builder.Configuration["urls"]))
            builder.WebHost.UseUrls(DefaultUrl);
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        var app = builder.Build();
        Map(app, new Backend(Seed.Load(Path.Combine(AppContext.BaseDirectory, "seed.json"))));
        return app;
    }

    /// <summary>Builds and starts a server on the given URL (port 0: a free port); Address tells where it listens.</summary>
    public static async Task<ApiServerHost> StartAsync(string url)
    {
        var app = Build(new[] { "--urls", url, "--Logging:LogLevel:Default=Warning" });
        await app.StartAsync();
        return new ApiServerHost(app);
    }

    public async Task StopAsync() => await _app.StopAsync();

    public async ValueTask DisposeAsync() => await _app.DisposeAsync();

    private static void Map(WebApplication app, Backend b)
    {
        // One route per RestAPIService method. "anonymous" routes are called before sign-in (or
        // by the error log); the others answer 401 without a valid bearer token.
        void Route<T>(string method, string pattern, Func<User, T, HttpContext, IResult> handle, bool anonymous = false) =>
            app.MapMethods(pattern, new[] { method }, async context =>
            {
                using var reader = new StreamReader(context.Request.Body);
                var json = await reader.ReadToEndAsync();
                var body = string.IsNullOrWhiteSpace(json) ? default : JsonConvert.DeserializeObject<T>(json);
                var header = context.Request.Headers.Authorization.ToString();
                IResult result;
                lock (b)
                {
                    var user = header.StartsWith("Bearer ") ? b.UserForToken(header.Substring("Bearer ".Length)) : null;
                    result = user == null && !anonymous ? Results.Unauthorized() : handle(user, body, context);
                }
                await result.ExecuteAsync(context);
            });
        void Get(string pattern, Func<User, HttpContext, IResult> handle, bool anonymous = false) =>
            Route<object>("GET", pattern, (u, _, c) => handle(u, c), anonymous);
        static int Id(HttpContext c) => int.Parse((string)c.Request.RouteValues["id"]);
        static string Value(HttpContext c, string name) => (string)c.Request.RouteValues[name];

        // sign-in and session
        Route<UserLoginModel>("POST", "api/account/login", (u, m, c) => b.Login(m), anonymous: true);
        Get("api/appsettings/{countryCode}", (u, c) => b.GetAppSettings(Value(c, "countryCode")), anonymous: true);
        Get("api/system/availability", (u, c) => b.GetSystemAvailability(), anonymous: true);
        Route<UserDeviceInfoModel>("POST", "api/account/userinfo", (u, m, c) => b.GetUserInfo(u, m));
        Route<RequestVerificationCodeModel>("POST", "api/account/verificationcode", (u, m, c) => b.GetVerificationCode(m), anonymous: true);
        Route<RegisterUserDeviceModel>("POST", "api/account/devices", (u, m, c) => b.RegisterLoginDevice(u, m));
        Route<UserLoginAttemptModel>("POST", "api/account/loginattempts", (u, m, c) => b.RecordLoginAttempt(u, m));
        Route<string>("POST", "api/account/forgotpassword", (u, m, c) => b.HandleForgotPassword(m), anonymous: true);
        Route<PasswordResetModel>("POST", "api/account/resetpassword", (u, m, c) => b.ResetPassword(m), anonymous: true);

        // registration and profile
        Get("api/registration/processdata", (u, c) => b.GetRegistrationProcessData(), anonymous: true);
        Route<SelectStatesModel>("POST", "api/registration/states", (u, m, c) => b.GetStatesForCountry(m), anonymous: true);
        Route<ApplicationUserRegistrationModel>("POST", "api/registration/users", (u, m, c) => b.RegisterUser(m), anonymous: true);
        Get("api/account/registrationdata", (u, c) => b.GetUserRegistrationData(u));
        Route<ApplicationUserProfile>("PUT", "api/account/profile", (u, m, c) => b.UpdateUserProfile(u, m));
        Route<ChangeUserPasswordModel>("PUT", "api/account/password", (u, m, c) => b.UpdateUserPassword(u, m));
        Route<string>("PUT", "api/account/language", (u, m, c) => b.UpdateUserLanguage(u, m));

        // reference data, support, log
        Route<UserLocalizationModel>("POST", "api/corporateinfo", (u, m, c) => b.GetCorporateInfo(m), anonymous: true);
        Route<UserContactUsModel>("POST", "api/support", (u, m, c) => b.HandleSupportRequest(u, m));
        Route<EventLogModel>("POST", "api/eventlog", (u, m, c) => b.WriteEventLog(m), anonymous: true);

        // addresses, cards, bank accounts, crypto wallets, recipients
        Get("api/addresses", (u, c) => b.GetAddresses(u));
        Route<AddressModel>("POST", "api/addresses", (u, m, c) => b.CreateAddress(u, m));
        Route<object>("DELETE", "api/addresses/{id:int}", (u, m, c) => b.DeleteAddress(u, Id(c)));
        Get("api/paymentcards", (u, c) => b.GetPaymentCards(u));
        Route<PaymentCardModel>("POST", "api/paymentcards", (u, m, c) => b.CreatePaymentCard(u, m));
        Route<PaymentCardModel>("PUT", "api/paymentcards", (u, m, c) => b.UpdatePaymentCard(u, m));
        Route<object>("DELETE", "api/paymentcards/{id:int}", (u, m, c) => b.DeletePaymentCard(u, Id(c)));
        Get("api/paymentcardtypes", (u, c) => b.GetPaymentCardTypes());
        Route<PaymentTypeAndCountryModel>("POST", "api/paymenttypes/billingaddressrequired", (u, m, c) => b.IsBillingAddressRequired(m));
        Get("api/bankaccounts", (u, c) => b.GetBankAccounts(u));
        Route<BankAccountModel>("POST", "api/bankaccounts", (u, m, c) => b.CreateBankAccount(u, m));
        Route<BankAccountModel>("PUT", "api/bankaccounts", (u, m, c) => b.UpdateBankAccount(u, m));
        Route<object>("DELETE", "api/bankaccounts/{id:int}", (u, m, c) => b.DeleteBankAccount(u, Id(c)));
        Get("api/cryptotypes", (u, c) => b.GetCryptoTypes());
        Get("api/cryptowallets", (u, c) => b.GetCryptoWallets(u));
        Route<CryptoWalletModel>("POST", "api/cryptowallets", (u, m, c) => b.CreateCryptoWallet(u, m));
        Route<object>("DELETE", "api/cryptowallets/{id:int}", (u, m, c) => b.DeleteCryptoWallet(u, Id(c)));
        Get("api/recipients", (u, c) => b.GetRecipients(u));
        Route<InvestorTransferRecipientModel>("POST", "api/recipients", (u, m, c) => b.CreateRecipient(u, m));
        Route<object>("DELETE", "api/recipients/{id:int}", (u, m, c) => b.DeleteRecipient(u, Id(c)));

        // deposits, withdrawals, coupons
        Get("api/paymenttypes/deposit", (u, c) => b.GetActiveDepositPaymentTypes(u));
        Get("api/company/bankaccount", (u, c) => b.GetCompanyBankAccount());
        Get("api/company/interacetransfer", (u, c) => b.GetCompanyInteracETransferAccount());
        Get("api/company/paypal", (u, c) => b.GetCompanyPayPalAccount());
        Get("api/company/cryptowallet/{paymentTypeCode}", (u, c) => b.GetCompanyCryptoWallet(Value(c, "paymentTypeCode")));
        Route<object>("POST", "api/transactions/reference", (u, m, c) => b.GenerateTransactionReferenceNumber(u));
        Route<InvestorTransactionInitiateModel>("POST", "api/transactions/deposit", (u, m, c) => b.InitiateDeposit(u, m));
        Route<InvestorTransactionInitiateModel>("POST", "api/transactions/withdrawal", (u, m, c) => b.InitiateWithdrawal(u, m));
        Get("api/coupons/active", (u, c) => b.AreThereActiveCoupons(), anonymous: true);
        Route<InvestorTransactionInitiateModel>("POST", "api/transactions/coupon", (u, m, c) => b.ClaimTokenCoupon(u, m));

        // trading and transfers, industries and listings
        Get("api/investor/financials", (u, c) => b.GetInvestorFinancials(u));
        Get("api/tokens/industry/{id:int}", (u, c) => b.GetTokenForIndustryType(Id(c)));
        Get("api/transactiontypes/{id:int}/status", (u, c) => b.GetTransactionTypeEnabled(u, (InvestorTransactionTypeCode)Id(c)));
        Route<TransactionFeeSelectionModel>("POST", "api/transactions/fee", (u, m, c) => b.GetTransactionFee(m));
        Route<InvestorTransactionInitiateModel>("POST", "api/transactions/buysell", (u, m, c) => b.BuySellToken(u, m));
        Route<InvestorTransactionInitiateModel>("POST", "api/transactions/transfertokens", (u, m, c) => b.TransferTokens(u, m));
        Route<InvestorTransactionInitiateModel>("POST", "api/transactions/transferfunds", (u, m, c) => b.TransferFunds(u, m));
        Get("api/inventory/industries", (u, c) => b.GetIndustryInventory());
        Route<InventorySearchModel2>("POST", "api/inventory/listings", (u, m, c) => b.GetInventoryListings(m));
        Route<InventoryItemSearchModel>("POST", "api/inventory/listing", (u, m, c) => b.GetInventoryListing(m));

        // what the backend would have e-mailed or texted
        Get("outbox", (u, c) => Backend.Ok(b.Outbox), anonymous: true);

        // TEST-ONLY: not part of the backend's API. Lets a test pause the service or raise the
        // minimum supported version (body: AppSettingsModel; IsServicePaused and, if given,
        // MinimumSupportedVersion are set).
        Route<AppSettingsModel>("POST", "test/appsettings", (u, m, c) => b.SetAppSettings(m ?? new AppSettingsModel()), anonymous: true);
        // TEST-ONLY: the support requests the backend stored, which its API never reads back.
        Get("test/supportrequests", (u, c) => Backend.Ok(b.SupportRequests), anonymous: true);
    }
}
