/*
 * Unit tests for the pure rules in QuabeTo.Common.Utils and the computed members of the shared
 * models, with no host or server involved. They cover how transaction statuses are classified,
 * token-transaction and card-failure checks, notification preference parsing, and the name, text,
 * phone and email helpers. They also check money and token formatting, the maximum amount and
 * tradable balances derived from InvestorFinancialsModel, and the display labels of several
 * models. Every test that checks a formatted string first sets CurrentCulture to en-US and
 * restores it in finally, so the grouping and currency symbols are fixed.
 */
using System.Globalization;
using QuabeTo.Common.Entities.Models;
using QuabeTo.Common.Utils;
using static QuabeTo.Common.Utils.Enums;

namespace QuabeTo.Tests.Common;

/// <summary>The rules of QuabeTo.Common.Utils and the computed members of QuabeTo.Common.Entities that the app's jobs rest on.</summary>
public class CommonRulesTests
{
    /// <summary>
    /// Columns: failed, can be settled, still active. FAILED, VOIDED and REJECTED count as failed.
    /// Only PENDING and AUTHORIZED can be settled. VOIDED, PENDING, AUTHORIZED and NotSet count as
    /// still active, so VOIDED is both failed and active.
    /// </summary>
    [Theory]
    [InlineData(TransactionStatusCode.FAILED, true, false, false)]
    [InlineData(TransactionStatusCode.VOIDED, true, false, true)]
    [InlineData(TransactionStatusCode.REJECTED, true, false, false)]
    [InlineData(TransactionStatusCode.PENDING, false, true, true)]
    [InlineData(TransactionStatusCode.AUTHORIZED, false, true, true)]
    [InlineData(TransactionStatusCode.SETTLED, false, false, false)]
    [InlineData(TransactionStatusCode.REFUNDED, false, false, false)]
    [InlineData(TransactionStatusCode.NotSet, false, false, true)]
    public void TransactionStatusRules(TransactionStatusCode code, bool failed, bool canSettle, bool active)
    {
        Assert.Equal(failed, IsTxStatusFailed(code));
        Assert.Equal(canSettle, TxCanBeSettled(code));
        Assert.Equal(active, TxStillActive(code));
    }

    [Fact]
    public void TokenTransactionsAndCardFailures()
    {
        // Claiming a coupon and receiving tokens are token transactions, while a token-buy fee and
        // receiving funds are not.
        Assert.True(IsTxTokenTransaction(InvestorTransactionTypeCode.CLAIM_TOKEN_COUPON));
        Assert.True(IsTxTokenTransaction(InvestorTransactionTypeCode.RECEIVE_TOKENS));
        Assert.False(IsTxTokenTransaction(InvestorTransactionTypeCode.BUY_TOKEN_FEE));
        Assert.False(IsTxTokenTransaction(InvestorTransactionTypeCode.RECEIVE_FUNDS));
        Assert.True(IsCardProcessingFailed(PaymentGatewayProcessingResultCode.SYSTEM_NOT_AVAILABLE));
        Assert.False(IsCardProcessingFailed(PaymentGatewayProcessingResultCode.ACCEPTED_PENDING));
        // Neither a pending acceptance nor NotSet counts as a card failure; only the
        // system-unavailable result does.
        Assert.False(IsCardProcessingFailed(PaymentGatewayProcessingResultCode.NotSet));
    }

    [Fact]
    public void NotificationPreferenceParsing()
    {
        Assert.Equal(NotificationPreferenceType.Email, ParseNotificationPreferenceType("Email"));
        Assert.Equal(NotificationPreferenceType.SMS, ParseNotificationPreferenceType("SMS"));
        // Parsing is case-sensitive: "email" and null both throw a plain Exception, the exact type
        // Assert.Throws requires.
        Assert.Throws<Exception>(() => ParseNotificationPreferenceType("email"));
        Assert.Throws<Exception>(() => ParseNotificationPreferenceType(null));
    }

    [Fact]
    public void NamesAndTextHelpers()
    {
        // For hu-HU the family name comes first; for en-CA or no culture the given name comes
        // first.
        Assert.Equal("Kovacs Janos", Helpers.GetFullName("Janos", "Kovacs", "hu-HU"));
        Assert.Equal("Jane Doe", Helpers.GetFullName("Jane", "Doe", "en-CA"));
        Assert.Equal("Jane Doe", Helpers.GetFullName("Jane", "Doe", null));
        // The first letter is upper-cased and the rest lower-cased, so "mcDONALD" becomes
        // "Mcdonald"; null gives "".
        Assert.Equal("Mcdonald", Helpers.CapitalizeFirstLetter("mcDONALD"));
        Assert.Equal("", Helpers.CapitalizeFirstLetter(null));
        // Tabs are removed as well as spaces.
        Assert.Equal("abc", Helpers.RemoveAllSpaces(" a b\tc "));
        // Only the digits are kept, so "+1 (416) 555-0100" becomes 14165550100; null stays null,
        // unlike CapitalizeFirstLetter, which returns "".
        Assert.Equal("14165550100", Helpers.CleanPhoneNumber("+1 (416) 555-0100"));
        Assert.Null(Helpers.CleanPhoneNumber(null));
    }

    [Fact]
    public void EmailAndPhoneChecks()
    {
        Assert.True(Helpers.IsEmail("jane.doe@example.com"));
        // An address whose domain has no dot fails IsEmail.
        Assert.False(Helpers.IsEmail("jane.doe@example"));
        Assert.True(Helpers.IsValidEmail("jane@example.com"));
        // IsValidEmail refuses the display-name form even though it contains a valid address.
        Assert.False(Helpers.IsValidEmail("Jane <jane@example.com>"));
        Assert.True(Helpers.IsValidPhoneNumber("+14165550100"));
        // A leading "+" with digits is accepted; a leading 0 or embedded spaces are refused.
        Assert.False(Helpers.IsValidPhoneNumber("0416555010"));
        Assert.False(Helpers.IsValidPhoneNumber("416 555 0100"));
    }

    [Fact]
    public void AmountFormatsAsExtensionsAndStatics()
    {
        var saved = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
        try
        {
            // USD amounts get the $ symbol, two decimals and a " USD" suffix; token amounts round
            // to whole numbers, so 1234.6 becomes 1,235.
            Assert.Equal("$1,234.50 USD", 1234.5m.FormatForUSD());
            Assert.Equal("1,235", Helpers.FormatTokenAmount(1234.6m));
        }
        finally { CultureInfo.CurrentCulture = saved; }
    }

    [Fact]
    public void MaxTransactionAmountFollowsLimitsAndCash()
    {
        TransactionIntervalLimitModel Limit(string context, decimal max, decimal used) =>
            new() { ContexTypeCode = context, IntervalTypeCode = "Day", MaxAmount = max, AmountReachedSofar = used };
        // Tradable cash is 1000 + (−700) = 300, since pending debits are stored as negative
        // numbers.
        var financials = new InvestorFinancialsModel
        {
            InvestorCashOnHandModel = new InvestorCashOnHandModel { CashOnHand = 1000 },
            PendingCashDebits = -700,
            TransactionLimits = new[]
            {
                new InvestorTransactionLimitModel { TransactionTypeCode = "BUY_TOKEN", TransactionIntervalLimits = new[] { Limit("DailyLimit", 500, 0) } },
                new InvestorTransactionLimitModel { TransactionTypeCode = "TRANSFER_FUNDS", TransactionIntervalLimits = new[] { Limit("DailyLimit", 500, 0) } },
                new InvestorTransactionLimitModel { TransactionTypeCode = "ACC_FUNDS_DEP", TransactionIntervalLimits = new[] { Limit("FUNDS", 5000, 1000), Limit("FUNDS", 2000, 0) } },
                new InvestorTransactionLimitModel { TransactionTypeCode = "SELL_TOKEN", TransactionIntervalLimits = new[] { Limit("TOKENS", 100, 150) } },
            }
        };
        Assert.Equal(300, financials.TradableCash);
        // The buy limit of 500 is returned even though tradable cash is only 300, so buying is not
        // capped by cash.
        Assert.Equal(500, financials.GetMaxTxAmount("BUY_TOKEN"));
        // The transfer limit of 500 is capped by tradable cash, giving 300.
        Assert.Equal(300, financials.GetMaxTxAmount("TRANSFER_FUNDS"));
        // The two deposit limits leave 4000 and 2000 (or allow at most 5000 and 2000); either way
        // the lower one, 2000, applies.
        Assert.Equal(2000, financials.GetMaxTxAmount("ACC_FUNDS_DEP"));
        // The sell limit has been used past its maximum (150 against 100), and the result is 0,
        // not −50.
        Assert.Equal(0, financials.GetMaxTxAmount("SELL_TOKEN"));
        Assert.Equal(0, financials.GetMaxTxAmount("TRANSFER_TOKENS"));
        // A type with no limits gives 0 as its maximum and an empty context code.
        Assert.Equal("", financials.GetTxLimitContextTypeCode("TRANSFER_TOKENS"));
    }

    [Fact]
    public void TradableTokensSubtractPendingDebits()
    {
        var token = new TokenModel { Id = 7 };
        var financials = new InvestorFinancialsModel
        {
            Tokens = new[] { new InvestorTokenHoldingModel { Token = token, NumberOfTokensHeld = 100 }, new InvestorTokenHoldingModel { Token = token, NumberOfTokensHeld = 50 } },
            PendingTokenDebits = new[] { new InvestorTokenDebitModel { TokenId = 7, NumberOfTokens = -30 } }
        };
        // Two holdings of token 7 add up to 150, and the pending debit of −30 leaves 120; a token
        // with no holdings gives 0.
        Assert.Equal(120, financials.GetTradableTokens(7));
        Assert.Equal(0, financials.GetTradableTokens(8));
    }

    [Fact]
    public void LimitLabelsClampAndFormatByContext()
    {
        var saved = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
        try
        {
            var money = new TransactionIntervalLimitModel { ContexTypeCode = "FUNDS", MaxAmount = 1000, AmountReachedSofar = 1200 };
            var tokens = new TransactionIntervalLimitModel { ContexTypeCode = "TOKENS", MaxAmount = 12345.6m, AmountReachedSofar = 0 };
            // FUNDS limits format as USD, and the remaining amount 1000 − 1200 is clamped to
            // $0.00.
            Assert.Equal("$1,000.00 USD", money.MaxAmounttLabel);
            Assert.Equal("$0.00 USD", money.RemainingAmountLabel);
            // TOKENS limits format as a rounded whole number with no currency, so 12345.6 becomes
            // 12,346.
            Assert.Equal("12,346", tokens.MaxAmounttLabel);
        }
        finally { CultureInfo.CurrentCulture = saved; }
    }

    [Fact]
    public void DisplayLabelsOfSharedModels()
    {
        var saved = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
        try
        {
            var canada = new CountryModel { Name = "Canada", AreaCode = "1", Code = "CA", CultureInfo = "en-CA" };
            // The display name is the country name, three spaces, then the area code as "(+1)".
            Assert.Equal("Canada   (+1)", canada.DisplayName);
            var price = new TokenPriceModel { Amount = 12.5m, Currency = new CurrencyModel { Country = new CountryModel { CultureInfo = "en-US" } } };
            // The price is formatted in its currency's country culture (en-US here): symbol and
            // two decimals, with no " USD" suffix.
            Assert.Equal("$12.50", price.PriceLabel);

            var recipient = new InvestorTransferRecipientModel { FirstName = "Jane", LastName = "Doe", Country = canada, PhoneNumber = "4165550100", NotificationPreferenceType = NotificationPreferenceType.SMS };
            // With SMS preference the user name is the country area code plus the phone number;
            // with NotSet it is empty.
            Assert.Equal("14165550100", recipient.UserName);
            Assert.Equal("JD", recipient.NameInitials);
            Assert.Equal("<span><b>Jane Doe</b><br>14165550100</span>", recipient.NameAndEmailLabel);
            recipient.NotificationPreferenceType = NotificationPreferenceType.NotSet;
            Assert.Equal("", recipient.UserName);

            var card = new PaymentCardModel { CardNumber = "4111111111111111", PaymentCardType = new PaymentCardTypeModel { Code = "VISA" }, ExpMonth = 3, ExpYear = 2027 };
            // The card label is the type code, two spaces, "***" and the last four digits; the
            // expiry month has no leading zero.
            Assert.Equal("VISA  ***1111", card.CardDisplayLabel);
            Assert.Equal("3/2027", card.ExpDateLabel);

            var transfer = new InvestorTransactionModelLight { TransactionTypeCode = "TRANSFER_TOKENS", NumberOfTokens = -1234.7m, TransactionAmount = 99 };
            Assert.True(transfer.IsTokenTransferType);
            // For a token transfer the label shows the token count, not TransactionAmount: −1234.7
            // rounds to 1,235, and the minus goes into the sign label.
            Assert.Equal("1,235", transfer.TransactionAmountLabel);
            Assert.Equal("-", transfer.TransactionAmountLabelSign);
            var deposit = new InvestorTransactionModelLight { TransactionTypeCode = "ACC_FUNDS_DEP", TransactionAmount = -1234.5m };
            Assert.Equal("-", deposit.TransactionAmountLabelSign);
            // A deposit with a negative amount gets the "-" sign and the "$" symbol icon.
            Assert.Equal("$", deposit.TransactionAmountLabelSymbolIcon);
        }
        finally { CultureInfo.CurrentCulture = saved; }
    }
}
