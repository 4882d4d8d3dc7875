/*
 * Checks the backend rules the app's jobs rely on by calling RestAPIService against the shared
 * server from BackendFixture. All three classes belong to the Backend collection, so they share
 * one server and never run in parallel with each other. Each test creates a fresh user through
 * NewUserAsync, so balances, holdings, lockouts and coupon claims from other tests cannot leak in.
 * The classes cover sign-in and registration, trading and transfers with their fees, and deposit
 * limits and coupons.
 */
using System.Net;
using QuabeTo.Common.Entities.Models;
using static QuabeTo.Common.Utils.Enums;
using static QuabeTo.Tests.Backend.BackendFixture;

namespace QuabeTo.Tests.Backend;

/// <summary>The backend rules that the jobs rest on, through RestAPIService against the stand-in server.</summary>
[Collection(BackendCollection.Name)]
public class SignInAndRegistrationRules
{
    [Fact]
    public async Task RightPasswordIssuesAWorkingToken()
    {
        var email = NewEmail();
        await NewUserAsync(email);

        var login = (await LoginAsync(email, Password)).ReturnedData;

        Assert.True(login.IsSuccessfullLogon);
        // The token from a successful login must work on an authorised call, and the device
        // registered with it reports as verified.
        var info = await Client(login.AccessToken).GetUserInfoAsync(new UserDeviceInfoModel { DeviceID = "device-1" });
        Assert.True(info.ReturnedData.DeviceVerified);
        // A made-up token is answered with 401, which shows the server checks tokens and does not
        // accept any string.
        Assert.Equal(HttpStatusCode.Unauthorized, (await Client("made-up").RecordAppLoginAttemptAsync(new UserLoginAttemptModel())).Response.StatusCode);
    }

    [Fact]
    public async Task WrongPasswordIsRefused()
    {
        var email = NewEmail();
        await NewUserAsync(email);

        var login = (await LoginAsync(email, "Wrong#123")).ReturnedData;

        Assert.False(login.IsSuccessfullLogon);
        Assert.False(login.IsAcccountLocked);
        Assert.Null(login.AccessToken);
    }

    [Fact]
    public async Task TooManyWrongPasswordsLockTheAccount()
    {
        var email = NewEmail();
        await NewUserAsync(email);
        // Five wrong attempts are enough; after them even the right password is refused, and the
        // account is reported as locked.
        for (int i = 0; i < 5; i++)
            await LoginAsync(email, "Wrong#123");

        var login = (await LoginAsync(email, Password)).ReturnedData;

        Assert.False(login.IsSuccessfullLogon);
        Assert.True(login.IsAcccountLocked);
    }

    [Fact]
    public async Task ExistingUserNameIsRefused()
    {
        var email = NewEmail();
        await NewUserAsync(email);

        // Registering again with the same email, which is also the user name, is refused with a
        // result code rather than a failed request.
        var again = await Client().RegisterUserAsync(Registration(email));

        Assert.Equal(UserRegistrationResultCode.USER_ALREADY_EXIST, again.ReturnedData.UserRegistrationResultCode);
    }
}

[Collection(BackendCollection.Name)]
public class TradingAndTransferRules
{
    /// <summary>
    /// Every trade in this class uses token 101; 30 tokens cost 75 in the test below, so one token
    /// costs 2.5.
    /// </summary>
    private static InvestorTransactionInitiateModel Trade(InvestorTransactionTypeCode type, decimal tokens) =>
        new() { InvestorTransactionTypeCode = type, TokenId = 101, NumOfTokens = tokens };

    [Fact]
    public async Task BuyWithTooLittleCashIsRefused()
    {
        var api = await NewUserAsync();
        await DepositByCardAsync(api, 100m);

        var buy = await api.BuySellTokenSync(Trade(InvestorTransactionTypeCode.BUY_TOKEN, 50));   // 125

        Assert.False(buy.Response.IsSuccessStatusCode);
        var financials = await FinancialsAsync(api);
        // After the refused buy the cash is still 100 and there are no holdings, so nothing of the
        // buy was applied.
        Assert.Equal(100m, financials.InvestorCashOnHandModel.CashOnHand);
        Assert.Empty(financials.Tokens);
    }

    [Fact]
    public async Task SellMoreThanHeldIsRefused()
    {
        var api = await NewUserAsync();
        await DepositByCardAsync(api, 100m);
        Assert.True((await api.BuySellTokenSync(Trade(InvestorTransactionTypeCode.BUY_TOKEN, 30))).Response.IsSuccessStatusCode);   // 75

        // Selling 31 tokens when 30 are held must be refused.
        var sell = await api.BuySellTokenSync(Trade(InvestorTransactionTypeCode.SELL_TOKEN, 31));

        Assert.False(sell.Response.IsSuccessStatusCode);
        var financials = await FinancialsAsync(api);
        // Cash is 100 − 75 = 25 and the 30 bought tokens are still tradable, so the refused sale
        // changed nothing.
        Assert.Equal(25m, financials.InvestorCashOnHandModel.CashOnHand);
        Assert.Equal(30m, financials.GetTradableTokens(101));
    }

    [Fact]
    public async Task TransferToANonUserWaitsUntilTheyRegister()
    {
        var sender = await NewUserAsync();
        await DepositByCardAsync(sender, 100m);
        var email = NewEmail();
        // The recipient is created by email, for an address that no user has registered yet.
        var recipient = (await sender.CreateInvestorTransferRecipientAsync(new InvestorTransferRecipientModel
        {
            CountryId = 1, Email = email, FirstName = "Bo", LastName = "Kim", NotificationPreferenceType = NotificationPreferenceType.Email
        })).ReturnedData;

        var transfer = await sender.TransferFundsSync(new InvestorTransactionInitiateModel
        {
            InvestorTransactionTypeCode = InvestorTransactionTypeCode.TRANSFER_FUNDS, TransferRecipientId = recipient.Id, Amount = 40m, CurrencyId = 1
        });

        Assert.True(transfer.Response.IsSuccessStatusCode);
        Assert.Equal(58m, (await FinancialsAsync(sender)).TradableCash);   // 100 - 2 fee - 40 waiting
        var registration = await Client().RegisterUserAsync(Registration(email));
        // Registering that email completes the waiting transfer within the registration itself,
        // and the reply counts it.
        Assert.Equal(1, registration.ReturnedData.NumOfTransfersCompleted);
        var receiver = Client((await LoginAsync(email, Password)).ReturnedData.AccessToken);
        // The recipient receives the full 40, because the 2 fee was charged to the sender, whose
        // cash on hand settles at 58.
        Assert.Equal(40m, (await FinancialsAsync(receiver)).InvestorCashOnHandModel.CashOnHand);
        Assert.Equal(58m, (await FinancialsAsync(sender)).InvestorCashOnHandModel.CashOnHand);
    }

    /// <summary>
    /// With the 0.5 % band, 2000 × 0.005 = 10; below 1000 the fee is a flat 2 whatever the amount.
    /// </summary>
    [Theory]
    [InlineData(500, 2.00)]     // fixed fee below 1000
    [InlineData(2000, 10.00)]   // 0.5 % from 1000 on
    public async Task FeesFollowTheBands(decimal amount, decimal fee)
    {
        var api = await NewUserAsync();

        var result = await api.GetInvestorTransactionFeeAsync(new TransactionFeeSelectionModel
        {
            CurrencyId = 1, TxAmount = amount, TransactionTypeCode = InvestorTransactionTypeCode.TRANSFER_FUNDS
        });

        Assert.Equal(fee, result.ReturnedData);
    }
}

[Collection(BackendCollection.Name)]
public class DepositAndCouponRules
{
    [Fact]
    public async Task DepositOverTheLimitIsRejected()
    {
        var api = await NewUserAsync();

        var status = await DepositByCardAsync(api, 5001m);   // the day's limit is 5000

        Assert.Equal(TransactionStatusCode.REJECTED, status);
        // A rejected deposit adds no cash.
        Assert.Equal(0m, (await FinancialsAsync(api)).InvestorCashOnHandModel.CashOnHand);
    }

    [Fact]
    public async Task CouponCanBeClaimedOnce()
    {
        var api = await NewUserAsync();
        // Each claim fetches a new reference number, so the second refusal comes from the coupon
        // having been used, not from a repeated reference.
        async Task<TransactionStatusCode> ClaimAsync() => (await api.ClaimTokenCouponAsync(new InvestorTransactionInitiateModel
        {
            InvestorTransactionTypeCode = InvestorTransactionTypeCode.CLAIM_TOKEN_COUPON, TokenCouponCode = "WELCOME10",
            ReferenceNumber = (await api.GenerateTransactionReferenceNumberAsync()).ReturnedData
        })).ReturnedData;

        Assert.Equal(TransactionStatusCode.SETTLED, await ClaimAsync());
        Assert.Equal(TransactionStatusCode.REJECTED, await ClaimAsync());
        // Only the first claim's 10 tokens of token 101 are held.
        Assert.Equal(10m, (await FinancialsAsync(api)).GetTradableTokens(101));
    }
}
