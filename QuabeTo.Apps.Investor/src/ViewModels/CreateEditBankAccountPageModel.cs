/*
 * Backs a form for entering or editing a bank account's beneficiary and receiving-bank details and
 * sending it through the DataStore. The constructor takes the store from another view model and,
 * optionally, an existing account. LoadRESTDataAsync then fetches the customer and, when editing,
 * copies that account into the bindable properties. Each validated string property re-checks
 * itself in its setter through ValidateProperty, which runs the property's data annotations, keeps
 * failures in _propErrors and mirrors them into per-field HasError and ErrorText properties.
 * CreateBankAccountAsync or UpdateBankAccountAsync reads the properties back into a
 * BankAccountModel and posts it.
 */
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.Services;
using QuabeTo.Common.Entities.Models;

namespace QuabeTo.Apps.Investor.ViewModels
{
    /// <summary>
    /// A null account from the constructor leaves the form blank apart from the beneficiary name. A
    /// non-null one is both the source of the initial field values and the object that
    /// UpdateBankAccountAsync mutates and sends.
    /// </summary>
    public class CreateEditBankAccountPageModel : BaseViewModel
    {
        /// <summary>
        /// Starts false in the constructor and becomes true only after CreateBankAccountAsync gets
        /// a passing response with non-null data. Every other outcome of that method resets it to
        /// false, and UpdateBankAccountAsync never changes it.
        /// </summary>
        public bool SucessfullyCreated { get; set; }

        #region Internal Properties

        /// <summary>
        /// Backing fields for properties whose setters raise extra change notifications; the two
        /// address fields also drive the derived IsSelected and label properties.
        /// </summary>
        private CustomerInfoModel _userInfo;
        private AddressModel _selBeneficiaryAddress;
        private AddressModel _selReceivingBankAddress;

        #endregion

        #region Validation Properties

        /// <summary>
        /// Holds only failing properties. A key is added with a non-empty message list when
        /// validation fails and is removed before each re-check, so a property absent from the map
        /// is currently valid and HasErrors reduces to whether any key remains.
        /// </summary>
        private Dictionary<string, List<string>> _propErrors = new Dictionary<string, List<string>>();

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public CreateEditBankAccountPageModel(BaseViewModel baseViewModel, BankAccountModel bankAccountBeingEdited = null) : base(null)
        {
            // The data store is taken from the calling view model so this page's REST calls use
            // the caller's store; a null baseViewModel throws here.
            this.DataStore = baseViewModel.DataStore;

            // The title is looked up by key once at construction, so a later change of language
            // does not update it.
            this.Title = LocalizationResourceManager.Instance["WithdrawalPage_05018"].ToString();
            this.SucessfullyCreated = false;
            // Set through the field, bypassing the BankAccountBeingEdited setter, so no
            // PropertyChanged is raised during construction.
            _bankAccountBeingEdited = bankAccountBeingEdited;
        }
        #endregion

        #region Page Model Properties
        private BankAccountModel _newBankAccount;
        public BankAccountModel NewBankAccount
        {
            get
            {
                return _newBankAccount;
            }
            set
            {
                // Like every setter in this class, a value equal to the current one is ignored, so
                // re-assigning the same object raises no PropertyChanged.
                if (value != _newBankAccount)
                {
                    _newBankAccount = value;

                    this.OnPropertyChanged(nameof(NewBankAccount));
                }
            }
        }

        /// <summary>
        /// Exposes the object the constructor stored. LoadRESTDataAsync copies from it and
        /// UpdateBankAccountAsync writes the form back into it, so replacing it through this setter
        /// changes which account an update sends.
        /// </summary>
        private BankAccountModel _bankAccountBeingEdited;
        public BankAccountModel BankAccountBeingEdited
        {
            get
            {
                return _bankAccountBeingEdited;
            }
            set
            {
                if (value != _bankAccountBeingEdited)
                {
                    _bankAccountBeingEdited = value;

                    this.OnPropertyChanged(nameof(BankAccountBeingEdited));
                }
            }
        }

        public CustomerInfoModel UserInfo
        {
            get
            {
                return _userInfo;
            }
            set
            {
                if (value != _userInfo)
                {
                    _userInfo = value;

                    this.OnPropertyChanged(nameof(UserInfo));
                }
            }
        }

        /// <summary>
        /// The chosen beneficiary address object; its Id becomes BeneficiaryAddressId when an
        /// account is created or updated, so it has to be non-null before either call.
        /// </summary>
        public AddressModel SelBeneficiaryAddress
        {
            get
            {
                return _selBeneficiaryAddress;
            }
            set
            {
                if (value != _selBeneficiaryAddress)
                {
                    _selBeneficiaryAddress = value;

                    // IsBeneficiaryAddressSelected and BeneficiaryAddressSelectorLabel are
                    // computed from this field and have no setters, so they are notified here;
                    // without these two lines the view would keep showing the old selection state.
                    this.OnPropertyChanged(nameof(SelBeneficiaryAddress));
                    this.OnPropertyChanged(nameof(IsBeneficiaryAddressSelected));
                    this.OnPropertyChanged(nameof(BeneficiaryAddressSelectorLabel));
                }
            }
        }

        /// <summary>
        /// True once any address object is assigned; the object's contents are not checked.
        /// </summary>
        public bool IsBeneficiaryAddressSelected
        {
            get
            {
                return SelBeneficiaryAddress != null;
            }
        }

        /// <summary>
        /// Shows the chosen address's AddressLabel, or a localized placeholder while nothing is
        /// selected. For example, setting the selection back to null switches the label to the
        /// placeholder, because the setter re-raises this property.
        /// </summary>
        public string BeneficiaryAddressSelectorLabel
        {
            get
            {
                if (SelBeneficiaryAddress != null)
                {
                    return SelBeneficiaryAddress.AddressLabel;
                }
                else
                {
                    return LocalizationResourceManager.Instance["WithdrawalPage_05045"].ToString();
                }
            }
        }

        /// <summary>
        /// Not annotated and not handled by ValidateProperty, so it has no error flag; its value
        /// comes from the customer's FullName or, when editing, from the existing account.
        /// </summary>
        private string _beneficiaryName;
        public string BeneficiaryName
        {
            get
            {
                return _beneficiaryName;
            }
            set
            {
                if (value != _beneficiaryName)
                {
                    _beneficiaryName = value;

                    this.OnPropertyChanged(nameof(BeneficiaryName));
                }
            }
        }

        /// <summary>
        /// Receiving-bank counterpart of SelBeneficiaryAddress; the create and update methods read
        /// its Id in the same way.
        /// </summary>
        public AddressModel SelReceivingBankAddress
        {
            get
            {
                return _selReceivingBankAddress;
            }
            set
            {
                if (value != _selReceivingBankAddress)
                {
                    _selReceivingBankAddress = value;

                    // Same reason as for the beneficiary address: the two derived properties below
                    // have no setters of their own.
                    this.OnPropertyChanged(nameof(SelReceivingBankAddress));
                    this.OnPropertyChanged(nameof(IsReceivingBankAddressSelected));
                    this.OnPropertyChanged(nameof(ReceivingBankAddressSelectorLabel));
                }
            }
        }

        public bool IsReceivingBankAddressSelected
        {
            get
            {
                return SelReceivingBankAddress != null;
            }
        }

        /// <summary>
        /// Uses a separate placeholder key from the beneficiary label, so the two selectors can
        /// prompt differently.
        /// </summary>
        public string ReceivingBankAddressSelectorLabel
        {
            get
            {
                if (SelReceivingBankAddress != null)
                {
                    return SelReceivingBankAddress.AddressLabel;
                }
                else
                {
                    return LocalizationResourceManager.Instance["WithdrawalPage_05046"].ToString();
                }
            }
        }

        /// <summary>
        /// The annotations below are what ValidateByPropertyDataAnnotation checks via Validator.
        /// Values are trimmed first, so 1234 with surrounding spaces counts as length 4 and fails
        /// the 5 to 30 length rule, while 12345 passes.
        /// </summary>
        private string _beneficiaryAccountNumber;
        [Display(Order = 0, ShortName = "WithdrawalPage_05019", Prompt = "WithdrawalPage_05020", ResourceType = typeof(Resources.Localization.AppResources))]
        [Required(AllowEmptyStrings = false, ErrorMessageResourceType = typeof(Resources.Localization.AppResources), ErrorMessageResourceName = "WithdrawalPage_05021")]
        [StringLength(30, MinimumLength = 5, ErrorMessageResourceType = typeof(Resources.Localization.AppResources), ErrorMessageResourceName = "WithdrawalPage_05022")]
        [DataType(DataType.Text)]
        public string BeneficiaryAccountNumber
        {
            get
            {
                return _beneficiaryAccountNumber;
            }
            set
            {
                if (value != _beneficiaryAccountNumber)
                {
                    _beneficiaryAccountNumber = value;

                    // Validation runs before the value-change notification, so by the time the
                    // view reacts to the new text, the HasError and ErrorText properties already
                    // reflect it.
                    this.ValidateProperty("BeneficiaryAccountNumber");
                    this.OnPropertyChanged(nameof(BeneficiaryAccountNumber));
                }
            }
        }

        private string _beneficiaryIBANNumber;
        /// <summary>
        /// Allows 5 to 34 characters after trimming. A 35-character value fails the length rule,
        /// and a whitespace-only value trims to empty and fails Required, which is reported alone.
        /// </summary>
        [Display(Order = 0, ShortName = "WithdrawalPage_05023", Prompt = "WithdrawalPage_05024", ResourceType = typeof(Resources.Localization.AppResources))]
        [Required(AllowEmptyStrings = false, ErrorMessageResourceType = typeof(Resources.Localization.AppResources), ErrorMessageResourceName = "WithdrawalPage_05025")]
        [StringLength(34, MinimumLength = 5, ErrorMessageResourceType = typeof(Resources.Localization.AppResources), ErrorMessageResourceName = "WithdrawalPage_05026")]
        [DataType(DataType.Text)]
        public string BeneficiaryIBANNumber
        {
            get
            {
                return _beneficiaryIBANNumber;
            }
            set
            {
                if (value != _beneficiaryIBANNumber)
                {
                    _beneficiaryIBANNumber = value;

                    this.ValidateProperty("BeneficiaryIBANNumber");
                    this.OnPropertyChanged(nameof(BeneficiaryIBANNumber));
                }
            }
        }

        private string _receivingBankName;
        /// <summary>
        /// The bank name needs 2 to 50 characters after trimming; a single letter fails the length
        /// rule.
        /// </summary>
        [Display(Order = 0, ShortName = "WithdrawalPage_05031", Prompt = "WithdrawalPage_05032", ResourceType = typeof(Resources.Localization.AppResources))]
        [Required(AllowEmptyStrings = false, ErrorMessageResourceType = typeof(Resources.Localization.AppResources), ErrorMessageResourceName = "WithdrawalPage_05033")]
        [StringLength(50, MinimumLength = 2, ErrorMessageResourceType = typeof(Resources.Localization.AppResources), ErrorMessageResourceName = "WithdrawalPage_05034")]
        [DataType(DataType.Text)]
        public string ReceivingBankName
        {
            get
            {
                return _receivingBankName;
            }
            set
            {
                if (value != _receivingBankName)
                {
                    _receivingBankName = value;

                    this.ValidateProperty("ReceivingBankName");
                    this.OnPropertyChanged(nameof(ReceivingBankName));
                }
            }
        }

        private string _receivingBankBICCode;
        /// <summary>
        /// The BIC must be 8 to 11 characters after trimming: ABCDEF12 (8) passes and ABCDEF1 (7)
        /// fails. Only length and presence are checked, not which characters are used.
        /// </summary>
        [Display(Order = 0, ShortName = "WithdrawalPage_05027", Prompt = "WithdrawalPage_05028", ResourceType = typeof(Resources.Localization.AppResources))]
        [Required(AllowEmptyStrings = false, ErrorMessageResourceType = typeof(Resources.Localization.AppResources), ErrorMessageResourceName = "WithdrawalPage_05029")]
        [StringLength(11, MinimumLength = 8, ErrorMessageResourceType = typeof(Resources.Localization.AppResources), ErrorMessageResourceName = "WithdrawalPage_05030")]
        [DataType(DataType.Text)]
        public string ReceivingBankBICCode
        {
            get
            {
                return _receivingBankBICCode;
            }
            set
            {
                if (value != _receivingBankBICCode)
                {
                    _receivingBankBICCode = value;

                    this.ValidateProperty("ReceivingBankBICCode");
                    this.OnPropertyChanged(nameof(ReceivingBankBICCode));
                }
            }
        }

        private string _receivingBankABARoutingNumber;
        /// <summary>
        /// AllowEmptyStrings is true here, so an empty or whitespace-only value passes Required,
        /// but StringLength then rejects its length of 0 because the minimum is 6. A null value
        /// still fails Required, and six to ten characters pass.
        /// </summary>
        [Display(Order = 0, ShortName = "WithdrawalPage_05035", Prompt = "WithdrawalPage_05036", ResourceType = typeof(Resources.Localization.AppResources))]
        [Required(AllowEmptyStrings = true, ErrorMessageResourceType = typeof(Resources.Localization.AppResources), ErrorMessageResourceName = "WithdrawalPage_05037")]
        [StringLength(10, MinimumLength = 6, ErrorMessageResourceType = typeof(Resources.Localization.AppResources), ErrorMessageResourceName = "WithdrawalPage_05038")]
        [DataType(DataType.Text)]
        public string ReceivingBankABARoutingNumber
        {
            get
            {
                return _receivingBankABARoutingNumber;
            }
            set
            {
                if (value != _receivingBankABARoutingNumber)
                {
                    _receivingBankABARoutingNumber = value;

                    this.ValidateProperty("ReceivingBankABARoutingNumber");
                    this.OnPropertyChanged(nameof(ReceivingBankABARoutingNumber));
                }
            }
        }

        private string _receivingBankSWIFTCode;
        /// <summary>
        /// Same 8 to 11 length range as the BIC field, with its own message keys.
        /// </summary>
        [Display(Order = 0, ShortName = "WithdrawalPage_05039", Prompt = "WithdrawalPage_05040", ResourceType = typeof(Resources.Localization.AppResources))]
        [Required(AllowEmptyStrings = false, ErrorMessageResourceType = typeof(Resources.Localization.AppResources), ErrorMessageResourceName = "WithdrawalPage_05041")]
        [StringLength(11, MinimumLength = 8, ErrorMessageResourceType = typeof(Resources.Localization.AppResources), ErrorMessageResourceName = "WithdrawalPage_05042")]
        [DataType(DataType.Text)]
        public string ReceivingBankSWIFTCode
        {
            get
            {
                return _receivingBankSWIFTCode;
            }
            set
            {
                if (value != _receivingBankSWIFTCode)
                {
                    _receivingBankSWIFTCode = value;

                    this.ValidateProperty("ReceivingBankSWIFTCode");
                    this.OnPropertyChanged(nameof(ReceivingBankSWIFTCode));
                }
            }
        }
        #endregion

        #region Data Validation - Auxiliary Properties
        /// <summary>
        /// Each validated field has a HasError flag and ErrorText pair below, written only by
        /// ValidateProperty for the matching property and exposed as bindable state alongside
        /// GetErrors.
        /// </summary>
        private bool _beneficiaryAccountNumber_HasError = false;
        public bool BeneficiaryAccountNumber_HasError
        {
            get { return _beneficiaryAccountNumber_HasError; }
            set
            {
                if (value != _beneficiaryAccountNumber_HasError)
                {
                    _beneficiaryAccountNumber_HasError = value;
                    this.OnPropertyChanged(nameof(BeneficiaryAccountNumber_HasError));
                }

                return;
            }
        }

        /// <summary>
        /// ErrorText is assigned only on failure, so after a value becomes valid the flag turns
        /// false while the text keeps the last message.
        /// </summary>
        private string _beneficiaryAccountNumber_ErrorText = "";
        public string BeneficiaryAccountNumber_ErrorText
        {
            get { return _beneficiaryAccountNumber_ErrorText; }
            set
            {
                if (value != _beneficiaryAccountNumber_ErrorText)
                {
                    _beneficiaryAccountNumber_ErrorText = value;
                    this.OnPropertyChanged(nameof(BeneficiaryAccountNumber_ErrorText));
                }

                return;
            }
        }

        private bool _beneficiaryIBANNumber_HasError = false;
        public bool BeneficiaryIBANNumber_HasError
        {
            get { return _beneficiaryIBANNumber_HasError; }
            set
            {
                if (value != _beneficiaryIBANNumber_HasError)
                {
                    _beneficiaryIBANNumber_HasError = value;
                    this.OnPropertyChanged(nameof(BeneficiaryIBANNumber_HasError));
                }

                return;
            }
        }

        private string _beneficiaryIBANNumber_ErrorText = "";
        public string BeneficiaryIBANNumber_ErrorText
        {
            get { return _beneficiaryIBANNumber_ErrorText; }
            set
            {
                if (value != _beneficiaryIBANNumber_ErrorText)
                {
                    _beneficiaryIBANNumber_ErrorText = value;
                    this.OnPropertyChanged(nameof(BeneficiaryIBANNumber_ErrorText));
                }

                return;
            }
        }

        
        /// <summary>
        /// BIC pair. The beneficiary name and the address selections have no such pair because
        /// ValidateProperty does not handle them.
        /// </summary>
        private bool _receivingBankBICCode_HasError = false;
        public bool ReceivingBankBICCode_HasError
        {
            get { return _receivingBankBICCode_HasError; }
            set
            {
                if (value != _receivingBankBICCode_HasError)
                {
                    _receivingBankBICCode_HasError = value;
                    this.OnPropertyChanged(nameof(ReceivingBankBICCode_HasError));
                }

                return;
            }
        }

        private string _receivingBankBICCode_ErrorText = "";
        public string ReceivingBankBICCode_ErrorText
        {
            get { return _receivingBankBICCode_ErrorText; }
            set
            {
                if (value != _receivingBankBICCode_ErrorText)
                {
                    _receivingBankBICCode_ErrorText = value;
                    this.OnPropertyChanged(nameof(ReceivingBankBICCode_ErrorText));
                }

                return;
            }
        }

        private bool _receivingBankName_HasError = false;
        public bool ReceivingBankName_HasError
        {
            get { return _receivingBankName_HasError; }
            set
            {
                if (value != _receivingBankName_HasError)
                {
                    _receivingBankName_HasError = value;
                    this.OnPropertyChanged(nameof(ReceivingBankName_HasError));
                }

                return;
            }
        }

        private string _receivingBankName_ErrorText = "";
        public string ReceivingBankName_ErrorText
        {
            get { return _receivingBankName_ErrorText; }
            set
            {
                if (value != _receivingBankName_ErrorText)
                {
                    _receivingBankName_ErrorText = value;
                    this.OnPropertyChanged(nameof(ReceivingBankName_ErrorText));
                }

                return;
            }
        }

        /// <summary>
        /// Routing-number pair; under its lenient Required rule, an empty value still raises this
        /// flag through the length check.
        /// </summary>
        private bool _receivingBankABARoutingNumber_HasError = false;
        public bool ReceivingBankABARoutingNumber_HasError
        {
            get { return _receivingBankABARoutingNumber_HasError; }
            set
            {
                if (value != _receivingBankABARoutingNumber_HasError)
                {
                    _receivingBankABARoutingNumber_HasError = value;
                    this.OnPropertyChanged(nameof(ReceivingBankABARoutingNumber_HasError));
                }

                return;
            }
        }

        private string _receivingBankABARoutingNumber_ErrorText = "";
        public string ReceivingBankABARoutingNumber_ErrorText
        {
            get { return _receivingBankABARoutingNumber_ErrorText; }
            set
            {
                if (value != _receivingBankABARoutingNumber_ErrorText)
                {
                    _receivingBankABARoutingNumber_ErrorText = value;
                    this.OnPropertyChanged(nameof(ReceivingBankABARoutingNumber_ErrorText));
                }

                return;
            }
        }

        private bool _receivingBankSWIFTCode_HasError = false;
        public bool ReceivingBankSWIFTCode_HasError
        {
            get { return _receivingBankSWIFTCode_HasError; }
            set
            {
                if (value != _receivingBankSWIFTCode_HasError)
                {
                    _receivingBankSWIFTCode_HasError = value;
                    this.OnPropertyChanged(nameof(ReceivingBankSWIFTCode_HasError));
                }

                return;
            }
        }

        private string _receivingBankSWIFTCode_ErrorText = "";
        public string ReceivingBankSWIFTCode_ErrorText
        {
            get { return _receivingBankSWIFTCode_ErrorText; }
            set
            {
                if (value != _receivingBankSWIFTCode_ErrorText)
                {
                    _receivingBankSWIFTCode_ErrorText = value;
                    this.OnPropertyChanged(nameof(ReceivingBankSWIFTCode_ErrorText));
                }

                return;
            }
        }
        #endregion


        #region REST API Methods

        /// <summary>
        /// Returns true only when the customer request passes CheckWebAPIResponse and returns data.
        /// The edit-mode copy below runs whatever that outcome was, and an exception in either part
        /// is handed to Utils.HandleError and yields false.
        /// </summary>
        public async Task<bool> LoadRESTDataAsync()
        {
            bool bRes = false;

            try
            {
                //Load Customer Data
                APIResult<CustomerInfoModel> operationResult = await this.DataStore.GetUserInfoAsync(App.UserDeviceInfo);
                // When CheckWebAPIResponse does not accept the response, UserInfo and
                // BeneficiaryName stay unchanged.
                if (await CheckWebAPIResponse(operationResult.Response))
                {
                    if (operationResult.ReturnedData != null)
                    {
                        this.UserInfo = operationResult.ReturnedData;
                        // The customer's full name is the default beneficiary for a new account.
                        this.BeneficiaryName = UserInfo.FullName;

                        bRes = true;
                    }
                }

                // In edit mode, the existing account overrides the defaults, including the
                // beneficiary name just taken from the customer.
                if(_bankAccountBeingEdited != null)
                {
                    this.BeneficiaryName = _bankAccountBeingEdited.BeneficiaryName;
                    this.SelBeneficiaryAddress = _bankAccountBeingEdited.BeneficiaryAddress;
                    this.SelReceivingBankAddress = _bankAccountBeingEdited.ReceivingBankAddress;
                    // Each of these assignments goes through a validating setter, so loaded values
                    // that break an annotation show their error flag as soon as the page loads. A
                    // null value matches the initially null field, so its setter skips validation.
                    this.BeneficiaryAccountNumber = _bankAccountBeingEdited.BeneficiaryAccountNumber;
                    this.BeneficiaryIBANNumber = _bankAccountBeingEdited.BeneficiaryIBANNumber;
                    this.ReceivingBankName = _bankAccountBeingEdited.ReceivingBankName;
                    this.ReceivingBankBICCode = _bankAccountBeingEdited.ReceivingBankBICCode;
                    this.ReceivingBankABARoutingNumber = _bankAccountBeingEdited.ReceivingBankABARoutingNumber;
                    this.ReceivingBankSWIFTCode = _bankAccountBeingEdited.ReceivingBankSWIFTCode;
                }
            }
            catch (Exception exc)
            {
                Utils.HandleError(exc);
                bRes = false;
            }

            return bRes;
        }

        /// <summary>
        /// Builds a new BankAccountModel from the form and posts it. Returns the server's copy on
        /// success and null otherwise, with SucessfullyCreated set to match. The annotated fields
        /// are not re-validated here, so any check of HasErrors or the flags has to happen before
        /// the call.
        /// </summary>
        public async Task<BankAccountModel> CreateBankAccountAsync()
        {
            // The busy indicator is cleared in the finally block, so it goes off on success,
            // failure and exception alike.
            this.ShowBusyIndicator = true;

            try
            {
                // Both address selections must be set. A null one makes the Id read throw, which
                // the catch passes to Utils.HandleError, and the method then returns null.
                BankAccountModel bankAccount = new BankAccountModel
                {
                    BeneficiaryName = this.BeneficiaryName,
                    BeneficiaryAddressId = this.SelBeneficiaryAddress.Id,
                    BeneficiaryAccountNumber = this.BeneficiaryAccountNumber,
                    BeneficiaryIBANNumber = this.BeneficiaryIBANNumber,
                    BeneficiaryAddress = this.SelBeneficiaryAddress,
                    ReceivingBankName = this.ReceivingBankName,
                    ReceivingBankAddressId = this.SelReceivingBankAddress.Id,
                    ReceivingBankABARoutingNumber = this.ReceivingBankABARoutingNumber,
                    ReceivingBankSWIFTCode = this.ReceivingBankSWIFTCode,
                    ReceivingBankBICCode = this.ReceivingBankBICCode,
                    ReceivingBankAddress = this.SelReceivingBankAddress,                    
                };

                APIResult<BankAccountModel> operationResult = await this.DataStore.CreateBankAccountAsync(bankAccount);
                if (await CheckWebAPIResponse(operationResult.Response))
                {
                    if (operationResult.ReturnedData != null)
                    {
                        // Success requires both a passing response and non-null data; a passing
                        // response with no data falls through to the reset below.
                        SucessfullyCreated = true;

                        return operationResult.ReturnedData;
                    }
                }
            }
            catch (Exception exc)
            {
                // Exceptions, including a missing address, are reported through Utils.HandleError
                // and then treated like a failed response.
                Utils.HandleError(exc);
            }
            finally
            {
                this.ShowBusyIndicator = false;
            }

            // Reached on every failure path, including after an exception, so a success flag left
            // by an earlier call is cleared.
            SucessfullyCreated = false;
            return null;
        }

        /// <summary>
        /// Writes the form back into the account passed to the constructor and sends that same
        /// object, so the caller's instance holds the edits even when the request fails. Needs edit
        /// mode: with no account being edited, the first assignment throws, the exception goes to
        /// Utils.HandleError and null is returned.
        /// </summary>
        public async Task<BankAccountModel> UpdateBankAccountAsync()
        {
            this.ShowBusyIndicator = true;
            try
            {
                _bankAccountBeingEdited.BeneficiaryName = this.BeneficiaryName;
                _bankAccountBeingEdited.BeneficiaryAddressId = this.SelBeneficiaryAddress.Id;
                _bankAccountBeingEdited.BeneficiaryAccountNumber = this.BeneficiaryAccountNumber;
                _bankAccountBeingEdited.BeneficiaryIBANNumber = this.BeneficiaryIBANNumber;
                _bankAccountBeingEdited.BeneficiaryAddress = this.SelBeneficiaryAddress;
                _bankAccountBeingEdited.ReceivingBankName = this.ReceivingBankName;
                _bankAccountBeingEdited.ReceivingBankAddressId = this.SelReceivingBankAddress.Id;
                _bankAccountBeingEdited.ReceivingBankABARoutingNumber = this.ReceivingBankABARoutingNumber;
                _bankAccountBeingEdited.ReceivingBankSWIFTCode = this.ReceivingBankSWIFTCode;
                _bankAccountBeingEdited.ReceivingBankBICCode = this.ReceivingBankBICCode;
                _bankAccountBeingEdited.ReceivingBankAddress = this.SelReceivingBankAddress;

                // The same instance is sent, carrying the address objects as well as their Ids.
                APIResult<BankAccountModel> operationResult = await this.DataStore.UpdateBankAccountAsync(_bankAccountBeingEdited);

                // Unlike create, ReturnedData is returned without a null check, so a passing
                // response with no data also yields null; SucessfullyCreated is left unchanged.
                if (await CheckWebAPIResponse(operationResult.Response))
                {
                    return operationResult.ReturnedData;                    
                }
            }
            catch (Exception e)
            {
                Utils.HandleError(e);
            }
            finally
            {
                this.ShowBusyIndicator = false;
            }

            // Null here covers a rejected response and any exception.
            return null;
        }

        #endregion

        #region Data Validation
        #region INotifyDataErrorInfo interface members.

        // Created a event - ErrorsChanged.
        public event EventHandler<DataErrorsChangedEventArgs>? ErrorsChanged;

        // Create a method - NotifyErrorChanged.
        private void NotifyErrorChanged([CallerMemberName] string propertyName = "")
        {
            // The default argument is filled with the calling member's name, so a call from a
            // property setter without arguments reports that property.
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        /// <summary>
        /// True when at least one property currently has stored messages. A property that was never
        /// validated counts as valid, so a fresh form with empty required fields reports no errors
        /// until those fields are set or validated.
        /// </summary>
        public bool HasErrors
        {
            get
            {
                if (this._propErrors.Values.FirstOrDefault(r => r.Count > 0) != null)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Re-validates on each call instead of returning cached messages, so each call may update
        /// the matching HasError and ErrorText properties. Names that ValidateProperty does not
        /// handle come back null, because their cached entry was just removed.
        /// </summary>
        public IEnumerable? GetErrors(string propertyName)
        {
            // A null name returns null rather than errors for the whole object.
            if (propertyName == null)
            {
                return null;
            }
            // Removes all the results for the given property name.
            this._propErrors.Remove(propertyName);

            // Initialize a new list.
            List<string> results = new List<string>();

            // Validating the given property name.
            this.ValidateProperty(propertyName);

            // Validating the result for the given property name is in the error list or not.
            // If have results, method will return the results. Otherwise it will return null.
            if (this._propErrors.TryGetValue(propertyName, out results!))
            {
                return results;
            }

            return null;
        }

        /// <summary>
        /// Re-checks one property, refreshes its HasError and ErrorText pair and returns its
        /// current messages. Returns null when the value passes or the name is not one of the six
        /// annotated fields handled below.
        /// </summary>
        public IEnumerable? ValidateProperty(string propertyName)
        {
            if (propertyName == null)
            {
                return null;
            }

            // Removes all the results for the given property name.
            this._propErrors.Remove(propertyName);

            // Initialize a new list.
            List<string> results = new List<string>();

            try
            {
                // Each branch passes the property's current value and name to the helper, whose
                // return value becomes the new HasError flag.
                if (propertyName == nameof(BeneficiaryAccountNumber))
                {
                    this.BeneficiaryAccountNumber_HasError = ValidateByPropertyDataAnnotation(this.BeneficiaryAccountNumber, nameof(BeneficiaryAccountNumber));
                    if (this.BeneficiaryAccountNumber_HasError == true)
                    {
                        // When the helper returns true, it has just added a non-empty list under
                        // this key, so First() has an entry to read. Only the first message is
                        // shown even if several are stored.
                        this.BeneficiaryAccountNumber_ErrorText = this._propErrors[nameof(BeneficiaryAccountNumber)].First();
                    }
                }
                else if (propertyName == nameof(BeneficiaryIBANNumber))
                {
                    this.BeneficiaryIBANNumber_HasError = ValidateByPropertyDataAnnotation(this.BeneficiaryIBANNumber, nameof(BeneficiaryIBANNumber));
                    if (this.BeneficiaryIBANNumber_HasError == true)
                    {
                        this.BeneficiaryIBANNumber_ErrorText = this._propErrors[nameof(BeneficiaryIBANNumber)].First();
                    }
                }
                else if (propertyName == nameof(ReceivingBankBICCode))
                {
                    this.ReceivingBankBICCode_HasError = ValidateByPropertyDataAnnotation(this.ReceivingBankBICCode, nameof(ReceivingBankBICCode));
                    if (this.ReceivingBankBICCode_HasError == true)
                    {
                        this.ReceivingBankBICCode_ErrorText = this._propErrors[nameof(ReceivingBankBICCode)].First();
                    }
                }
                else if (propertyName == nameof(ReceivingBankName))
                {
                    this.ReceivingBankName_HasError = ValidateByPropertyDataAnnotation(this.ReceivingBankName, nameof(ReceivingBankName));
                    if (this.ReceivingBankName_HasError == true)
                    {
                        this.ReceivingBankName_ErrorText = this._propErrors[nameof(ReceivingBankName)].First();
                    }
                }
                else if (propertyName == nameof(ReceivingBankABARoutingNumber))
                {
                    this.ReceivingBankABARoutingNumber_HasError = ValidateByPropertyDataAnnotation(this.ReceivingBankABARoutingNumber, nameof(ReceivingBankABARoutingNumber));
                    if (this.ReceivingBankABARoutingNumber_HasError == true)
                    {
                        this.ReceivingBankABARoutingNumber_ErrorText = this._propErrors[nameof(ReceivingBankABARoutingNumber)].First();
                    }
                }
                else if (propertyName == nameof(ReceivingBankSWIFTCode))
                {
                    this.ReceivingBankSWIFTCode_HasError = ValidateByPropertyDataAnnotation(this.ReceivingBankSWIFTCode, nameof(ReceivingBankSWIFTCode));
                    if (this.ReceivingBankSWIFTCode_HasError == true)
                    {
                        this.ReceivingBankSWIFTCode_ErrorText = this._propErrors[nameof(ReceivingBankSWIFTCode)].First();
                    }
                }                
            }
            catch (Exception)
            {
            }

            // Validating the result for the given property name is in the error list or not.
            // If have results, method will return the results. Otherwise it will return null.
            if (this._propErrors.TryGetValue(propertyName, out results!))
            {
                // The list returned is the one stored in _propErrors, the same messages ErrorText
                // was taken from.
                return results;
            }

            return null;
        }

        /// <summary>
        /// This method is used to validate a Property, using the DataAnnotations.
        /// </summary>
        /// <param name="value">This is the value for Property.</param>
        /// <param name="propertyName">This is the name of Property.</param>
        /// <returns></returns>
        private bool ValidateByPropertyDataAnnotation(object value, string propertyName)
        {
            // Validating the existing results for the given property name.
            // Removes all the results for the given property name.
            this._propErrors.Remove(propertyName);

            // Initialize a new list.
            List<string> results = new List<string>();

            // Setup the context to use inside the Validator.
            ValidationContext context = new ValidationContext(this, null, null)
            {
                MemberName = propertyName
            };

            // Checking the value for string type, is have any empty-space in the first or last.
            if (value != null && value.GetType() == typeof(string))
            {
                // Trimming applies only to the value being validated. The property keeps the
                // untrimmed text, so a value can pass here and still be sent with its surrounding
                // spaces.
                value = ((string)value).Trim();
            }

            // Using the Validator to validate the Property.
            List<ValidationResult> validationRes = new List<ValidationResult>();
            // TryValidateProperty finds the annotations through the context's object and
            // MemberName, so the name has to match a property of this class. A Required failure is
            // reported without the length check.
            Validator.TryValidateProperty(value, context, validationRes);
            if (validationRes.Count > 0)
            {
                // If validation fails, add the error messages to result list.
                foreach (var res in validationRes)
                {
                    results.Add(res.ErrorMessage);
                }

                // Finally add the Property name (as Key) and the result list (as Value) to the error list.
                // By this the HasErrors property will return "true".
                this._propErrors.Add(propertyName, results);

                // ValidateProperty relies on a true result meaning an entry exists in _propErrors
                // for this name.
                return true;
            }

            // A passing value leaves no key behind, because the entry was removed at the start.
            return false;
        }
        #endregion
        #endregion
    }
}
