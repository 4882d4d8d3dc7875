// Stand-in for the backend web API: a user's addresses, payment cards, bank accounts, crypto
// wallets and transfer recipients; payment and card types; the company's receiving accounts.
using System.Text.RegularExpressions;
using QuabeTo.Common.Entities.Models;
using QuabeTo.Common.Utils;
using static QuabeTo.Common.Utils.Enums;

namespace QuabeTo.Stubs.ApiServer;

public sealed partial class Backend
{
    // ---- addresses ----

    private bool AddressIsComplete(AddressModel a) =>
        a != null && SeedCountry(a.CountryId) != null && !string.IsNullOrWhiteSpace(a.City)
        && !string.IsNullOrWhiteSpace(a.StreetAddress) && !string.IsNullOrWhiteSpace(a.ZipCode)
        && (a.StateId == null || SeedCountry(a.CountryId).States.Any(s => s.Id == a.StateId));

    private static void CopyAddress(AddressModel from, AddressModel to)
    {
        to.CountryId = from.CountryId;
        to.City = from.City?.Trim();
        to.StateId = from.StateId;
        to.StateNameEntered = from.StateNameEntered;
        to.StreetAddress = from.StreetAddress?.Trim();
        to.ZipCode = from.ZipCode?.Trim();
        to.UnitNumber = from.UnitNumber?.Trim();
    }

    private AddressModel StoreAddress(User user, AddressModel m)
    {
        var address = new AddressModel { Id = NewId() };
        CopyAddress(m, address);
        _addresses[address.Id] = new Owned<AddressModel> { Owner = user.Id, Item = address };
        return address;
    }

    public IResult GetAddresses(User user) => Ok(AllMine(_addresses, user).Select(a => AddressModel(a, user)).ToList());

    public IResult CreateAddress(User user, AddressModel m) =>
        AddressIsComplete(m) ? Ok(AddressModel(StoreAddress(user, m), user)) : Refuse("The address is incomplete.");

    public IResult DeleteAddress(User user, int id)
    {
        var address = AddressModel(Mine(_addresses, user, id), user);
        if (address == null)
            return NotFound("No such address of this user.");
        if (address.IsUserPrimaryAddress || address.IsBeingUsed)
            return Conflict("The primary address and addresses in use stay.");
        _addresses.Remove(id);
        return Ok(true);
    }

    // ---- payment types, cards ----

    private SeedPaymentType PaymentType(PaymentTypeCode code) => _seed.PaymentTypes.FirstOrDefault(p => p.Code == code);

    private bool PaymentTypeLocked(User user, PaymentTypeCode code) =>
        _failures.Count(f => f.UserId == user.Id && f.Type == InvestorTransactionTypeCode.ACC_FUNDS_DEP && f.PaymentTypeCode == code)
        >= Constants.MAX_PAYMENT_TYPE_FAILS;

    public IResult GetActiveDepositPaymentTypes(User user)
    {
        var countryCode = SeedCountry(user.CountryId).Code;
        return Ok(_seed.PaymentTypes.Where(p => p.IsEnabledForDeposit && p.Countries.Contains(countryCode)).Select(p => new PaymentTypeModel
        {
            Id = p.Id, Code = p.Code.ToString(), Name = p.Name,
            IsEnabledForDeposit = p.IsEnabledForDeposit, IsEnabledForWithdrawal = p.IsEnabledForWithdrawal,
            IsEnabledForCountry = true, IsLockedForUser = PaymentTypeLocked(user, p.Code)
        }).ToList());
    }

    private bool BillingAddressRequired(PaymentTypeCode code, int countryId) =>
        PaymentType(code)?.BillingAddressRequiredIn.Contains(SeedCountry(countryId)?.Code) == true;

    public IResult IsBillingAddressRequired(PaymentTypeAndCountryModel m) =>
        PaymentType(m?.PaymentTypeCode ?? PaymentTypeCode.NONE) == null
            ? NotFound("No such payment type.")
            : Ok(BillingAddressRequired(m.PaymentTypeCode, m.CountryId));

    public IResult GetPaymentCardTypes() => Ok(_seed.CardTypes);

    private PaymentCardModel CardModel(User user, PaymentCardModel card)
    {
        card.PaymentCardType = _seed.CardTypes.FirstOrDefault(t => t.Id == card.PaymentCardTypeId);
        card.BillingAddress = AddressModel(Mine(_addresses, user, card.BillingAddressId), user);
        return card;
    }

    private static bool PassesLuhnCheck(string digits)
    {
        int sum = 0;
        for (int i = 0; i < digits.Length; i++)
        {
            int d = digits[digits.Length - 1 - i] - '0';
            sum += i % 2 == 0 ? d : (d * 2 > 9 ? d * 2 - 9 : d * 2);
        }
        return sum % 10 == 0;
    }

    private string CardFault(User user, PaymentCardModel m)
    {
        var digits = m.CardNumber?.Replace(" ", "") ?? "";
        var type = _seed.CardTypes.FirstOrDefault(t => t.Id == m.PaymentCardTypeId);
        if (type == null || type.Code == PaymentCardTypeCode.UNKNOWN.ToString())
            return "Unknown card type.";
        if (!Regex.IsMatch(digits, "^[0-9]{13,23}$") || !PassesLuhnCheck(digits))
            return "The card number is not valid.";
        var year = m.ExpYear < 100 ? 2000 + m.ExpYear : m.ExpYear;
        if (m.ExpMonth < 1 || m.ExpMonth > 12 || new DateTime(year, m.ExpMonth, 1).AddMonths(1) <= DateTime.UtcNow)
            return "The card has expired or its expiry is not valid.";
        if (!Regex.IsMatch(m.SecurityCode ?? "", "^[0-9]{3,4}$"))
            return "The security code is not valid.";
        if (string.IsNullOrWhiteSpace(m.NameOnCard))
            return "The name on the card is missing.";
        if (m.BillingAddressId != null ? Mine(_addresses, user, m.BillingAddressId) == null
                                       : BillingAddressRequired(PaymentTypeCode.CARD, user.CountryId))
            return "A billing address of this user is required.";
        return null;
    }

    public IResult GetPaymentCards(User user) => Ok(AllMine(_cards, user).Select(c => CardModel(user, c)).ToList());

    public IResult CreatePaymentCard(User user, PaymentCardModel m)
    {
        var fault = m == null ? "No card." : CardFault(user, m);
        if (fault != null)
            return Refuse(fault);
        m.Id = NewId();
        m.DateCreated = m.DateLastModified = DateTime.UtcNow;
        _cards[m.Id] = new Owned<PaymentCardModel> { Owner = user.Id, Item = m };
        return Ok(CardModel(user, m));
    }

    public IResult UpdatePaymentCard(User user, PaymentCardModel m)
    {
        var card = Mine(_cards, user, m?.Id);
        if (card == null)
            return NotFound("No such card of this user.");
        var fault = CardFault(user, m);
        if (fault != null)
            return Refuse(fault);
        m.DateCreated = card.DateCreated;
        m.DateLastModified = DateTime.UtcNow;
        _cards[m.Id].Item = m;
        return Ok(CardModel(user, m));
    }

    public IResult DeletePaymentCard(User user, int id) => Delete(_cards, user, id);

    // ---- bank accounts ----

    private BankAccountModel BankAccountModel(User user, BankAccountModel b)
    {
        b.BeneficiaryAddress = AddressModel(Mine(_addresses, user, b.BeneficiaryAddressId), user);
        b.ReceivingBankAddress = AddressModel(Mine(_addresses, user, b.ReceivingBankAddressId), user);
        b.IntermediaryBankAddress = AddressModel(Mine(_addresses, user, b.IntermediaryBankAddressId), user);
        return b;
    }

    private string BankAccountFault(User user, BankAccountModel m)
    {
        var number = m.BeneficiaryAccountNumber?.Trim() ?? "";
        if (number.Length < 5 || number.Length > 30)
            return "The account number must have 5 to 30 characters.";
        if (string.IsNullOrWhiteSpace(m.BeneficiaryName) || string.IsNullOrWhiteSpace(m.ReceivingBankName))
            return "The beneficiary and the bank need names.";
        if (Mine(_addresses, user, m.BeneficiaryAddressId) == null || Mine(_addresses, user, m.ReceivingBankAddressId) == null)
            return "The beneficiary and bank addresses must be addresses of this user.";
        return null;
    }

    public IResult GetBankAccounts(User user) => Ok(AllMine(_bankAccounts, user).Select(b => BankAccountModel(user, b)).ToList());

    public IResult CreateBankAccount(User user, BankAccountModel m)
    {
        var fault = m == null ? "No bank account." : BankAccountFault(user, m);
        if (fault != null)
            return Refuse(fault);
        m.Id = NewId();
        m.DateCreated = DateTime.UtcNow;
        m.IsActive = true;
        _bankAccounts[m.Id] = new Owned<BankAccountModel> { Owner = user.Id, Item = m };
        return Ok(BankAccountModel(user, m));
    }

    public IResult UpdateBankAccount(User user, BankAccountModel m)
    {
        var account = Mine(_bankAccounts, user, m?.Id);
        if (account == null)
            return NotFound("No such bank account of this user.");
        var fault = BankAccountFault(user, m);
        if (fault != null)
            return Refuse(fault);
        m.DateCreated = account.DateCreated;
        m.IsActive = account.IsActive;
        _bankAccounts[m.Id].Item = m;
        return Ok(BankAccountModel(user, m));
    }

    public IResult DeleteBankAccount(User user, int id) => Delete(_bankAccounts, user, id);

    // ---- crypto wallets ----

    public IResult GetCryptoTypes() => Ok(_seed.CryptoTypes.Where(c => c.IsActive).ToList());

    public IResult GetCryptoWallets(User user) => Ok(AllMine(_cryptoWallets, user));

    public IResult CreateCryptoWallet(User user, CryptoWalletModel m)
    {
        var type = _seed.CryptoTypes.FirstOrDefault(c => c.IsActive && (c.Id == m?.CryptoType?.Id || c.Code == m?.CryptoType?.Code));
        var address = m?.Address?.Trim() ?? "";
        if (type == null)
            return Refuse("Unknown crypto type.");
        if (address.Length < 5 || address.Length > 80)
            return Refuse("The wallet address must have 5 to 80 characters.");
        var wallet = new CryptoWalletModel
        {
            Id = NewId(), IdentityId = user.Id, CryptoType = type, Address = address, ENS = m.ENS,
            IsActive = true, DateCreated = DateTime.UtcNow
        };
        _cryptoWallets[wallet.Id] = new Owned<CryptoWalletModel> { Owner = user.Id, Item = wallet };
        return Ok(wallet);
    }

    public IResult DeleteCryptoWallet(User user, int id) => Delete(_cryptoWallets, user, id);

    // ---- transfer recipients ----

    private InvestorTransferRecipientModel RecipientModel(InvestorTransferRecipientModel r)
    {
        r.Country = CountryModel(r.CountryId);
        return r;
    }

    public IResult GetRecipients(User user) => Ok(AllMine(_recipients, user).Select(RecipientModel).ToList());

    public IResult CreateRecipient(User user, InvestorTransferRecipientModel m)
    {
        if (SeedCountry(m?.CountryId ?? 0) == null || string.IsNullOrWhiteSpace(m.FirstName) || string.IsNullOrWhiteSpace(m.LastName))
            return Refuse("Country, first and last name are required.");
        if (m.NotificationPreferenceType == NotificationPreferenceType.Email ? !Helpers.IsEmail(m.Email)
            : m.NotificationPreferenceType != NotificationPreferenceType.SMS || string.IsNullOrWhiteSpace(Helpers.CleanPhoneNumber(m.PhoneNumber)))
            return Refuse("The recipient needs an e-mail address or a phone number.");
        m.Id = NewId();
        m.IsActive = true;
        m.Email = m.Email?.Trim();
        m.PhoneNumber = Helpers.CleanPhoneNumber(m.PhoneNumber);
        _recipients[m.Id] = new Owned<InvestorTransferRecipientModel> { Owner = user.Id, Item = m };
        return Ok(RecipientModel(m));
    }

    public IResult DeleteRecipient(User user, int id) => Delete(_recipients, user, id);

    // ---- the company's receiving accounts ----

    public IResult GetCompanyBankAccount()
    {
        var b = _seed.CompanyAccounts.BankAccount;
        b.BeneficiaryAddress = AddressModel(b.BeneficiaryAddress);
        b.ReceivingBankAddress = AddressModel(b.ReceivingBankAddress);
        return Ok(b);
    }

    public IResult GetCompanyInteracETransferAccount()
    {
        var a = _seed.CompanyAccounts.InteracETransfer;
        a.BankCountry = CountryModel(a.BankCountryId);
        return Ok(a);
    }

    public IResult GetCompanyPayPalAccount()
    {
        var a = _seed.CompanyAccounts.PayPal;
        a.AccountHomeCountry = CountryModel(a.AccountHomeCountryId);
        return Ok(a);
    }

    public IResult GetCompanyCryptoWallet(string paymentTypeCode)
    {
        var w = _seed.CompanyAccounts.CryptoWallets.FirstOrDefault(c => c.PaymentTypeCode.ToString() == paymentTypeCode);
        if (w == null)
            return NotFound("No receiving wallet for this payment type.");
        return Ok(new CryptoWalletModel
        {
            Id = w.Id, CryptoType = _seed.CryptoTypes.First(c => c.Code == w.CryptoTypeCode), Address = w.Address, IsActive = true
        });
    }
}
