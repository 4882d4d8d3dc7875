using System.Net.Http.Headers;
using System.Text;
using Newtonsoft.Json;
using QuabeTo.Common.Entities.Models;
using static QuabeTo.Common.Utils.Enums;

namespace QuabeTo.Apps.Investor.Services;

/// <summary>
/// The app's client of the backend web API: one method per call, JSON (Newtonsoft.Json) both
/// ways, the bearer token from the token provider. Network errors reach the caller, which
/// handles them; a reply that is not a success leaves ReturnedData at its default.
/// </summary>
public class RestAPIService
{
    /// <summary>
    /// Asked for the token again on every request, so a token set after login is used without
    /// rebuilding the client.
    /// </summary>
    private readonly ITokenProvider _tokenProvider;
    private readonly HttpClient _httpClient;

    public RestAPIService(ITokenProvider tokenProvider, IHttpClientHandlerService httpClientHandlerService)
    {
        _tokenProvider = tokenProvider;
        // Built once per service instance; because MauiProgram registers the service as a
        // singleton, the app keeps one client for its whole life. ApiBaseUrl, and so
        // QUABETO_API_URL, is read only here; a later change to the variable has no effect until a
        // new service is created.
        _httpClient = new HttpClient(httpClientHandlerService.GetInsecureHandler())
        {
            BaseAddress = new Uri(Constants.ApiBaseUrl)
        };
    }

    /// <summary>
    /// Every public method reaches the network through this method; the returned response belongs
    /// to the caller.
    /// </summary>
    private async Task<HttpResponseMessage> SendAsync(HttpMethod method, string path, object body)
    {
        // The using statement disposes the request and its content once the send has finished; the
        // response is not disposed here.
        using var request = new HttpRequestMessage(method, path);
        // A null body sends no content; GET and DELETE calls, and PostAsync with no body
        // (GenerateTransactionReferenceNumberAsync), rely on this.
        if (body != null)
        {
            // A plain string body is serialized as a JSON string literal with quotes: "abc" is
            // sent as "\"abc\"". HandleForgotPasswordAsync and UpdateUserLanguageAsync send their
            // string this way.
            request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
        }

        string token = await _tokenProvider.GetAccessTokenAsync();
        // A null or empty token, as before login, sends the request with no Authorization header.
        if (!string.IsNullOrEmpty(token))
        {
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
        }

        // Connection failures and timeouts are thrown as HttpRequestException or
        // TaskCanceledException and are not caught here.
        return await _httpClient.SendAsync(request);
    }

    private async Task<APIResult<T>> CallAsync<T>(HttpMethod method, string path, object body = null)
    {
        // The response is stored before its status is checked, so callers always get it, including
        // on failure.
        var result = new APIResult<T> { Response = await SendAsync(method, path, body) };
        if (result.Response.IsSuccessStatusCode)
        {
            // Only success codes have their body read; for other codes the body is left unread and
            // ReturnedData stays default.
            string json = await result.Response.Content.ReadAsStringAsync();
            // An empty success body, such as a 204 reply, leaves the default: false for bool, 0
            // for int, null for lists and models.
            if (!string.IsNullOrEmpty(json))
            {
                // A body that does not fit T makes Newtonsoft.Json throw, and that exception
                // reaches the caller. An enum T accepts either the number or the name: a body of
                // "2" becomes the member whose value is 2.
                result.ReturnedData = JsonConvert.DeserializeObject<T>(json);
            }
        }
        return result;
    }

    private Task<APIResult<T>> GetAsync<T>(string path) => CallAsync<T>(HttpMethod.Get, path);

    private Task<APIResult<T>> PostAsync<T>(string path, object body = null) => CallAsync<T>(HttpMethod.Post, path, body);

    private Task<APIResult<T>> PutAsync<T>(string path, object body) => CallAsync<T>(HttpMethod.Put, path, body);

    /// <summary>
    /// Delete calls always read the reply as bool, so a success with an empty body gives false;
    /// callers that go by CheckWebAPIResponse look only at the status code.
    /// </summary>
    private Task<APIResult<bool>> DeleteAsync(string path) => CallAsync<bool>(HttpMethod.Delete, path);

    #region Sign-in and session

    public Task<APIResult<LoginResult>> LoginAsync(UserLoginModel userLoginModel) =>
        PostAsync<LoginResult>("api/account/login", userLoginModel);

    /// <summary>
    /// The code is escaped for use in a path ("en US" becomes "en%20US"); a null countryCode throws
    /// ArgumentNullException before any request is sent.
    /// </summary>
    public Task<APIResult<AppSettingsModel>> GetAppSettingsAsync(string countryCode) =>
        GetAsync<AppSettingsModel>("api/appsettings/" + Uri.EscapeDataString(countryCode));

    public Task<APIResult<bool>> GetSystemAvailabilityAsync() =>
        GetAsync<bool>("api/system/availability");

    public Task<APIResult<CustomerInfoModel>> GetUserInfoAsync(UserDeviceInfoModel userDeviceInfo) =>
        PostAsync<CustomerInfoModel>("api/account/userinfo", userDeviceInfo);

    public Task<APIResult<string>> GetVerificationCodeAsync(RequestVerificationCodeModel requestVerificationCodeModel) =>
        PostAsync<string>("api/account/verificationcode", requestVerificationCodeModel);

    public Task<APIResult<int>> RegisterUserLoginDeviceAsync(RegisterUserDeviceModel registerUserDeviceModel) =>
        PostAsync<int>("api/account/devices", registerUserDeviceModel);

    public Task<APIResult<int>> RecordAppLoginAttemptAsync(UserLoginAttemptModel userLoginAttemptModel) =>
        PostAsync<int>("api/account/loginattempts", userLoginAttemptModel);

    /// <summary>
    /// The user name is posted as a bare JSON string, not wrapped in an object.
    /// </summary>
    public Task<APIResult<ResetPasswordRequestResultCode>> HandleForgotPasswordAsync(string userName) =>
        PostAsync<ResetPasswordRequestResultCode>("api/account/forgotpassword", userName);

    public Task<APIResult<ResetPasswordRequestResultCode>> ResetPasswordAsync(PasswordResetModel passwordResetModel) =>
        PostAsync<ResetPasswordRequestResultCode>("api/account/resetpassword", passwordResetModel);

    #endregion

    #region Registration and profile

    public Task<APIResult<RegistrationProcessDataModel>> GetRegistrationProcessDataAsync() =>
        GetAsync<RegistrationProcessDataModel>("api/registration/processdata");

    public Task<APIResult<List<StateModel>>> GetStatesForCountryAsync(SelectStatesModel selectStatesModel) =>
        PostAsync<List<StateModel>>("api/registration/states", selectStatesModel);

    public Task<APIResult<RegistrationResultModel>> RegisterUserAsync(ApplicationUserRegistrationModel user) =>
        PostAsync<RegistrationResultModel>("api/registration/users", user);

    public Task<APIResult<ApplicationUserRegistrationModel>> GetUserRegistrationDataAsync() =>
        GetAsync<ApplicationUserRegistrationModel>("api/account/registrationdata");

    public Task<APIResult<string>> UpdateUserProfileAsync(ApplicationUserProfile user) =>
        PutAsync<string>("api/account/profile", user);

    public Task<APIResult<string>> UpdateUserPasswordAsync(ChangeUserPasswordModel changeUserPasswordModel) =>
        PutAsync<string>("api/account/password", changeUserPasswordModel);

    /// <summary>
    /// The language code is sent as a JSON string literal in the PUT body.
    /// </summary>
    public Task<APIResult<string>> UpdateUserLanguageAsync(string languageCode) =>
        PutAsync<string>("api/account/language", languageCode);

    #endregion

    #region Reference data, support, log

    public Task<APIResult<CorporateInfoModel>> GetCorporateInfo(UserLocalizationModel userLocalizationModel) =>
        PostAsync<CorporateInfoModel>("api/corporateinfo", userLocalizationModel);

    public Task<APIResult<bool>> HandleSupportRequest(UserContactUsModel userContactUsModel) =>
        PostAsync<bool>("api/support", userContactUsModel);

    /// <summary>
    /// Returns no result: the response is disposed at once and its status is ignored, though
    /// network exceptions from SendAsync still reach the caller.
    /// </summary>
    public async Task WriteEventLog(EventLogModel eventLogModel)
    {
        using var response = await SendAsync(HttpMethod.Post, "api/eventlog", eventLogModel);
    }

    #endregion

    #region Addresses, cards, bank accounts, crypto wallets, recipients

    public Task<APIResult<List<AddressModel>>> GetInvestorAddressesAsync() =>
        GetAsync<List<AddressModel>>("api/addresses");

    public Task<APIResult<AddressModel>> CreateInvestorAddressAsync(AddressModel addressModel) =>
        PostAsync<AddressModel>("api/addresses", addressModel);

    /// <summary>
    /// The id is appended as decimal text: 42 gives "api/addresses/42".
    /// </summary>
    public Task<APIResult<bool>> DeleteUserAddressAsync(int addressId) =>
        DeleteAsync("api/addresses/" + addressId);

    public Task<APIResult<List<PaymentCardModel>>> GetUserPaymentCardsAsync() =>
        GetAsync<List<PaymentCardModel>>("api/paymentcards");

    public Task<APIResult<List<PaymentCardTypeModel>>> GetPaymentCardTypesAsync() =>
        GetAsync<List<PaymentCardTypeModel>>("api/paymentcardtypes");

    public Task<APIResult<bool>> IsBillingAddressRequired(PaymentTypeAndCountryModel paymentTypeAndCountryModel) =>
        PostAsync<bool>("api/paymenttypes/billingaddressrequired", paymentTypeAndCountryModel);

    public Task<APIResult<PaymentCardModel>> CreatePaymentCardAsync(PaymentCardModel paymentCardModel) =>
        PostAsync<PaymentCardModel>("api/paymentcards", paymentCardModel);

    public Task<APIResult<PaymentCardModel>> UpdatePaymentCardAsync(PaymentCardModel paymentCardModel) =>
        PutAsync<PaymentCardModel>("api/paymentcards", paymentCardModel);

    public Task<APIResult<bool>> DeletePaymentCardAsync(int paymentCardId) =>
        DeleteAsync("api/paymentcards/" + paymentCardId);

    public Task<APIResult<List<BankAccountModel>>> GetUserBankAccountsAsync() =>
        GetAsync<List<BankAccountModel>>("api/bankaccounts");

    public Task<APIResult<BankAccountModel>> CreateBankAccountAsync(BankAccountModel bankAccountModel) =>
        PostAsync<BankAccountModel>("api/bankaccounts", bankAccountModel);

    public Task<APIResult<BankAccountModel>> UpdateBankAccountAsync(BankAccountModel bankAccountModel) =>
        PutAsync<BankAccountModel>("api/bankaccounts", bankAccountModel);

    public Task<APIResult<bool>> DeleteBankAccountAsync(int bankAccountId) =>
        DeleteAsync("api/bankaccounts/" + bankAccountId);

    public Task<APIResult<List<CryptoTypeModel>>> GetCryptoTypesAsync() =>
        GetAsync<List<CryptoTypeModel>>("api/cryptotypes");

    public Task<APIResult<CryptoWalletModel>> CreateCryptoWalletAsync(CryptoWalletModel cryptoWalletModel) =>
        PostAsync<CryptoWalletModel>("api/cryptowallets", cryptoWalletModel);

    public Task<APIResult<List<CryptoWalletModel>>> GetUserCryptoWalletsAsync() =>
        GetAsync<List<CryptoWalletModel>>("api/cryptowallets");

    public Task<APIResult<bool>> DeleteCryptoWalletAsync(int cryptoWalletId) =>
        DeleteAsync("api/cryptowallets/" + cryptoWalletId);

    public Task<APIResult<List<InvestorTransferRecipientModel>>> GetInvestorTransferRecipientsAsync() =>
        GetAsync<List<InvestorTransferRecipientModel>>("api/recipients");

    public Task<APIResult<InvestorTransferRecipientModel>> CreateInvestorTransferRecipientAsync(InvestorTransferRecipientModel recipient) =>
        PostAsync<InvestorTransferRecipientModel>("api/recipients", recipient);

    public Task<APIResult<bool>> DeleteInvestorTransferRecipientAsync(int recipientId) =>
        DeleteAsync("api/recipients/" + recipientId);

    #endregion

    #region Deposits, withdrawals, coupons

    public Task<APIResult<List<PaymentTypeModel>>> GetActiveDepositPaymentTypesAsync() =>
        GetAsync<List<PaymentTypeModel>>("api/paymenttypes/deposit");

    public Task<APIResult<BankAccountModel>> GetSCBankAccountAsync() =>
        GetAsync<BankAccountModel>("api/company/bankaccount");

    public Task<APIResult<InteracETransferAccountModel>> GetSCInteracETransferAccountAsync() =>
        GetAsync<InteracETransferAccountModel>("api/company/interacetransfer");

    public Task<APIResult<PayPalAccountModel>> GetSCPayPalAccountAsync() =>
        GetAsync<PayPalAccountModel>("api/company/paypal");

    /// <summary>
    /// The payment type code is escaped the same way as the country code, and a null code throws
    /// before any request.
    /// </summary>
    public Task<APIResult<CryptoWalletModel>> GetSCCryptoWalletAsync(string paymentTypeCode) =>
        GetAsync<CryptoWalletModel>("api/company/cryptowallet/" + Uri.EscapeDataString(paymentTypeCode));

    /// <summary>
    /// A POST with no body, so the request carries no content.
    /// </summary>
    public Task<APIResult<string>> GenerateTransactionReferenceNumberAsync() =>
        PostAsync<string>("api/transactions/reference");

    public Task<APIResult<TransactionStatusCode>> InitiateDepositAsync(InvestorTransactionInitiateModel transaction) =>
        PostAsync<TransactionStatusCode>("api/transactions/deposit", transaction);

    public Task<APIResult<TransactionStatusCode>> InitiateWithdrawalAsync(InvestorTransactionInitiateModel transaction) =>
        PostAsync<TransactionStatusCode>("api/transactions/withdrawal", transaction);

    public Task<APIResult<bool>> AreThereActiveCoupons() =>
        GetAsync<bool>("api/coupons/active");

    public Task<APIResult<TransactionStatusCode>> ClaimTokenCouponAsync(InvestorTransactionInitiateModel transaction) =>
        PostAsync<TransactionStatusCode>("api/transactions/coupon", transaction);

    #endregion

    #region Trading and transfers, industries and listings

    public Task<APIResult<InvestorFinancialsModel>> GetInvestorFinancialsAsync() =>
        GetAsync<InvestorFinancialsModel>("api/investor/financials");

    public Task<APIResult<TokenModel>> GetTokenForIndustryType(int industryTypeId) =>
        GetAsync<TokenModel>("api/tokens/industry/" + industryTypeId);

    /// <summary>
    /// The enum is sent by its numeric value: a code whose value is 3 gives
    /// "api/transactiontypes/3/status".
    /// </summary>
    public Task<APIResult<TransactionTypeStatusModel>> GetInvestorTransactionTypeEnabledAsync(InvestorTransactionTypeCode transactionTypeCode) =>
        GetAsync<TransactionTypeStatusModel>("api/transactiontypes/" + (int)transactionTypeCode + "/status");

    /// <summary>
    /// The fee is read as decimal, so a JSON number such as 1.25 keeps its exact decimal digits.
    /// </summary>
    public Task<APIResult<decimal>> GetInvestorTransactionFeeAsync(TransactionFeeSelectionModel transactionFeeSelectionModel) =>
        PostAsync<decimal>("api/transactions/fee", transactionFeeSelectionModel);

    public Task<APIResult<string>> BuySellTokenSync(InvestorTransactionInitiateModel transaction) =>
        PostAsync<string>("api/transactions/buysell", transaction);

    public Task<APIResult<bool>> TransferTokensSync(InvestorTransactionInitiateModel transaction) =>
        PostAsync<bool>("api/transactions/transfertokens", transaction);

    public Task<APIResult<bool>> TransferFundsSync(InvestorTransactionInitiateModel transaction) =>
        PostAsync<bool>("api/transactions/transferfunds", transaction);

    public Task<APIResult<List<IndustryInventoryModel>>> GetIndustryInventoryAsync() =>
        GetAsync<List<IndustryInventoryModel>>("api/inventory/industries");

    /// <summary>
    /// The search model is posted as the body, so the search uses POST even though it only reads
    /// data.
    /// </summary>
    public Task<APIResult<List<InventoryListingModel>>> GetInventoryListingsAsync(InventorySearchModel2 inventorySearchModel) =>
        PostAsync<List<InventoryListingModel>>("api/inventory/listings", inventorySearchModel);

    public Task<APIResult<InventoryListingModel>> GetInventoryListingAsync(InventoryItemSearchModel inventoryItemSearchModel) =>
        PostAsync<InventoryListingModel>("api/inventory/listing", inventoryItemSearchModel);

    #endregion
}
