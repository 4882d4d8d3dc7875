/*
 * Backs a page for adding a new payment card or editing an existing one. It loads the card types,
 * the current customer's info and whether a billing address is required, then holds the form
 * fields the page binds to. Each field setter re-runs validation for that field, which fills a
 * shared per-property error dictionary and the matching HasError and ErrorText pair. Setting the
 * card number first detects the card type from its leading digits, so the later pattern and Luhn
 * checks use that type. LoadRESTDataAsync must finish before a number is entered or an edited card
 * is loaded, because type detection searches the list it fills; CreatePaymentCardAsync or
 * UpdatePaymentCardAsync then send the form values to the data store.
 */
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.Resources.Localization;
using QuabeTo.Common.Entities.Models;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace QuabeTo.Apps.Investor.ViewModels
{
    /// <summary>
    /// Validation is driven by the field setters, but the public ValidateProperty and GetErrors can
    /// also be called with a property name, and both rebuild that name's error entry from scratch.
    /// </summary>
    public class CreateEditPaymentCardPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Set true by CreatePaymentCardAsync only when the data store returns a created card, and
        /// reset to false on every other outcome of that method; UpdatePaymentCardAsync never
        /// touches it.
        /// </summary>
        public bool CardSucessfullyCreated { get; set; }
        /// <summary>
        /// Backing field for the result of the last regex-plus-Luhn check of the card number,
        /// recomputed each time CardNumber is validated.
        /// </summary>
        private bool _cardNumberIsValidated = false;
        private PaymentCardTypeModel _cardType = null;
        private CustomerInfoModel _userInfo = null;
        private AddressModel _selAddress = null;

        /// <summary>
        /// Leading-digit prefixes matched with StartsWith in SetCardType; the lists are tried in
        /// the order SetCardType checks them, so a number matching two lists takes the earlier
        /// type.
        /// </summary>
        private readonly string[] AmexCardStartCodes = new string[] { "34", "37" };
        private readonly string[] VisaCardStartCodes = new string[] { "4" };
        private readonly string[] MasterCardStartCodes = new string[] { "51", "52", "53", "54", "55" };
        private readonly string[] DiscoverCardStartCodes = new string[] { "6011", "644", "645", "646", "647", "648", "649", "65" };
        private readonly string[] JCBCardStartCodes = new string[] { "35", "2131", "1800" };
        private readonly string[] MaestroCardStartCodes = new string[] { "5018", "5020", "5038", "5893", "6304", "6759", "6761", "6762", "6763", "676770", "676774" };
        private readonly string[] UnionPayCardStartCodes = new string[] { "62" };
        private readonly string[] TUnionCardStartCodes = new string[] { "31" };
        /// <summary>
        /// Inclusive ranges compared against the number's first N digits, where N is the digit
        /// count of the range end: four digits for the MasterCard and JCB ranges, six for the
        /// Discover range.
        /// </summary>
        private readonly int MasterCardStartCodeRangeStart = 2221;
        private readonly int MasterCardStartCodeRangeEnd = 2720;
        private readonly int DiscoverCardStartCodeRangeStart = 622126;
        private readonly int DiscoverCardStartCodeRangeEnd = 622925;
        private readonly int JCBStartCodeRangeStart = 3528;
        private readonly int JCBStartCodeRangeEnd = 3589;


        /// <summary>
        /// Full-number patterns used by VerifyCardPattern once the type is known; each is anchored
        /// at both ends, so the spaceless number must match entirely, e.g. the Visa pattern accepts
        /// 13 or 16 digits starting with 4 and the Amex pattern exactly 15 starting with 34 or 37.
        /// </summary>
        private Regex rx_Amex = new Regex(@"^3[47][0-9]{13}$", RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace);
        private Regex rx_Visa = new Regex(@"^4[0-9]{12}(?:[0-9]{3})?$", RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace);
        private Regex rx_MasterCard = new Regex(@"^5[1-5][0-9]{14}$", RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace);
        private Regex rx_Discover = new Regex(@"^6(?:011|5[0-9]{2})[0-9]{12}$", RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace);
        private Regex rx_JCB = new Regex(@"^(?:2131|1800|35[0-9]{3})[0-9]{11}$", RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace);
        private Regex rx_MaestroCard = new Regex(@"^(5018|5020|5038|5893|6304|6759|6761|6762|6763|676770|676774)[0-9]{8,15}$", RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace);
        private Regex rx_UnionPayCard = new Regex(@"^(62[0-9]{14,17})$", RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace);
        private Regex rx_TUnionCard = new Regex(@"^(31[0-9]{17})$", RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace);

        /// <summary>
        /// Masks exposed to the page; the card mask switches to the 4-6-5 grouping for Amex and
        /// back to five groups of four for every other detected type.
        /// </summary>
        private string _cardNumberMask = "0000 0000 0000 0000 0000";
        private string _expDateMask = "00/00";

        /// <summary>
        /// Card types from the data store; SetCardType and the UNKNOWN default search it by Code,
        /// so until it is loaded every lookup yields null.
        /// </summary>
        private ObservableCollection<PaymentCardTypeModel> _listPaymentCardTypesCollection = new ObservableCollection<PaymentCardTypeModel>();

        private PaymentCardModel _newCard;
        /// <summary>
        /// Card passed to the constructor when editing; UpdatePaymentCardAsync writes the form
        /// values back into this same instance before sending it.
        /// </summary>
        private PaymentCardModel _paymentCardBeingEdited;
        /// <summary>
        /// Starts true and is set true again before the request that decides it, so a failed
        /// request leaves the address required.
        /// </summary>
        private bool _isBillingAddressRequired = true;  

        /// <summary>
        /// Maps a property name to its current validation messages; each validation pass removes
        /// the name's entry first, and an entry exists only while that property has at least one
        /// message.
        /// </summary>
        private Dictionary<string, List<string>> _propErrors = new Dictionary<string, List<string>>();

        /// <summary>
        /// Takes the data store from the given view model rather than from the base constructor,
        /// which receives null. No data is loaded here; LoadRESTDataAsync must be awaited
        /// afterwards to fill the type list and, when editing, to copy the card into the fields.
        /// </summary>
        public CreateEditPaymentCardPageViewModel(BaseViewModel baseViewModel, bool isDebit, PaymentCardModel paymentCardBeingEdited = null) : base(null)
        {
            DataStore = baseViewModel.DataStore;
            Title = LocalizationResourceManager.Instance["WalletPage_01511"].ToString();
            _paymentCardBeingEdited = paymentCardBeingEdited;

            this.CardSucessfullyCreated = false;
            IsDebit = isDebit;
        }

        public ObservableCollection<PaymentCardTypeModel> ListPaymentCardTypesCollection
        {
            get
            {
                return _listPaymentCardTypesCollection;
            }
            set
            {
                _listPaymentCardTypesCollection = value;
                OnPropertyChanged("ListPaymentCardTypesCollection");
            }
        }

        public PaymentCardModel NewCard
        {
            get => _newCard;
            set
            {
                if (value != _newCard)
                {
                    _newCard = value;
                    OnPropertyChanged("NewCard");
                }
            }
        }

        /// <summary>
        /// Exposes the same field the constructor fills and UpdatePaymentCardAsync modifies, so
        /// replacing it here changes which card an update writes to.
        /// </summary>
        public PaymentCardModel CardBeingEdited
        {
            get => _paymentCardBeingEdited;
            set
            {
                if (value != _paymentCardBeingEdited)
                {
                    _paymentCardBeingEdited = value;
                    OnPropertyChanged("CardBeingEdited");
                }
            }
        }

        public CustomerInfoModel UserInfo
        {
            get => _userInfo;
            set
            {
                if (value != _userInfo)
                {
                    _userInfo = value;
                    OnPropertyChanged("UserInfo");
                }
            }
        }

        /// <summary>
        /// Also notifies the two derived properties, since IsAddressSelected and
        /// BillingAddressSelectorLabel are computed from this value and have no setters of their
        /// own.
        /// </summary>
        public AddressModel SelAddress
        {
            get => _selAddress;
            set
            {
                if (value != _selAddress)
                {
                    _selAddress = value;
                    OnPropertyChanged("SelAddress");
                    OnPropertyChanged("IsAddressSelected");
                    OnPropertyChanged("BillingAddressSelectorLabel");
                }
            }
        }

        /// <summary>
        /// Shows the selected address's label, or a localized placeholder text while no address is
        /// chosen.
        /// </summary>
        public string BillingAddressSelectorLabel
        {
            get
            {
                if (SelAddress != null)
                    return SelAddress.AddressLabel;
                else
                    return LocalizationResourceManager.Instance["WalletPage_01547"].ToString();
            }
        }

        public bool IsAddressSelected
        {
            get
            {
                return SelAddress != null;
            }
        }

        /// <summary>
        /// Set by SetCardType on every card number change and read by the Amex mask, the security
        /// code length rule and the pattern check; null until a type list lookup finds a match.
        /// </summary>
        public PaymentCardTypeModel CardType
        {
            get => _cardType;
            set
            {
                if (value != _cardType)
                {
                    _cardType = value;
                    OnPropertyChanged("CardType");
                }
            }
        }

        public string CardNumberMask
        {
            get
            {
                return _cardNumberMask;
            }
            set
            {
                if (value != _cardNumberMask)
                {
                    _cardNumberMask = value;
                    OnPropertyChanged("CardNumberMask");
                }
            }
        }

        public bool CardNumberIsValidated
        {
            get
            {
                return _cardNumberIsValidated;
            }
            set
            {
                if (value != _cardNumberIsValidated)
                {
                    _cardNumberIsValidated = value;
                    OnPropertyChanged("CardNumberIsValidated");
                }
            }
        }
        
        public string ExpDateMask
        {
            get
            {
                return _expDateMask;
            }
            set
            {
                if (value != _expDateMask)
                {
                    _expDateMask = value;
                    OnPropertyChanged("ExpDateMask");
                }
            }
        }

        /// <summary>
        /// Public backing field of IsDebit; assigning it directly skips the change notification the
        /// property raises.
        /// </summary>
        public bool _isDebit = false;

        public bool IsDebit
        {
            get
            {
                return _isDebit;
            }
            set
            {
                if (value != _isDebit)
                {
                    _isDebit = value;
                    OnPropertyChanged("IsDebit");
                }
            }
        }

        public bool IsBillingAddressRequired
        {
            get
            {
                return _isBillingAddressRequired;
            }
            set
            {
                if (value != _isBillingAddressRequired)
                {
                    _isBillingAddressRequired = value;
                    OnPropertyChanged("IsBillingAddressRequired");
                }
            }
        }

        string _nameOnCard;
        /// <summary>
        /// Required, and 2 to 40 characters long after trimming, since
        /// ValidateByPropertyDataAnnotation trims strings before checking these attributes.
        /// </summary>
        [Display(Order = 0, ShortName = "WalletPage_01517", Prompt = "WalletPage_01518", ResourceType = typeof(AppResources))]
        [Required(AllowEmptyStrings = false, ErrorMessageResourceType = typeof(AppResources), ErrorMessageResourceName = "WalletPage_01519")]
        [StringLength(40, MinimumLength = 2, ErrorMessageResourceType = typeof(AppResources), ErrorMessageResourceName = "WalletPage_01520")]
        [DataType(DataType.Text)]
        public string NameOnCard
        {
            get { return _nameOnCard; }
            set
            {
                if (value != _nameOnCard)
                {
                    _nameOnCard = value;
                    // Validation runs before the change notification, so NameOnCardHasError and
                    // its text are already updated when bound views react to the new name.
                    ValidateProperty("NameOnCard");
                    OnPropertyChanged("NameOnCard");
                }
            }
        }

        /// <summary>
        /// Set by ValidateProperty; true when the last validation of NameOnCard recorded a message.
        /// </summary>
        bool _nameOnCardHasError = false;
        public bool NameOnCardHasError
        {
            get => _nameOnCardHasError;
            set
            {
                if (value != _nameOnCardHasError)
                {
                    _nameOnCardHasError = value;
                    OnPropertyChanged("NameOnCardHasError");
                }
            }
        }

        string _nameOnCardErrorText;
        public string NameOnCardErrorText
        {
            get => _nameOnCardErrorText;
            set
            {
                if (value != _nameOnCardErrorText)
                {
                    _nameOnCardErrorText = value;
                    OnPropertyChanged("NameOnCardErrorText");
                }
            }
        }

        string _cardNumber;
        /// <summary>
        /// The 13 to 23 length limit applies to the trimmed text including inner spaces, so a
        /// 16-digit number typed as four groups of four counts as 19 characters.
        /// </summary>
        [Display(Order = 0, ShortName = "WalletPage_01521", Prompt = "WalletPage_01522", ResourceType = typeof(AppResources))]
        [Required(AllowEmptyStrings = false, ErrorMessageResourceType = typeof(AppResources), ErrorMessageResourceName = "WalletPage_01523")]
        [StringLength(23, MinimumLength = 13, ErrorMessageResourceType = typeof(AppResources), ErrorMessageResourceName = "WalletPage_01524")]
        [DataType(DataType.Text)]
        public string CardNumber
        {
            get { return _cardNumber; }
            set
            {
                if (value != _cardNumber)
                {
                    _cardNumber = value;
                    // Type detection must come before validation: ValidateProperty checks the
                    // number against the regex of CardType, so validating first would test it
                    // against the previous type.
                    SetCardType();
                    ValidateProperty("CardNumber");
                    OnPropertyChanged("CardNumber");
                }
            }
        }

        bool _cardNumberHasError = false;
        public bool CardNumberHasError
        {
            get => _cardNumberHasError;
            set
            {
                if (value != _cardNumberHasError)
                {
                    _cardNumberHasError = value;
                    OnPropertyChanged("CardNumberHasError");
                }
            }
        }

        string _cardNumberErrorText;
        public string CardNumberErrorText
        {
            get => _cardNumberErrorText;
            set
            {
                if (value != _cardNumberErrorText)
                {
                    _cardNumberErrorText = value;
                    OnPropertyChanged("CardNumberErrorText");
                }
            }
        }

        string _expDate;
        /// <summary>
        /// Exactly 5 characters after trimming, the MM/YY shape of ExpDateMask; the month, year and
        /// not-expired checks follow in ValidateProperty.
        /// </summary>
        [Display(Order = 0, ShortName = "WalletPage_01528", Prompt = "WalletPage_01529", ResourceType = typeof(AppResources))]
        [Required(AllowEmptyStrings = false, ErrorMessageResourceType = typeof(AppResources), ErrorMessageResourceName = "WalletPage_01530")]
        [StringLength(5, MinimumLength = 5, ErrorMessageResourceType = typeof(AppResources), ErrorMessageResourceName = "WalletPage_01531")]
        [DataType(DataType.Text)]
        public string ExpDate
        {
            get { return _expDate; }
            set
            {
                if (value != _expDate)
                {
                    _expDate = value;
                    ValidateProperty("ExpDate");
                    OnPropertyChanged("ExpDate");
                }
            }
        }

        bool _expDateHasError = false;
        public bool ExpDateHasError
        {
            get => _expDateHasError;
            set
            {
                if (value != _expDateHasError)
                {
                    _expDateHasError = value;
                    OnPropertyChanged("ExpDateHasError");
                }
            }
        }

        string _expDateErrorText;
        public string ExpDateErrorText
        {
            get => _expDateErrorText;
            set
            {
                if (value != _expDateErrorText)
                {
                    _expDateErrorText = value;
                    OnPropertyChanged("ExpDateErrorText");
                }
            }
        }

        string _secCode;
        /// <summary>
        /// 3 or 4 characters here; ValidateProperty then requires exactly 4 for Amex and at least 3
        /// otherwise.
        /// </summary>
        [Display(Order = 0, ShortName = "WalletPage_01533", Prompt = "WalletPage_01534", ResourceType = typeof(AppResources))]
        [Required(AllowEmptyStrings = false, ErrorMessageResourceType = typeof(AppResources), ErrorMessageResourceName = "WalletPage_01535")]
        [StringLength(4, MinimumLength = 3, ErrorMessageResourceType = typeof(AppResources), ErrorMessageResourceName = "WalletPage_01536")]
        [DataType(DataType.Text)]
        public string SecCode
        {
            get { return _secCode; }
            set
            {
                if (value != _secCode)
                {
                    _secCode = value;
                    ValidateProperty("SecCode");
                    OnPropertyChanged("SecCode");
                }
            }
        }

        bool _secCodeHasError = false;
        public bool SecCodeHasError
        {
            get => _secCodeHasError;
            set
            {
                if (value != _secCodeHasError)
                {
                    _secCodeHasError = value;
                    OnPropertyChanged("SecCodeHasError");
                }
            }
        }

        string _secCodeErrorText;
        public string SecCodeErrorText
        {
            get => _secCodeErrorText;
            set
            {
                if (value != _secCodeErrorText)
                {
                    _secCodeErrorText = value;
                    OnPropertyChanged("SecCodeErrorText");
                }
            }
        }


        /// <summary>
        /// Makes three data store requests in sequence and returns true only if all three
        /// succeeded. Any exception, including the one raised when no customer info was obtained,
        /// goes to Utils.HandleError and yields false.
        /// </summary>
        public async Task<bool> LoadRESTDataAsync()
        {
            bool loaded = false;
            try
            {
                bool res1 = false;
                bool res2 = false;
                bool res3 = false;

                // Card types load first because the edit branch below assigns CardNumber, whose
                // type detection searches this list.
                var operationResult = await DataStore.GetPaymentCardTypesAsync();
                if (await BaseViewModel.CheckWebAPIResponse(operationResult.Response))
                {
                    if (operationResult.ReturnedData != null)
                    {
                        ListPaymentCardTypesCollection = new ObservableCollection<PaymentCardTypeModel>(operationResult.ReturnedData);
                        // Preselects the UNKNOWN type so a type exists before any number is typed;
                        // FirstOrDefault leaves CardType null if the list has no such code.
                        CardType = ListPaymentCardTypesCollection.Where(c => c.Code == Common.Utils.Enums.PaymentCardTypeCode.UNKNOWN.ToString()).FirstOrDefault();

                        res1 = true;
                    }
                }

                var operationResult2 = await DataStore.GetUserInfoAsync(App.UserDeviceInfo);
                if (await BaseViewModel.CheckWebAPIResponse(operationResult2.Response))
                {
                    if (operationResult2.ReturnedData != null)
                    {
                        UserInfo = operationResult2.ReturnedData;
                        // Assigning through the properties validates the prefilled name and
                        // refreshes the address label and selection flag.
                        NameOnCard = UserInfo.FullName;
                        SelAddress = UserInfo.Address;

                        res2 = true;
                    }
                }

                if (UserInfo != null)
                {
                    IsBillingAddressRequired = true;
                    // If the customer info has no Country, this line throws into the catch below
                    // and the method returns false.
                    PaymentTypeAndCountryModel ptac = new PaymentTypeAndCountryModel() { CountryId = _userInfo.Country.Id, PaymentTypeCode = Common.Utils.Enums.PaymentTypeCode.CARD };

                    var operationResult3 = await DataStore.IsBillingAddressRequired(ptac);
                    if (await BaseViewModel.CheckWebAPIResponse(operationResult3.Response))
                    {
                        IsBillingAddressRequired = operationResult3.ReturnedData;
                        res3 = true;
                    }

                    // Edit mode copies the stored card into the form. CardNumber is assigned after
                    // CardType and its setter re-runs SetCardType, so the type detected from the
                    // number replaces the stored one; SecCode comes last so its Amex length rule
                    // sees the final type.
                    if (_paymentCardBeingEdited != null)
                    {
                        NameOnCard = _paymentCardBeingEdited.NameOnCard;
                        SelAddress = _paymentCardBeingEdited.BillingAddress;
                        CardType = _paymentCardBeingEdited.PaymentCardType;
                        IsDebit = _paymentCardBeingEdited.IsDebit;

                        if (_paymentCardBeingEdited.PaymentCardType.Code == Common.Utils.Enums.PaymentCardTypeCode.AMEX.ToString())
                        {
                            CardNumberMask = "0000 000000 00000";
                        }
                        CardNumber = _paymentCardBeingEdited.CardNumber;
                        // Rebuilds the MM/YY text from the last two digits of the year: month 3
                        // with year 2027 gives "03/27", and a stored two-digit year 27 gives the
                        // same.
                        ExpDate = _paymentCardBeingEdited.ExpMonth.ToString("00") + "/" + (_paymentCardBeingEdited.ExpYear % 100).ToString("00");
                        SecCode = _paymentCardBeingEdited.SecurityCode;
                    }
                }
                else
                {
                    // Reached when the user info request failed or returned no data; the catch
                    // below turns this into a false result.
                    throw new Exception($"Missing UserInfo for current user: {Settings.Username}");
                }

                // Every request must succeed: a failed type or address-rule request still lets the
                // edit fields be filled, but the caller gets false.
                loaded = res1 && res2 && res3;
            }
            catch (Exception ex)
            {
                Utils.HandleError(ex);
                loaded = false;
            }

            return loaded;
        }

        /// <summary>
        /// Builds a new card from the trimmed form fields and returns the created card, or null if
        /// the response check fails, no data comes back or any step throws. The busy indicator is
        /// cleared in the finally block on every path.
        /// </summary>
        public async Task<PaymentCardModel> CreatePaymentCardAsync()
        {
            ShowBusyIndicator = true;

            try
            {
                // GetExpDate returns null when ExpDate can't be split and parsed; reading Month
                // then throws into the catch and the method returns null. The year is stored as
                // typed, so "03/27" gives ExpMonth 3 and ExpYear 27.
                ExpDate expDate = GetExpDate();
        
                PaymentCardModel cardModel = new PaymentCardModel()
                {
                    PaymentCardTypeId = this.CardType.Id,
                    CardNumber = this.CardNumber.Trim(),
                    NameOnCard = this.NameOnCard.Trim(),
                    ExpMonth = expDate.Month,
                    ExpYear = expDate.Year,
                    SecurityCode = this.SecCode.Trim(),
                    BillingAddressId = this.SelAddress?.Id,
                    IsDebit = IsDebit
                };

                // Only a passed response with returned data counts as success; a passed response
                // without data falls through to the false flag and null at the end.
                var operationResult = await DataStore.CreatePaymentCardAsync(cardModel);
                if (await BaseViewModel.CheckWebAPIResponse(operationResult.Response))
                {
                    if (operationResult.ReturnedData != null)
                    {
                        this.CardSucessfullyCreated = true;
                        return operationResult.ReturnedData;
                    }
                }
            }
            catch (Exception ex)
            {
                Utils.HandleError(ex);
            }
            finally
            {
                ShowBusyIndicator = false;
            }

            this.CardSucessfullyCreated = false;
            return null;
        }

        /// <summary>
        /// Writes the form values into the card being edited, so that instance keeps them even if
        /// the request fails, then returns the data store's returned data when the response passes
        /// its check, else null. Without a card being edited the first assignment throws and the
        /// method returns null.
        /// </summary>
        public async Task<PaymentCardModel> UpdatePaymentCardAsync()
        {
            ShowBusyIndicator = true;

            try
            {
                ExpDate expDate = GetExpDate();

                _paymentCardBeingEdited.PaymentCardTypeId = this.CardType.Id;
                _paymentCardBeingEdited.CardNumber = this.CardNumber.Trim();
                _paymentCardBeingEdited.NameOnCard = this.NameOnCard.Trim();
                _paymentCardBeingEdited.ExpMonth = expDate.Month;
                _paymentCardBeingEdited.ExpYear = expDate.Year;
                _paymentCardBeingEdited.SecurityCode = this.SecCode.Trim();
                _paymentCardBeingEdited.BillingAddressId = this.SelAddress?.Id;
                _paymentCardBeingEdited.IsDebit = IsDebit;

                var operationResult = await DataStore.UpdatePaymentCardAsync(_paymentCardBeingEdited);
                if (await BaseViewModel.CheckWebAPIResponse(operationResult.Response))
                {
                    return operationResult.ReturnedData;
                }
            }
            catch (Exception ex)
            {
                Utils.HandleError(ex);
            }
            finally
            {
                ShowBusyIndicator = false;
            }

            return null;
        }

        /// <summary>
        /// Detects the type from the leading digits of the spaceless number and sets both CardType
        /// and the mask. Branches run in a fixed order and the first match wins: for "622500..."
        /// the Discover six-digit range 622126 to 622925 matches before the UnionPay prefix 62 is
        /// tried, while "620000..." falls through to UnionPay. An empty number leaves type and mask
        /// unchanged.
        /// </summary>
        private void SetCardType()
        {
            string cnTest = CardNumber.Trim();
            cnTest = cnTest.Replace(" ", "");

            if (cnTest != "")
            {
                if (DoesStartsWithString(cnTest, AmexCardStartCodes))
                {   // amex
                    CardNumberMask = "0000 000000 00000";
                    CardType = ListPaymentCardTypesCollection.Where(c => c.Code == Common.Utils.Enums.PaymentCardTypeCode.AMEX.ToString()).FirstOrDefault();
                }
                else if (DoesStartsWithString(cnTest, VisaCardStartCodes))
                {   // visa
                    CardNumberMask = "0000 0000 0000 0000 0000";
                    CardType = ListPaymentCardTypesCollection.Where(c => c.Code == Common.Utils.Enums.PaymentCardTypeCode.VISA.ToString()).FirstOrDefault();
                }
                else if (DoesStartsWithString(cnTest, MasterCardStartCodes) 
                    || 
                    CheckCardStartDigitRanges(cnTest, MasterCardStartCodeRangeStart, MasterCardStartCodeRangeEnd))
                {   // master card
                    CardNumberMask = "0000 0000 0000 0000 0000";
                    CardType = ListPaymentCardTypesCollection.Where(c => c.Code == Common.Utils.Enums.PaymentCardTypeCode.MASTERCARD.ToString()).FirstOrDefault();
                }
                else if (DoesStartsWithString(cnTest, DiscoverCardStartCodes) 
                    || 
                    CheckCardStartDigitRanges(cnTest, DiscoverCardStartCodeRangeStart, DiscoverCardStartCodeRangeEnd))
                {   // discover
                    CardNumberMask = "0000 0000 0000 0000 0000";
                    CardType = ListPaymentCardTypesCollection.Where(c => c.Code == Common.Utils.Enums.PaymentCardTypeCode.DISCOVER.ToString()).FirstOrDefault();
                }
                else if (DoesStartsWithString(cnTest, JCBCardStartCodes)
                    ||
                    CheckCardStartDigitRanges(cnTest, JCBStartCodeRangeStart, JCBStartCodeRangeEnd))
                {   // jcb
                    CardNumberMask = "0000 0000 0000 0000 0000";
                    CardType = ListPaymentCardTypesCollection.Where(c => c.Code == Common.Utils.Enums.PaymentCardTypeCode.JCB.ToString()).FirstOrDefault();
                }
                else if (DoesStartsWithString(cnTest, MaestroCardStartCodes))
                {   // maestro
                    CardNumberMask = "0000 0000 0000 0000 0000";
                    CardType = ListPaymentCardTypesCollection.Where(c => c.Code == Common.Utils.Enums.PaymentCardTypeCode.MAESTROCARD.ToString()).FirstOrDefault();
                }
                else if (DoesStartsWithString(cnTest, UnionPayCardStartCodes))
                {   //union pay
                    CardNumberMask = "0000 0000 0000 0000 0000";
                    CardType = ListPaymentCardTypesCollection.Where(c => c.Code == Common.Utils.Enums.PaymentCardTypeCode.UNIONPAY.ToString()).FirstOrDefault();
                }
                else if (DoesStartsWithString(cnTest, TUnionCardStartCodes))
                {   // union pay
                    CardNumberMask = "0000 0000 0000 0000 0000";
                    CardType = ListPaymentCardTypesCollection.Where(c => c.Code == Common.Utils.Enums.PaymentCardTypeCode.TUNION.ToString()).FirstOrDefault();
                }
                else
                {   // unknown
                    CardNumberMask = "0000 0000 0000 0000 0000";
                    CardType = ListPaymentCardTypesCollection.Where(c => c.Code == Common.Utils.Enums.PaymentCardTypeCode.UNKNOWN.ToString()).FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Parses as many leading characters as nTo has digits and tests them against the inclusive
        /// range. A shorter value returns false, e.g. "222" has fewer characters than the 4 digits
        /// of 2720. Non-digit leading characters make int.Parse throw, which the catch turns into
        /// false.
        /// </summary>
        private bool CheckCardStartDigitRanges(string sValue, int nFrom, int nTo)
        {
            try
            {
                string nt = nTo.ToString();
                if (string.IsNullOrEmpty(sValue) || sValue.Length < nt.Length)
                    return false;

                int nSubstring = int.Parse(sValue.Substring(0, nt.Length));
                return nSubstring >= nFrom && nSubstring <= nTo;
            }
            catch (Exception)
            {

            }

            return false;
        }

        /// <summary>
        /// Returns true as soon as any entry of sTests is a prefix of the value; null or empty
        /// values return false.
        /// </summary>
        private bool DoesStartsWithString(string sValue, string[] sTests)
        {
            try
            {
                if (string.IsNullOrEmpty(sValue))
                    return false;

                foreach (var tst in sTests)
                {
                    if (sValue.StartsWith(tst))
                        return true;
                }
            }
            catch (Exception)
            {

            }

            return false;
        }

        /// <summary>
        /// Splits the spaceless ExpDate at the slash and parses both parts without range checks, so
        /// "12/27" gives Month 12, Year 27 and "13/00" still parses; ValidateProperty is what
        /// rejects such values. Returns null when there are not exactly two parts, a part isn't an
        /// integer, or ExpDate is null.
        /// </summary>
        public ExpDate GetExpDate()
        {
            try
            {
                string[] nums = this.ExpDate.Replace(" ", "").Split('/');
                if (nums.Length == 2)
                {
                    int nMonth, nYear;
                    if (Int32.TryParse(nums[0], out nMonth))
                    {
                        if (Int32.TryParse(nums[1], out nYear))
                        {
                            return new ExpDate() { Month = nMonth, Year = nYear };
                        }
                    }
                }
            }
            catch { }

            return null;
        }

        #region ValidateProperties

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// Fills in the calling member's name when no property name is passed.
        /// </summary>
        private void NotifyErrorChanged([CallerMemberName] string propertyName = "")
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        /// <summary>
        /// True when any property's entry holds at least one message; entries are rebuilt per
        /// validation pass, so this reflects the latest validation of each property rather than a
        /// fresh check.
        /// </summary>
        public bool HasErrors
        {
            get
            {
                if (_propErrors.Values.FirstOrDefault(r => r.Count > 0) != null)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// validate a single property, error message raise in errors collections if property fails validation.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public IEnumerable GetErrors(string propertyName)
        {
            // Always revalidates before answering: the entry is dropped, ValidateProperty rebuilds
            // it, and the resulting list or null is returned. A null name returns null rather than
            // errors for the whole object.
            if (propertyName == null)
                return null;

            _propErrors.Remove(propertyName);
            List<string> errorList = new List<string>();
            ValidateProperty(propertyName);

            if (_propErrors.TryGetValue(propertyName, out errorList))
            {
                return errorList;
            }

            return null;
        }

        /// <summary>
        /// Runs the attribute checks for one of the four form properties and then that property's
        /// own rules, updating its HasError and ErrorText, and returns the property's messages or
        /// null. Any other name leaves the entry removed and returns null. Exceptions inside the
        /// checks are swallowed, so the result reflects whatever was recorded before the throw.
        /// </summary>
        public IEnumerable ValidateProperty(string propertyName)
        {
            if (propertyName == null)
                return null;


            _propErrors.Remove(propertyName);
            List<string> errorList = new List<string>();

            try
            {
                if (propertyName == "NameOnCard")
                {
                    NameOnCardHasError = ValidateByPropertyDataAnnotation(NameOnCard, "NameOnCard");
                    // On failure the shown text is the first attribute message; when validation
                    // passes, HasError turns false and the previous text is left as it was.
                    if (NameOnCardHasError)
                        NameOnCardErrorText = _propErrors["NameOnCard"].First();
                }
                else if (propertyName == "CardNumber")
                {
                    CardNumberHasError = ValidateByPropertyDataAnnotation(CardNumber, "CardNumber");
                    if (CardNumberHasError)
                        CardNumberErrorText = _propErrors["CardNumber"].First();

                    // Runs even when the attribute check failed, so CardNumberIsValidated depends
                    // only on the detected type's regex and the Luhn check.
                    CardNumberIsValidated = VerifyCardPattern(CardNumber);
                }
                else if (propertyName == "ExpDate")
                {
                    ExpDateHasError = ValidateByPropertyDataAnnotation(ExpDate, "ExpDate");
                    if (ExpDateHasError)
                        ExpDateErrorText = _propErrors["ExpDate"].First();

                    // Each further check adds a message only if no entry exists yet, and only the
                    // first failing check in the chain applies. The attribute pass already ensured
                    // 5 characters, so e.g. "1a/27" reaches the month parse and fails there.
                    if (!ExpDateHasError)
                    {
                        //sanity check
                        string[] nums = this.ExpDate.Replace(" ", "").Split('/');
                        if (nums.Length != 2)
                        {
                            if (!_propErrors.TryGetValue(propertyName, out errorList))
                            {
                                ExpDateHasError = true;
                                ExpDateErrorText = AppResources.WalletPage_01532;
                                errorList = new List<string>();
                                errorList.Add(ExpDateErrorText);
                                _propErrors.Add(propertyName, errorList);
                            }
                        }
                        else
                        {
                            int nMonth, nYear;
                            if (!Int32.TryParse(nums[0], out nMonth))
                            {
                                if (!_propErrors.TryGetValue(propertyName, out errorList))
                                {
                                    ExpDateHasError = true;
                                    ExpDateErrorText = AppResources.WalletPage_01545;
                                    errorList = new List<string>();
                                    errorList.Add(ExpDateErrorText);
                                    _propErrors.Add(propertyName, errorList);
                                }
                            }
                            else if (!Int32.TryParse(nums[1], out nYear))
                            {
                                if (!_propErrors.TryGetValue(propertyName, out errorList))
                                {
                                    ExpDateHasError = true;
                                    ExpDateErrorText = AppResources.WalletPage_01546;
                                    errorList = new List<string>();
                                    errorList.Add(ExpDateErrorText);
                                    _propErrors.Add(propertyName, errorList);
                                }
                            }
                            else if(nMonth == 0 || nMonth> 12)
                            {
                                if (!_propErrors.TryGetValue(propertyName, out errorList))
                                {
                                    ExpDateHasError = true;
                                    ExpDateErrorText = AppResources.WalletPage_01550;
                                    errorList = new List<string>();
                                    errorList.Add(ExpDateErrorText);
                                    _propErrors.Add(propertyName, errorList);
                                }
                            }
                            else if (nYear == 0)
                            {
                                if (!_propErrors.TryGetValue(propertyName, out errorList))
                                {
                                    ExpDateHasError = true;
                                    ExpDateErrorText = AppResources.WalletPage_01546;
                                    errorList = new List<string>();
                                    errorList.Add(ExpDateErrorText);
                                    _propErrors.Add(propertyName, errorList);
                                }
                            }
                            else
                            {
                                //check date is no older than current month
                                DateTime cardDate = new DateTime(nYear + 2000, nMonth, 1);
                                // Both dates are pinned to the first day of their month and the
                                // two-digit year is offset by 2000, so a card expiring in the
                                // current month still passes; only earlier months fail.
                                DateTime currDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

                                if (cardDate < currDate)
                                { 
                                    if (!_propErrors.TryGetValue(propertyName, out errorList))
                                    {
                                        ExpDateHasError = true;
                                        ExpDateErrorText = AppResources.WalletPage_01544;
                                        errorList = new List<string>();
                                        errorList.Add(ExpDateErrorText);
                                        _propErrors.Add(propertyName, errorList);
                                    }
                                }                         
                            }
                        }
                    }
                }
                else if (propertyName == "SecCode")
                {
                    SecCodeHasError = ValidateByPropertyDataAnnotation(SecCode, "SecCode");
                    if (SecCodeHasError)
                        SecCodeErrorText = _propErrors["SecCode"].First();

                    // Reads CardType.Code, so it depends on CardType being set; if CardType is
                    // null the exception is swallowed by the catch and only the attribute result
                    // stands.
                    if (!SecCodeHasError)
                    {
                        //sanity check security code is the right length
                        if (this.CardType.Code == Common.Utils.Enums.PaymentCardTypeCode.AMEX.ToString())
                        {
                            // Amex needs exactly 4 characters; other types accept 3 or 4, the
                            // upper bound coming from the StringLength attribute.
                            if (this.SecCode.Length != 4)
                            {
                                if (!_propErrors.TryGetValue(propertyName, out errorList))
                                {
                                    SecCodeHasError = true;
                                    SecCodeErrorText = AppResources.WalletPage_01536;
                                    errorList = new List<string>();
                                    errorList.Add(SecCodeErrorText);
                                    _propErrors.Add(propertyName, errorList);
                                }
                            }
                        }
                        else if (this.SecCode.Length < 3)
                        {
                            if (!_propErrors.TryGetValue(propertyName, out errorList))
                            {
                                SecCodeHasError = true;
                                SecCodeErrorText = AppResources.WalletPage_01536;
                                errorList = new List<string>();
                                errorList.Add(SecCodeErrorText);
                                _propErrors.Add(propertyName, errorList);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

            }

            // Returns the list recorded during this pass, or null when the property passed.
            if (_propErrors.TryGetValue(propertyName, out errorList))
            {
                return errorList;
            }

            return null;
        }

        /// <summary>
        /// Runs the property's data annotation attributes on the given value through
        /// Validator.TryValidateProperty and returns true when validation failed, the reverse of
        /// that call's result, after storing every message under the property name. Strings are
        /// trimmed first, so "  A  " is checked as "A" and fails the 2-character minimum on
        /// NameOnCard; for a member named PhoneNumber underscores are also stripped.
        /// </summary>
        private bool ValidateByPropertyDataAnnotation(object value, string propertyName)
        {
            _propErrors.Remove(propertyName);
            List<string> errorList = new List<string>();
            ValidationContext validationContext = new ValidationContext(this, null) { MemberName = propertyName };

            if (value != null)
            {
                if (value.GetType() == typeof(string))
                {
                    value = value.ToString().Trim();
                }
                if (propertyName == "PhoneNumber")
                {
                    value = value.ToString().Replace("_", "");
                }
            }

            List<ValidationResult> validationResults = new List<ValidationResult>();
            if (!Validator.TryValidateProperty(value, validationContext, validationResults))
            {
                foreach (var item in validationResults)
                {
                    errorList.Add(item.ErrorMessage);
                }

                _propErrors.Add(propertyName, errorList);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// True if any character of sValue appears anywhere in sPattern, e.g. pattern "-/" with
        /// value "12/3" gives true; a null or empty value gives false.
        /// </summary>
        private bool ContainsCharacter(string sPattern, string sValue)
        {
            if (string.IsNullOrEmpty(sValue))
                return false;

            foreach (char c in sValue)
            {
                if (sPattern.Contains(c))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Looks only at the first non-space character and accepts 3, 4, 5 or 6; null or blank
        /// input returns false.
        /// </summary>
        private bool CardStartsWithSupportedNumber(string sValue)
        {
            if (string.IsNullOrEmpty(sValue) || sValue.Trim().Length < 1)
                return false;

            char f = sValue.Trim()[0];

            if (f == '3' || f == '4' || f == '5' || f == '6') //determine card type
                return true;

            return false;
        }

        /// <summary>
        /// Treats a value as numeric whenever decimal.TryParse accepts it under the current
        /// culture, so a sign or decimal separator still counts as numeric while an inner space, as
        /// in "1234 5678", does not; null or empty returns false.
        /// </summary>
        private bool ContainsNonNumeric(string sValue)
        {
            if (string.IsNullOrEmpty(sValue))
                return false;

            decimal dValue = 0;
            if (!decimal.TryParse(sValue.Trim(), out dValue))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Requires both the regex for the current CardType and the Luhn check on the spaceless
        /// number. A null type, an empty value, UNKNOWN or any type without its own branch returns
        /// false. The Luhn check runs even after a failed regex, but the result is then false
        /// anyway.
        /// </summary>
        private bool VerifyCardPattern(string sValue)
        {
            if (string.IsNullOrEmpty(sValue) || this.CardType == null)
                return false;

            bool cardPassesPatternCheck = false;
            sValue = sValue.Replace(" ", "");

            MatchCollection subMatches = null;

            if (this.CardType.Code == Common.Utils.Enums.PaymentCardTypeCode.VISA.ToString())
            {   //visa
                subMatches = rx_Visa.Matches(sValue);
            }
            else if (this.CardType.Code == Common.Utils.Enums.PaymentCardTypeCode.MASTERCARD.ToString())
            {   //master
                subMatches = rx_MasterCard.Matches(sValue);
            }
            else if (this.CardType.Code == Common.Utils.Enums.PaymentCardTypeCode.AMEX.ToString())
            {   //amex
                subMatches = rx_Amex.Matches(sValue);
            }
            else if (this.CardType.Code == Common.Utils.Enums.PaymentCardTypeCode.DISCOVER.ToString())
            {   //discover
                subMatches = rx_Discover.Matches(sValue);
            }
            else if (this.CardType.Code == Common.Utils.Enums.PaymentCardTypeCode.JCB.ToString())
            {   //jcb
                subMatches = rx_JCB.Matches(sValue);
            }
            else if (this.CardType.Code == Common.Utils.Enums.PaymentCardTypeCode.MAESTROCARD.ToString())
            {   //maestro
                subMatches = rx_MaestroCard.Matches(sValue);
            }
            else if (this.CardType.Code == Common.Utils.Enums.PaymentCardTypeCode.UNIONPAY.ToString())
            {   // union pay
                subMatches = rx_UnionPayCard.Matches(sValue);
            }
            else if (this.CardType.Code == Common.Utils.Enums.PaymentCardTypeCode.TUNION.ToString())
            {   // union pay
                subMatches = rx_TUnionCard.Matches(sValue);
            }
            else
            {
                return false;
            }

            var regexPatternCheckPass = subMatches != null && subMatches.Count > 0;

            cardPassesPatternCheck = PassesLuhnCheck(sValue);

            return regexPatternCheckPass && cardPassesPatternCheck;
        }

        /// <summary>
        /// Walking from the rightmost digit, digits at even offsets are added as they are and those
        /// at odd offsets are replaced by the digit sum of their double from GetDouble's table,
        /// e.g. 7 doubles to 14, giving 5. The number passes when the total is divisible by 10:
        /// "18" gives 8 + 2 = 10 and passes, "19" gives 9 + 2 = 11 and fails. Characters are not
        /// checked to be digits, so callers remove spaces first.
        /// </summary>
        private bool PassesLuhnCheck(string value)
        {
            // Precomputed digit sum of twice i: 0 to 4 map to 0, 2, 4, 6, 8 and 5 to 9 map to 1,
            // 3, 5, 7, 9; any other input yields 0.
            int GetDouble(long i)
            {
                switch (i)
                {
                    case 0:
                        return 0;
                    case 1:
                        return 2;
                    case 2:
                        return 4;
                    case 3:
                        return 6;
                    case 4:
                        return 8;
                    case 5:
                        return 1;
                    case 6:
                        return 3;
                    case 7:
                        return 5;
                    case 8:
                        return 7;
                    case 9:
                        return 9;
                }

                return 0;
            }

            try
            {
                long s1 = 0;
                for (int i = 0; i < value.Length; i++)
                {
                    // Subtracting '0' turns a digit character into its value; i counts from the
                    // right end, so the last digit is always at offset 0 and added undoubled.
                    int digit = value[value.Length - 1 - i] - '0';

                    s1 += i % 2 == 0
                        ? digit
                        : GetDouble(digit);
                }

                return (s1 % 10 == 0);
            }
            catch (Exception)
            {

            }

            return false;
        }

       

        #endregion ValidateProperties
    }
}

/// <summary>
/// Month and year as parsed from the MM/YY text; Year keeps the two digits typed rather than a
/// four-digit year.
/// </summary>
public class ExpDate
{
    public int Month { get; set; }
    public int Year { get; set; }
}
