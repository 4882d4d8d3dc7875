// Stand-in for the backend web API: cash, token holdings and transactions; limits, fees and
// failure locks; buying, selling and transferring tokens and funds; deposits, withdrawals,
// coupons and reference numbers; industries, their tokens and listings.
using QuabeTo.Common.Entities.Models;
using QuabeTo.Common.Utils;
using static QuabeTo.Common.Utils.Enums;

namespace QuabeTo.Stubs.ApiServer;

public sealed partial class Backend
{
    private const int UsdCurrencyId = 1;

    private Transaction Record(User user, InvestorTransactionTypeCode type, TransactionStatusCode status, decimal amount,
                               decimal tokens = 0, int? tokenId = null, string reference = null)
    {
        var tx = new Transaction
        {
            UserId = user.Id, Type = type, Status = status, Amount = amount, NumberOfTokens = tokens, TokenId = tokenId,
            ReferenceNumber = reference ?? NewReference(user), TimeStamp = DateTime.UtcNow
        };
        _references[tx.ReferenceNumber].Item = true;
        _transactions.Add(tx);
        return tx;
    }

    private IResult Refused(User user, InvestorTransactionTypeCode type, string why)
    {
        _failures.Add(new Failure { UserId = user.Id, Type = type, TimeStamp = DateTime.UtcNow });
        return Refuse(why);
    }

    // ---- reference numbers ----

    private string NewReference(User user)
    {
        string reference;
        do reference = "TX" + NewCode(8);
        while (_references.ContainsKey(reference));
        _references[reference] = new Owned<bool> { Owner = user.Id };
        return reference;
    }

    public IResult GenerateTransactionReferenceNumber(User user) => Ok(NewReference(user));

    /// <summary>True when the reference was issued to this user and not used yet; it is then used up.</summary>
    private bool UseReference(User user, string reference)
    {
        if (reference == null || !_references.TryGetValue(reference, out var r) || r.Owner != user.Id || r.Item)
            return false;
        r.Item = true;
        return true;
    }

    private bool ReferenceIsFree(User user, string reference) =>
        reference != null && _references.TryGetValue(reference, out var r) && r.Owner == user.Id && !r.Item;

    // ---- holdings, limits, fees, locks ----

    private IEnumerable<Transaction> Waiting(User user) =>
        _transactions.Where(t => t.UserId == user.Id && t.Status == TransactionStatusCode.PENDING && t.WaitsFor != null);

    private decimal PendingCash(User user) => Waiting(user).Sum(t => Math.Abs(t.Amount));

    private decimal TradableCash(User user) => user.Cash - PendingCash(user);

    private decimal TradableTokens(User user, int tokenId) =>
        user.Holdings.GetValueOrDefault(tokenId) - Waiting(user).Where(t => t.TokenId == tokenId).Sum(t => Math.Abs(t.NumberOfTokens));

    private static TimeSpan Interval(TransactionLimitIntervalTypeCode interval) => interval switch
    {
        TransactionLimitIntervalTypeCode.TWENTY_FOUR_HOURS => TimeSpan.FromHours(24),
        TransactionLimitIntervalTypeCode.SEVEN_DAYS => TimeSpan.FromDays(7),
        _ => TimeSpan.FromDays(30)
    };

    private List<InvestorTransactionLimitModel> Limits(User user)
    {
        var now = DateTime.UtcNow;
        return _seed.Limits.SelectMany(limit => limit.TransactionTypes.Select(type => new InvestorTransactionLimitModel
        {
            TransactionTypeCode = type.ToString(),
            TransactionIntervalLimits = limit.MaxAmounts.Select(max => new TransactionIntervalLimitModel
            {
                ContexTypeCode = limit.Context.ToString(),
                IntervalTypeCode = max.Key.ToString(),
                MaxAmount = max.Value,
                AmountReachedSofar = _transactions
                    .Where(t => t.UserId == user.Id && limit.TransactionTypes.Contains(t.Type) && !IsTxStatusFailed(t.Status)
                                && t.TimeStamp > now - Interval(max.Key))
                    .Sum(t => Math.Abs(limit.CountsTokens ? t.NumberOfTokens : t.Amount))
            }).ToArray()
        })).ToList();
    }

    /// <summary>What is left of the type's limit (the smallest of its intervals); no limit: none left.</summary>
    private decimal LimitLeft(User user, InvestorTransactionTypeCode type) =>
        Limits(user).FirstOrDefault(l => l.TransactionTypeCode == type.ToString())?.TransactionIntervalLimits.Min(i => i.RemainingAmount) ?? 0;

    private decimal Fee(InvestorTransactionTypeCode type, decimal amount)
    {
        var band = _seed.Fees.FirstOrDefault(f => f.TransactionType == type && amount >= f.From && (f.To == null || amount < f.To));
        return band == null ? 0 : Math.Round(band.Fixed + amount * band.Percent / 100m, 2);
    }

    public IResult GetTransactionFee(TransactionFeeSelectionModel m) =>
        m == null || m.TxAmount < 0 ? Refuse("No amount.") : Ok(Fee(m.TransactionTypeCode, m.TxAmount));

    private TransactionTypeStatusModel TypeStatus(User user, InvestorTransactionTypeCode type)
    {
        var locks = _seed.FailureLocks;
        var recent = _failures.Where(f => f.UserId == user.Id && f.Type == type && f.TimeStamp > DateTime.UtcNow.AddMinutes(-locks.TransactionLockMinutes))
                              .OrderByDescending(f => f.TimeStamp).ToList();
        if (recent.Count < locks.MaxTransactionFailures)
            return new TransactionTypeStatusModel { IsEnabled = true };
        var left = recent[locks.MaxTransactionFailures - 1].TimeStamp.AddMinutes(locks.TransactionLockMinutes) - DateTime.UtcNow;
        return new TransactionTypeStatusModel { IsEnabled = false, HoursLeftToUnlock = (int)left.TotalHours, MinutesLeftToUnlock = left.Minutes };
    }

    public IResult GetTransactionTypeEnabled(User user, InvestorTransactionTypeCode type) => Ok(TypeStatus(user, type));

    public IResult GetInvestorFinancials(User user)
    {
        var currency = CurrencyModel(UsdCurrencyId);
        var holdings = user.Holdings.Where(h => h.Value > 0).Select(h => new InvestorTokenHoldingModel
        {
            Token = TokenModelOf(IndustryOfToken(h.Key), currency), NumberOfTokensHeld = h.Value
        }).ToArray();
        return Ok(new InvestorFinancialsModel
        {
            InvestorCashOnHandModel = new InvestorCashOnHandModel { CashOnHand = user.Cash, Currency = currency },
            Tokens = holdings,
            TokensMarketValue = holdings.Sum(h => h.NumberOfTokensHeld * h.Token.Price.Amount),
            PendingCashDebits = PendingCash(user),
            PendingTokenDebits = Waiting(user).Where(t => t.TokenId != null).GroupBy(t => t.TokenId.Value)
                .Select(g => new InvestorTokenDebitModel { TokenId = g.Key, NumberOfTokens = g.Sum(t => Math.Abs(t.NumberOfTokens)) }).ToArray(),
            TransactionLimits = Limits(user).ToArray()
        });
    }

    // ---- tokens and listings ----

    public IResult GetTokenForIndustryType(int industryId)
    {
        var industry = _seed.Industries.FirstOrDefault(i => i.Id == industryId);
        return industry == null ? NotFound("No such industry.") : Ok(TokenModel(industry));
    }

    public IResult GetIndustryInventory() => Ok(_seed.Industries.Select(i => new IndustryInventoryModel
    {
        IndustryType = IndustryModel(i), Token = TokenModel(i), InventoryCount = _seed.Listings.Count(l => l.IndustryId == i.Id)
    }).ToList());

    private InventoryListingModel ListingModel(SeedListing l, string languageCode)
    {
        var industry = _seed.Industries.First(i => i.Id == l.IndustryId);
        var text = l.Texts.GetValueOrDefault(languageCode ?? "en") ?? l.Texts["en"];
        return new InventoryListingModel
        {
            Id = l.Id, InventoryListingTextContent = text, IndustryType = IndustryModel(industry), Token = TokenModel(industry),
            RiskFactorNormalized = l.RiskFactorNormalized, InvestmentObjective = l.InvestmentObjective,
            Latitude = l.Latitude, Longitude = l.Longitude, InterestRatePerMonth = l.InterestRatePerMonth,
            LoanTermNumberOfMonths = l.LoanTermNumberOfMonths, CollateralTypeName = l.CollateralTypeName,
            FinancingReasonName = l.FinancingReasonName, Currency = CurrencyModel(industry.CurrencyId),
            Country = CountryModel(SeedCountry(l.CountryCode)), FundingGoal = l.FundingGoal, CurrentFundingReached = l.CurrentFundingReached
        };
    }

    public IResult GetInventoryListings(InventorySearchModel2 m) =>
        Ok(_seed.Listings.Where(l => l.IndustryId == m?.IndustryId).Select(l => ListingModel(l, m.LanguageCode)).ToList());

    public IResult GetInventoryListing(InventoryItemSearchModel m)
    {
        var listing = _seed.Listings.FirstOrDefault(l => l.Id == m?.ListingId);
        return listing == null ? NotFound("No such listing.") : Ok(ListingModel(listing, m.LangCode));
    }

    // ---- buying and selling ----

    public IResult BuySellToken(User user, InvestorTransactionInitiateModel m)
    {
        var type = m?.InvestorTransactionTypeCode ?? InvestorTransactionTypeCode.NotSet;
        if (type != InvestorTransactionTypeCode.BUY_TOKEN && type != InvestorTransactionTypeCode.SELL_TOKEN)
            return Refuse("Only buying and selling tokens go here.");
        if (!TypeStatus(user, type).IsEnabled)
            return Refuse("This kind of transaction is locked for a while after too many failures.");
        var industry = IndustryOfToken(m.TokenId);
        if (industry == null)
            return Refused(user, type, "No such token.");
        if (m.NumOfTokens <= 0)
            return Refused(user, type, "The number of tokens must be above zero.");
        if (m.NumOfTokens > LimitLeft(user, type))
            return Refused(user, type, "The transaction limit does not allow that many tokens.");

        var value = m.NumOfTokens * industry.TokenPrice;
        var feeType = type == InvestorTransactionTypeCode.BUY_TOKEN ? InvestorTransactionTypeCode.BUY_TOKEN_FEE : InvestorTransactionTypeCode.SELL_TOKEN_FEE;
        var fee = Fee(type, value);
        if (type == InvestorTransactionTypeCode.BUY_TOKEN && TradableCash(user) < value + fee)
            return Refused(user, type, "Not enough cash for the tokens and the fee.");
        if (type == InvestorTransactionTypeCode.SELL_TOKEN && TradableTokens(user, m.TokenId) < m.NumOfTokens)
            return Refused(user, type, "Not that many tokens held.");
        if (type == InvestorTransactionTypeCode.SELL_TOKEN && TradableCash(user) + value < fee)
            return Refused(user, type, "Not enough cash for the fee.");

        var sign = type == InvestorTransactionTypeCode.BUY_TOKEN ? 1 : -1;
        user.Cash += -sign * value - fee;
        user.Holdings[m.TokenId] = user.Holdings.GetValueOrDefault(m.TokenId) + sign * m.NumOfTokens;
        var tx = Record(user, type, TransactionStatusCode.SETTLED, -sign * value, sign * m.NumOfTokens, m.TokenId);
        if (fee > 0)
            Record(user, feeType, TransactionStatusCode.SETTLED, -fee, reference: tx.ReferenceNumber);
        return Ok(tx.ReferenceNumber);
    }

    // ---- transfers ----

    /// <summary>The registered user a recipient names, by e-mail or by phone number.</summary>
    private User UserOf(InvestorTransferRecipientModel r) =>
        r.NotificationPreferenceType == NotificationPreferenceType.Email ? FindUser(r.Email) : FindUser(FullPhone(r.CountryId, r.PhoneNumber));

    private string WaitsFor(InvestorTransferRecipientModel r) =>
        r.NotificationPreferenceType == NotificationPreferenceType.Email ? r.Email.ToLowerInvariant() : FullPhone(r.CountryId, r.PhoneNumber);

    public IResult TransferTokens(User user, InvestorTransactionInitiateModel m) => Transfer(user, m, InvestorTransactionTypeCode.TRANSFER_TOKENS);

    public IResult TransferFunds(User user, InvestorTransactionInitiateModel m) => Transfer(user, m, InvestorTransactionTypeCode.TRANSFER_FUNDS);

    private IResult Transfer(User user, InvestorTransactionInitiateModel m, InvestorTransactionTypeCode type)
    {
        if (m == null)
            return Refuse("No transfer.");
        var recipient = Mine(_recipients, user, m.TransferRecipientId);
        if (recipient == null)
            return NotFound("No such recipient of this user.");
        if (!TypeStatus(user, type).IsEnabled)
            return Refuse("This kind of transaction is locked for a while after too many failures.");

        bool tokens = type == InvestorTransactionTypeCode.TRANSFER_TOKENS;
        var industry = tokens ? IndustryOfToken(m.TokenId) : null;
        if (tokens && industry == null)
            return Refused(user, type, "No such token.");
        var quantity = tokens ? m.NumOfTokens : m.Amount;
        if (quantity <= 0)
            return Refused(user, type, "The amount must be above zero.");
        if (quantity > LimitLeft(user, type))
            return Refused(user, type, "The transaction limit does not allow that much.");
        var fee = Fee(type, tokens ? quantity * industry.TokenPrice : quantity);
        if (tokens ? TradableTokens(user, m.TokenId) < quantity || TradableCash(user) < fee : TradableCash(user) < quantity + fee)
            return Refused(user, type, tokens ? "Not enough tokens, or not enough cash for the fee." : "Not enough cash for the amount and the fee.");

        var tx = Record(user, type, TransactionStatusCode.PENDING, tokens ? 0 : -quantity, tokens ? -quantity : 0, industry?.TokenId);
        tx.TransferRecipientId = recipient.Id;
        tx.WaitsFor = WaitsFor(recipient);
        user.Cash -= fee;
        if (fee > 0)
            Record(user, tokens ? InvestorTransactionTypeCode.TRANSFER_TOKENS_FEE : InvestorTransactionTypeCode.TRANSFER_FUNDS_FEE,
                   TransactionStatusCode.SETTLED, -fee, reference: tx.ReferenceNumber);

        var receiver = UserOf(recipient);
        if (receiver != null)
            Complete(tx, receiver);
        else
            Send(MessageAddress(recipient.NotificationPreferenceType, recipient.Email, FullPhone(recipient.CountryId, recipient.PhoneNumber)),
                 $"{user.FirstName} {user.LastName} sent you a transfer; register to receive it.");
        return Ok(true);
    }

    /// <summary>Moves a waiting transfer from its sender to the one who receives it.</summary>
    private void Complete(Transaction tx, User receiver)
    {
        var sender = _users.First(u => u.Id == tx.UserId);
        tx.Status = TransactionStatusCode.SETTLED;
        tx.WaitsFor = null;
        sender.Cash += tx.Amount;
        receiver.Cash -= tx.Amount;
        if (tx.TokenId != null)
        {
            sender.Holdings[tx.TokenId.Value] += tx.NumberOfTokens;
            receiver.Holdings[tx.TokenId.Value] = receiver.Holdings.GetValueOrDefault(tx.TokenId.Value) - tx.NumberOfTokens;
        }
        Record(receiver, tx.TokenId != null ? InvestorTransactionTypeCode.RECEIVE_TOKENS : InvestorTransactionTypeCode.RECEIVE_FUNDS,
               TransactionStatusCode.SETTLED, -tx.Amount, -tx.NumberOfTokens, tx.TokenId, tx.ReferenceNumber);
    }

    /// <summary>Completes the transfers waiting for a new user's e-mail or phone; returns how many.</summary>
    private int CompleteWaitingTransfers(User user)
    {
        var keys = new[] { user.Email?.ToLowerInvariant(), FullPhone(user.CountryId, user.PhoneNumber) }.Where(k => !string.IsNullOrEmpty(k));
        var waiting = _transactions.Where(t => t.Status == TransactionStatusCode.PENDING && keys.Contains(t.WaitsFor)).ToList();
        waiting.ForEach(t => Complete(t, user));
        return waiting.Count;
    }

    // ---- deposits, withdrawals, coupons ----

    public IResult InitiateDeposit(User user, InvestorTransactionInitiateModel m)
    {
        if (m == null)
            return Refuse("No deposit.");
        var type = PaymentType(m.PaymentTypeCode);
        if (m.Amount <= 0 || !ReferenceIsFree(user, m.ReferenceNumber) || type == null || !type.IsEnabledForDeposit
            || !type.Countries.Contains(SeedCountry(user.CountryId).Code) || PaymentTypeLocked(user, m.PaymentTypeCode))
            return Ok(TransactionStatusCode.FAILED);
        var card = Mine(_cards, user, m.PaymentCardId);
        if (m.PaymentTypeCode == PaymentTypeCode.CARD && (card == null || CardFault(user, card) != null))
            return DepositFailed(user, m, TransactionStatusCode.FAILED);
        if (m.Amount > LimitLeft(user, InvestorTransactionTypeCode.ACC_FUNDS_DEP))
            return DepositFailed(user, m, TransactionStatusCode.REJECTED);

        UseReference(user, m.ReferenceNumber);
        var status = m.PaymentTypeCode == PaymentTypeCode.CARD ? TransactionStatusCode.SETTLED : TransactionStatusCode.PENDING;
        if (status == TransactionStatusCode.SETTLED)
            user.Cash += m.Amount;
        Record(user, InvestorTransactionTypeCode.ACC_FUNDS_DEP, status, m.Amount, reference: m.ReferenceNumber).PaymentTypeCode = m.PaymentTypeCode;
        return Ok(status);
    }

    private IResult DepositFailed(User user, InvestorTransactionInitiateModel m, TransactionStatusCode status)
    {
        _failures.Add(new Failure { UserId = user.Id, Type = InvestorTransactionTypeCode.ACC_FUNDS_DEP, PaymentTypeCode = m.PaymentTypeCode, TimeStamp = DateTime.UtcNow });
        return Ok(status);
    }

    public IResult InitiateWithdrawal(User user, InvestorTransactionInitiateModel m)
    {
        if (m == null)
            return Refuse("No withdrawal.");
        var type = m.WithdrawalTypeCode switch
        {
            WithdrawalTypeCode.WIRE_TRANSFER => InvestorTransactionTypeCode.ACC_FUNDS_WDRW_WIRE_TRANSFER,
            WithdrawalTypeCode.CRYPTO_WALLET => InvestorTransactionTypeCode.ACC_FUNDS_WDRW_CRYPTO_WALLET,
            _ => InvestorTransactionTypeCode.ACC_FUNDS_WDRW_DEBIT_CARD        // Interac e-Transfer, Canada's debit network
        };
        if ((type == InvestorTransactionTypeCode.ACC_FUNDS_WDRW_WIRE_TRANSFER && Mine(_bankAccounts, user, m.BankAccountId) == null)
            || (type == InvestorTransactionTypeCode.ACC_FUNDS_WDRW_CRYPTO_WALLET && Mine(_cryptoWallets, user, m.CryptoWalletId) == null)
            || m.Amount <= 0 || m.Amount > TradableCash(user))
            return Ok(TransactionStatusCode.FAILED);
        if (m.Amount > LimitLeft(user, type))
            return Ok(TransactionStatusCode.REJECTED);
        user.Cash -= m.Amount;
        Record(user, type, TransactionStatusCode.PENDING, -m.Amount, reference: UseReference(user, m.ReferenceNumber) ? m.ReferenceNumber : null);
        return Ok(TransactionStatusCode.PENDING);
    }

    private IEnumerable<SeedCoupon> ActiveCoupons => _seed.Coupons.Where(c => c.IsActive && c.ValidUntil > DateTime.UtcNow);

    public IResult AreThereActiveCoupons() => Ok(ActiveCoupons.Any());

    public IResult ClaimTokenCoupon(User user, InvestorTransactionInitiateModel m)
    {
        var coupon = ActiveCoupons.FirstOrDefault(c => string.Equals(c.Code, m?.TokenCouponCode?.Trim(), StringComparison.OrdinalIgnoreCase));
        if (coupon == null || !ReferenceIsFree(user, m.ReferenceNumber))
            return Ok(TransactionStatusCode.FAILED);
        if (!user.ClaimedCoupons.Add(coupon.Code))
            return Ok(TransactionStatusCode.REJECTED);
        UseReference(user, m.ReferenceNumber);
        var tokenId = _seed.Industries.First(i => i.Id == coupon.IndustryId).TokenId;
        user.Holdings[tokenId] = user.Holdings.GetValueOrDefault(tokenId) + coupon.NumberOfTokens;
        Record(user, InvestorTransactionTypeCode.CLAIM_TOKEN_COUPON, TransactionStatusCode.SETTLED, 0, coupon.NumberOfTokens, tokenId, m.ReferenceNumber);
        return Ok(TransactionStatusCode.SETTLED);
    }
}
