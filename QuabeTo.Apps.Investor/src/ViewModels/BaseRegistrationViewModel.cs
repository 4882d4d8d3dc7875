/*
 * Holds the form state for investor sign-up and profile editing, checks fields as they change, and
 * sends the collected data to the REST service. Most field setters store the new value, raise
 * PropertyChanged and then call ValidateProperty. ValidateProperty fills the shared _propErrors
 * dictionary and the matching HasError and ErrorText properties. Reference data has to be loaded
 * first: LoadRESTDataAsync fills Countries, ActiveLanguages and the list of countries that need an
 * address, and LoadStatesForCountryAsync fills States for the selected Country.
 * SendVerificationCodeAsync stores the server's code, which VerifyCode later compares with the
 * user's input. The register, load-profile, update-profile and change-password methods map the
 * fields onto request models.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using QuabeTo.Apps.Investor.Services;
using QuabeTo.Common.Entities.Models;
using QuabeTo.Common.Utils;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.Views;
using static QuabeTo.Common.Utils.Enums;
using Microsoft.Extensions.DependencyInjection;

namespace QuabeTo.Apps.Investor.ViewModels
{
    /// <summary>
    /// All form values, flags and error messages live on one instance, so loading, editing and
    /// submitting must use the same object. Nothing is reset between calls except by ClearUserData.
    /// </summary>
    public class BaseRegistrationViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Cached service instance; null means the next read of DataStore resolves it again.
        /// </summary>
        private RestAPIService _dataStore;

        public RestAPIService DataStore
        {
            get
            {
                // The service is resolved lazily. The first read after constructing with a null
                // store, or after DataStore was set to null, fetches the global instance and keeps
                // it for later reads.
                if (_dataStore != null)
                    return _dataStore;
                _dataStore = DependencyService.Get<RestAPIService>(DependencyFetchTarget.GlobalInstance);
                return _dataStore;
            }
            set
            {
                _dataStore = value;
            }
        }
        /// <summary>
        /// Re-entrancy flag for LoadStatesForCountryAsync; it raises no change event.
        /// GetUserRegistrationDataAsync also sets it briefly so that state loading is held off
        /// while Country is assigned.
        /// </summary>
        public bool IsLoadingStates { get; set; }

        /// <summary>
        /// Starts as an empty collection so it reads as non-null before LoadRESTDataAsync runs.
        /// Loading replaces the whole collection, and SetProperty announces the new instance.
        /// </summary>
        private ObservableCollection<CountryModel> _countries = new ObservableCollection<CountryModel>();
        public ObservableCollection<CountryModel> Countries
        {
            get => _countries;
            set => SetProperty(ref _countries, value);
        }

        ObservableCollection<StateModel> _states = new ObservableCollection<StateModel>();

        public ObservableCollection<StateModel> States
        {
            get => _states;
            set
            {
                // SetProperty already raises "States" when the instance changes, so the explicit
                // call below raises it a second time. When the same instance is assigned, only the
                // explicit event is raised.
                SetProperty(ref _states, value);
                this.OnPropertyChanged("States");
            }
        }
        /// <summary>
        /// Backing field for CountryHasStates. Because it is public, writing it directly skips the
        /// change events.
        /// </summary>
        public bool _isCountryHasStates;

        public bool CountryHasStates
        {
            get => _isCountryHasStates;
            set
            {
                // The outer check skips equal values. Inside it, SetProperty raises
                // "CountryHasStates" and the explicit call raises it again, so listeners get two
                // events per real change.
                if (value != _isCountryHasStates)
                {
                    SetProperty(ref _isCountryHasStates, value);
                    this.OnPropertyChanged("CountryHasStates");
                }
            }
        }

        /// <summary>
        /// Replaced as a whole by LoadRESTDataAsync from the server's language list.
        /// </summary>
        private ObservableCollection<LanguageModel> _activeLanguages = new ObservableCollection<LanguageModel>();
        public ObservableCollection<LanguageModel> ActiveLanguages
        {
            get => _activeLanguages;
            set => SetProperty(ref _activeLanguages, value);
        }
        /// <summary>
        /// Countries whose registration needs an address; LoadRESTDataAsync replaces it.
        /// SetRegistrationAddressRequired compares only the Id of each entry.
        /// </summary>
        private List<CountryModel> _collRegistrationAddressRequiredInCountries = new List<CountryModel>();

        /// <summary>
        /// Decides whether CompleteRegistrationAsync and UpdateUserProfileAsync attach an
        /// AddressModel. In this class only SetRegistrationAddressRequired sets it.
        /// </summary>
        private bool _isRegistrationAddressRequired = false;
        public bool IsRegistrationAddressRequired
        {
            get => _isRegistrationAddressRequired;
            set
            {
                if (value != _isRegistrationAddressRequired)
                {
                    _isRegistrationAddressRequired = value;
                    this.OnPropertyChanged("IsRegistrationAddressRequired");
                }
            }
        }

        #region Custom react to value change properties

        /// <summary>
        /// The null! initializers only make the compiler accept these non-nullable fields. They
        /// still read as null until assigned.
        /// </summary>
        string _langCode = null!;

        private string _phoneNumber = null!;

        public string AreaCode
        {
            get => _areaCode;
            set
            {
                // The setter rebuilds FullPhoneNumber so it follows the area code. For example,
                // AreaCode "+1" with PhoneNumber "5550100" gives "+1 5550100". A null PhoneNumber
                // leaves a trailing space, as in "+1 ".
                if (value != this.AreaCode)
                {
                    _areaCode = value;
                    this.FullPhoneNumber = _areaCode + " " + this.PhoneNumber;
                    // PhoneNumberLabel is raised here because its getter reads FullPhoneNumber.
                    // NotifyPropertyChanged then raises "AreaCode" again and validates that name,
                    // which has no branch in ValidateProperty.
                    OnPropertyChanged("AreaCode");
                    OnPropertyChanged("PhoneNumberLabel");
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Only the AreaCode and PhoneNumber setters in this class write it. Each change also
        /// raises PhoneNumberLabel, which mirrors this value.
        /// </summary>
        public string FullPhoneNumber
        {
            get => _fullPhoneNumber;
            set
            {
                if (value != _fullPhoneNumber)
                {
                    _fullPhoneNumber = value;
                    OnPropertyChanged("FullPhoneNumber");
                    OnPropertyChanged("PhoneNumberLabel");
                    NotifyPropertyChanged();
                }
            }

        }

        private string _areaCode;
        private string _fullPhoneNumber;

        private CountryModel _country = null!;

        /// <summary>
        /// Filled by GetUserRegistrationDataAsync. Validation of "NameInitials" matches no rule, so
        /// setting it only raises events.
        /// </summary>
        public string NameInitials
        {
            get => _initials;
            set
            {
                if (value != NameInitials)
                {
                    _initials = value;
                    this.OnPropertyChanged("NameInitials");
                    NotifyPropertyChanged();
                }
            }
        }
        private string _initials;

        public string FullName
        {
            get => _fullName;
            set
            {
                if (value != FullName)
                {
                    _fullName = value;
                    this.OnPropertyChanged("FullName");
                    NotifyPropertyChanged();
                }
            }
        }
        private string _fullName;
        /// <summary>
        /// Required is declared for annotation validation, but ValidateProperty has no LangCode
        /// branch. Setting the value therefore raises events without creating an error entry.
        /// </summary>
        [Display(Order = 0, ShortName = "RegisterPagesPropertyLabels_00500", Prompt = "RegisterPagesPropertyLabels_00501", ResourceType = typeof(Investor.Resources.Localization.AppResources)), DataType(DataType.Text), Required(AllowEmptyStrings = false, ErrorMessageResourceType = typeof(Investor.Resources.Localization.AppResources), ErrorMessageResourceName = "RegisterPagesPropertyLabels_00501")]
        public string LangCode
        {
            get => _langCode;
            set
            {
                if (value != LangCode)
                {
                    _langCode = value;
                    OnPropertyChanged("LangCode");
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Annotation rules: required, and 5 to 25 characters after
        /// ValidateByPropertyDataAnnotation trims the value and removes underscores. Setting it
        /// also rebuilds FullPhoneNumber from the stored area code.
        /// </summary>
        [Display(Order = 0, ShortName = "RegisterPagesPropertyLabels_00502", Prompt = "RegisterPagesPropertyLabels_00503", ResourceType = typeof(Investor.Resources.Localization.AppResources)), DataType(DataType.Text), Required(AllowEmptyStrings = false, ErrorMessageResourceType = typeof(Investor.Resources.Localization.AppResources), ErrorMessageResourceName = "RegisterPagesPropertyLabels_00504"), StringLength(25, MinimumLength = 5, ErrorMessageResourceType = typeof(Investor.Resources.Localization.AppResources), ErrorMessageResourceName = "RegisterPagesPropertyLabels_00505")]
        public string PhoneNumber
        {
            get => _phoneNumber;
            set
            {
                if (value != PhoneNumber)
                {
                    _phoneNumber = value;
                    // Reads _areaCode directly. FullPhoneNumber's own setter then raises
                    // FullPhoneNumber and PhoneNumberLabel.
                    FullPhoneNumber = _areaCode + " " + _phoneNumber;
                    OnPropertyChanged("PhoneNumber");
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Required is declared, but the Country branch of ValidateProperty only tests for null and
        /// does not run these annotations.
        /// </summary>
        [Display(Order = 0, ShortName = "RegisterPagesPropertyLabels_00506", Prompt = "RegisterPagesPropertyLabels_00507", ResourceType = typeof(Investor.Resources.Localization.AppResources)), DataType(DataType.Custom), Required(AllowEmptyStrings = false, ErrorMessageResourceType = typeof(Investor.Resources.Localization.AppResources), ErrorMessageResourceName = "RegisterPagesPropertyLabels_00508")]
        public CountryModel Country
        {
            get => _country;
            set
            {
                if (value != _country)
                {
                    _country = value;
                    // A new country replaces the area code with "+" followed by the model's
                    // AreaCode, so 44 becomes "+44". A null country gives an empty string. Either
                    // way the AreaCode setter rebuilds FullPhoneNumber.
                    this.AreaCode = _country != null ? "+" + _country.AreaCode : "";

                    // AreaCode's own setter has already raised its name if it changed, and it is
                    // raised again here. CountryName has no setter, so it depends on this event to
                    // refresh.
                    OnPropertyChanged("Country");
                    OnPropertyChanged("AreaCode");
                    OnPropertyChanged("CountryName");
                    // Raises "Country" once more and runs the null check that sets CountryHasError
                    // and CountryErrorText.
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Returns an empty string when no country is selected. It reads Name at call time, so a
        /// later in-place rename shows only after a CountryName event.
        /// </summary>
        public string CountryName
        {
            get
            {
                if (this.Country != null)
                    return _country.Name;
                return "";
            }
        }

        private StateModel _state;
        /// <summary>
        /// Validating "State" only clears StateHasError; nothing in this class marks State as an
        /// error.
        /// </summary>
        public StateModel State
        {
            get => _state;
            set
            {
                if (value != _state)
                {
                    _state = value;
                    OnPropertyChanged("State");
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Required, and exactly 4 characters after trimming. Both rules use the same resource name
        /// for their message.
        /// </summary>
        [Display(Order = 0, ShortName = "RegisterPagesSelectPINPage_01304", Prompt = "RegisterPagesSelectPINPage_01305", ResourceType = typeof(Investor.Resources.Localization.AppResources)), DataType(DataType.Text), Required(AllowEmptyStrings = false, ErrorMessageResourceType = typeof(Investor.Resources.Localization.AppResources), ErrorMessageResourceName = "RegisterPagesSelectPINPage_01306"), StringLength(4, MinimumLength = 4, ErrorMessageResourceType = typeof(Investor.Resources.Localization.AppResources), ErrorMessageResourceName = "RegisterPagesSelectPINPage_01306")]
        public string PINCode
        {
            get => _PINCode;
            set
            {
                if (value != _PINCode)
                {
                    _PINCode = value;
                    OnPropertyChanged("PINCode");
                    NotifyPropertyChanged();
                }
            }
        }
        private string _PINCode;

        /// <summary>
        /// The annotations ask for exactly 5 characters, but ValidateProperty checks this property
        /// only through VerifyCode, so these attributes are not consulted there.
        /// </summary>
        [Display(Order = 0, ShortName = "RegisterPagesPropertyLabels_00517", Prompt = "RegisterPagesPropertyLabels_00518", ResourceType = typeof(Investor.Resources.Localization.AppResources)), DataType(DataType.Text), Required(AllowEmptyStrings = false, ErrorMessageResourceType = typeof(Investor.Resources.Localization.AppResources), ErrorMessageResourceName = "RegisterPagesPropertyLabels_00518"), StringLength(5, MinimumLength = 5, ErrorMessageResourceType = typeof(Investor.Resources.Localization.AppResources), ErrorMessageResourceName = "RegisterPagesPropertyLabels_00520")]
        public string VerificationCode
        {
            get => _verificationCode;
            set
            {
                if (value != _verificationCode)
                {
                    _verificationCode = value;
                    OnPropertyChanged("VerificationCode");
                    NotifyPropertyChanged();
                }
            }
        }
        private string _verificationCode;

        /// <summary>
        /// Required, and 1 to 30 characters once trimmed. CompleteRegistrationAsync also
        /// capitalizes it.
        /// </summary>
        [Display(Order = 0, ShortName = "RegisterPagesPropertyLabels_00521", Prompt = "RegisterPagesPropertyLabels_00522", ResourceType = typeof(Investor.Resources.Localization.AppResources)), DataType(DataType.Text), Required(AllowEmptyStrings = false, ErrorMessageResourceType = typeof(Investor.Resources.Localization.AppResources), ErrorMessageResourceName = "RegisterPagesPropertyLabels_00523"), StringLength(30, MinimumLength = 1, ErrorMessageResourceType = typeof(Investor.Resources.Localization.AppResources), ErrorMessageResourceName = "RegisterPagesPropertyLabels_00524")]
        public string FirstName
        {
            get => _firstName;
            set
            {
                if (value != _firstName)
                {
                    _firstName = value;
                    OnPropertyChanged("FirstName");
                    NotifyPropertyChanged();
                }
            }
        }
        private string _firstName;

        /// <summary>
        /// Same rules as FirstName: required, 1 to 30 characters after trimming.
        /// </summary>
        [Display(Order = 0, ShortName = "RegisterPagesPropertyLabels_00525", Prompt = "RegisterPagesPropertyLabels_00526", ResourceType = typeof(Investor.Resources.Localization.AppResources)), DataType(DataType.Text), Required(AllowEmptyStrings = false, ErrorMessageResourceType = typeof(Investor.Resources.Localization.AppResources), ErrorMessageResourceName = "RegisterPagesPropertyLabels_00527"), StringLength(30, MinimumLength = 1, ErrorMessageResourceType = typeof(Investor.Resources.Localization.AppResources), ErrorMessageResourceName = "RegisterPagesPropertyLabels_00528")]
        public string LastName
        {
            get => _lastName;
            set
            {
                if (value != _lastName)
                {
                    _lastName = value;
                    OnPropertyChanged("LastName");
                    NotifyPropertyChanged();
                }
            }
        }
        private string _lastName;

        /// <summary>
        /// Required, and 2 to 50 characters after trimming. It is checked only when the field is
        /// set, whether or not an address is required.
        /// </summary>
        [Display(Order = 0, ShortName = "RegisterPagesPropertyLabels_00529", Prompt = "RegisterPagesPropertyLabels_00530", ResourceType = typeof(Investor.Resources.Localization.AppResources)), DataType(DataType.Text), Required(AllowEmptyStrings = false, ErrorMessageResourceType = typeof(Investor.Resources.Localization.AppResources), ErrorMessageResourceName = "RegisterPagesPropertyLabels_00530"), StringLength(50, MinimumLength = 2, ErrorMessageResourceType = typeof(Investor.Resources.Localization.AppResources), ErrorMessageResourceName = "RegisterPagesPropertyLabels_00532")]
        public string City
        {
            get => _city;
            set
            {
                if (value != _city)
                {
                    _city = value;
                    OnPropertyChanged("City");
                    NotifyPropertyChanged();
                }
            }
        }
        private string _city;

        /// <summary>
        /// Required, and 3 to 80 characters after trimming.
        /// </summary>
        [Display(Order = 0, ShortName = "RegisterPagesPropertyLabels_00533", Prompt = "RegisterPagesPropertyLabels_00534", ResourceType = typeof(Investor.Resources.Localization.AppResources)), DataType(DataType.Text), Required(AllowEmptyStrings = false, ErrorMessageResourceType = typeof(Investor.Resources.Localization.AppResources), ErrorMessageResourceName = "RegisterPagesPropertyLabels_00534"), StringLength(80, MinimumLength = 3, ErrorMessageResourceType = typeof(Investor.Resources.Localization.AppResources), ErrorMessageResourceName = "RegisterPagesPropertyLabels_00536")]
        public string StreetAddress
        {
            get => _streetAddress;
            set
            {
                if (value != _streetAddress)
                {
                    _streetAddress = value;
                    OnPropertyChanged("StreetAddress");
                    NotifyPropertyChanged();
                }
            }
        }
        private string _streetAddress;

        /// <summary>
        /// Has no Required or StringLength attribute, so annotation validation has nothing to fail
        /// and UnitNumberHasError stays false. Submission accepts null through ?.Trim().
        /// </summary>
        [Display(Order = 0, ShortName = "RegisterPagesPropertyLabels_00537", Prompt = "RegisterPagesPropertyLabels_00538", ResourceType = typeof(Investor.Resources.Localization.AppResources)), DataType(DataType.Text)]
        public string UnitNumber
        {
            get => _unitNumber;
            set
            {
                if (value != _unitNumber)
                {
                    _unitNumber = value;
                    OnPropertyChanged("UnitNumber");
                    NotifyPropertyChanged();
                }
            }
        }
        private string _unitNumber;

        /// <summary>
        /// Required, and 2 to 50 characters after trimming. It is upper-cased when placed into an
        /// AddressModel.
        /// </summary>
        [Display(Order = 0, ShortName = "RegisterPagesPropertyLabels_00539", Prompt = "RegisterPagesPropertyLabels_00540", ResourceType = typeof(Investor.Resources.Localization.AppResources)), DataType(DataType.Text), Required(AllowEmptyStrings = false, ErrorMessageResourceType = typeof(Investor.Resources.Localization.AppResources), ErrorMessageResourceName = "RegisterPagesPropertyLabels_00540"), StringLength(50, MinimumLength = 2, ErrorMessageResourceType = typeof(Investor.Resources.Localization.AppResources), ErrorMessageResourceName = "RegisterPagesPropertyLabels_00541")]
        public string ZipCode
        {
            get => _zipCode;
            set
            {
                if (value != _zipCode)
                {
                    _zipCode = value;
                    OnPropertyChanged("ZipCode");
                    NotifyPropertyChanged();
                }
            }
        }
        private string _zipCode;


        /// <summary>
        /// DataType(EmailAddress) performs no format check. The format test is the hand-written one
        /// in ValidateProperty, which runs after the required and 6-to-40-character rules pass.
        /// </summary>
        [Display(Order = 0, ShortName = "RegisterPagesPropertyLabels_00542", Prompt = "RegisterPagesPropertyLabels_00543", ResourceType = typeof(Investor.Resources.Localization.AppResources)), DataType(DataType.EmailAddress), Required(AllowEmptyStrings = false, ErrorMessageResourceType = typeof(Investor.Resources.Localization.AppResources), ErrorMessageResourceName = "RegisterPagesPropertyLabels_00543"), StringLength(40, MinimumLength = 6, ErrorMessageResourceType = typeof(Investor.Resources.Localization.AppResources), ErrorMessageResourceName = "RegisterPagesPropertyLabels_00544")]
        public string Email
        {
            get => _email;
            set
            {
                if (value != _email)
                {
                    _email = value;
                    OnPropertyChanged("Email");
                    NotifyPropertyChanged();
                }
            }
        }
        private string _email;

        /// <summary>
        /// Required, and 8 to 15 characters. Only UpdateUserPasswordAsync sends it.
        /// </summary>
        [Display(Order = 0, ShortName = "RegisterPagesPropertyLabels_00545", Prompt = "RegisterPagesPropertyLabels_00546", ResourceType = typeof(Investor.Resources.Localization.AppResources)), DataType(DataType.Text), Required(AllowEmptyStrings = false, ErrorMessageResourceType = typeof(Investor.Resources.Localization.AppResources), ErrorMessageResourceName = "RegisterPagesPropertyLabels_00546"), StringLength(15, MinimumLength = 8, ErrorMessageResourceType = typeof(Investor.Resources.Localization.AppResources), ErrorMessageResourceName = "RegisterPagesPropertyLabels_00547")]
        public string CurrentPassword
        {
            get => _currentPassword;
            set
            {
                if (value != _currentPassword)
                {
                    _currentPassword = value;
                    OnPropertyChanged("CurrentPassword");
                    NotifyPropertyChanged();
                }
            }
        }
        private string _currentPassword;

        /// <summary>
        /// Required and 8 to 15 characters here. ValidateProperty adds character-class rules on top
        /// of these.
        /// </summary>
        [Display(Order = 0, ShortName = "RegisterPagesPropertyLabels_00548", Prompt = "RegisterPagesPropertyLabels_00549", ResourceType = typeof(Investor.Resources.Localization.AppResources)), DataType(DataType.Text), Required(AllowEmptyStrings = false, ErrorMessageResourceType = typeof(Investor.Resources.Localization.AppResources), ErrorMessageResourceName = "RegisterPagesPropertyLabels_00549"), StringLength(15, MinimumLength = 8, ErrorMessageResourceType = typeof(Investor.Resources.Localization.AppResources), ErrorMessageResourceName = "RegisterPagesPropertyLabels_00550")]
        public string Password
        {
            get => _password;
            set
            {
                if (value != _password)
                {
                    _password = value;
                    OnPropertyChanged("Password");
                    NotifyPropertyChanged();
                }
            }
        }
        private string _password;

        /// <summary>
        /// Has no annotations. It is checked by direct comparison with Password in
        /// ValidateProperty.
        /// </summary>
        public string ConfirmPassword
        {
            get => _confirmPassword;
            set
            {
                if (value != _confirmPassword)
                {
                    _confirmPassword = value;
                    OnPropertyChanged("ConfirmPassword");
                    NotifyPropertyChanged();
                }
            }
        }
        private string _confirmPassword;

        /// <summary>
        /// Its validation name matches no rule, so the setter only raises events.
        /// </summary>
        public bool AcceptedTerms
        {
            get => _acceptedTerms;
            set
            {
                if (value != _acceptedTerms)
                {
                    _acceptedTerms = value;
                    OnPropertyChanged("AcceptedTerms");
                    NotifyPropertyChanged();
                }
            }
        }
        private bool _acceptedTerms;

        /// <summary>
        /// Code returned by SendVerificationCodeAsync, which VerifyCode compares user input
        /// against. A plain property that raises no change event and runs no validation.
        /// </summary>
        private string? _VerificationCodeGenerated;
        public string? VerificationCodeGenerated { get => _VerificationCodeGenerated; set => _VerificationCodeGenerated = value; }

        /// <summary>
        /// Every HasError property raises its name twice and then validates that name. The name
        /// matches no branch in ValidateProperty, so setting a flag never triggers field
        /// validation.
        /// </summary>
        public bool CountryHasError
        {
            get { return _countryHasError; }
            set
            {
                if (value != _countryHasError)
                {
                    this._countryHasError = value;
                    this.OnPropertyChanged("CountryHasError");
                    this.NotifyPropertyChanged();
                }
            }
        }
        private bool _countryHasError;

        public bool StateHasError
        {
            get { return _stateHasError; }
            set
            {
                if (value != _stateHasError)
                {
                    this._stateHasError = value;
                    this.OnPropertyChanged("StateHasError");
                    this.NotifyPropertyChanged();
                }
            }
        }
        private bool _stateHasError;

        public bool PhoneNumberHasError
        {
            get { return _phoneNumberHasError; }
            set
            {
                if (value != _phoneNumberHasError)
                {
                    _phoneNumberHasError = value;
                    OnPropertyChanged("PhoneNumberHasError");
                    NotifyPropertyChanged();
                }
            }
        }
        private bool _phoneNumberHasError;

        /// <summary>
        /// These two flags start true, so the PIN and the verification code count as invalid until
        /// validated; every other HasError flag starts false. ClearUserData sets both to false.
        /// </summary>
        private bool _PINCodeHasError = true;
        public bool PINCodeHasError
        {
            get { return _PINCodeHasError; }
            set
            {
                if (value != _PINCodeHasError)
                {
                    _PINCodeHasError = value;
                    OnPropertyChanged("PINCodeHasError");
                    NotifyPropertyChanged();
                }
            }
        }

        private bool _verificationCodeHasError = true;
        public bool VerificationCodeHasError
        {
            get { return _verificationCodeHasError; }
            set
            {
                if (value != _verificationCodeHasError)
                {
                    _verificationCodeHasError = value;
                    OnPropertyChanged("VerificationCodeHasError");
                    NotifyPropertyChanged();
                }
            }
        }

        public bool FirstNameHasError
        {
            get { return _firstNameHasError; }
            set
            {
                if (value != _firstNameHasError)
                {
                    _firstNameHasError = value;
                    OnPropertyChanged("FirstNameHasError");
                    NotifyPropertyChanged();
                }
            }
        }
        private bool _firstNameHasError;


        public bool LastNameHasError
        {
            get { return _lastNameHasError; }
            set
            {
                if (value != _lastNameHasError)
                {
                    _lastNameHasError = value;
                    OnPropertyChanged("LastNameHasError");
                    NotifyPropertyChanged();
                }
            }
        }
        private bool _lastNameHasError;

        public bool CityHasError
        {
            get { return _cityHasError; }
            set
            {
                if (value != _cityHasError)
                {
                    _cityHasError = value;
                    OnPropertyChanged("CityHasError");
                    NotifyPropertyChanged();
                }
            }
        }
        private bool _cityHasError;

        public bool StreetAddressHasError
        {
            get { return _streetAddressHasError; }
            set
            {
                if (value != _streetAddressHasError)
                {
                    _streetAddressHasError = value;
                    OnPropertyChanged("StreetAddressHasError");
                    NotifyPropertyChanged();
                }
            }
        }
        private bool _streetAddressHasError;

        public bool UnitNumberHasError
        {
            get { return _unitNumberHasError; }
            set
            {
                if (value != _unitNumberHasError)
                {
                    _unitNumberHasError = value;
                    OnPropertyChanged("UnitNumberHasError");
                    NotifyPropertyChanged();
                }
            }
        }
        private bool _unitNumberHasError;

        public bool ZipCodeHasError
        {
            get { return _zipCodeHasError; }
            set
            {
                if (value != _zipCodeHasError)
                {
                    _zipCodeHasError = value;
                    OnPropertyChanged("ZipCodeHasError");
                    NotifyPropertyChanged();
                }
            }
        }
        private bool _zipCodeHasError;

        public bool EmailHasError
        {
            get { return _emailHasError; }
            set
            {
                if (value != _emailHasError)
                {
                    _emailHasError = value;
                    OnPropertyChanged("EmailHasError");
                    NotifyPropertyChanged();
                }
            }
        }
        private bool _emailHasError;

        public bool CurrentPasswordHasError
        {
            get { return _currentPasswordHasError; }
            set
            {
                if (value != _currentPasswordHasError)
                {
                    _currentPasswordHasError = value;
                    OnPropertyChanged("CurrentPasswordHasError");
                    NotifyPropertyChanged();
                }
            }
        }
        private bool _currentPasswordHasError;

        public bool PasswordHasError
        {
            get { return _passwordHasError; }
            set
            {
                if (value != _passwordHasError)
                {
                    _passwordHasError = value;
                    OnPropertyChanged("PasswordHasError");
                    NotifyPropertyChanged();
                }
            }
        }
        private bool _passwordHasError;

        public bool ConfirmPasswordHasError
        {
            get { return _confirmPasswordHasError; }
            set
            {
                if (value != _confirmPasswordHasError)
                {
                    _confirmPasswordHasError = value;
                    OnPropertyChanged("ConfirmPasswordHasError");
                    NotifyPropertyChanged();
                }
            }
        }
        private bool _confirmPasswordHasError;

        /// <summary>
        /// Set only in the ConfirmPassword branch of ValidateProperty, always to the opposite of
        /// ConfirmPasswordHasError.
        /// </summary>
        private bool _confirmPasswordMatches;
        public bool ConfirmPasswordMatches
        {
            get { return _confirmPasswordMatches; }
            set
            {
                if (value != _confirmPasswordMatches)
                {
                    _confirmPasswordMatches = value;
                    OnPropertyChanged("ConfirmPasswordMatches");
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Error texts are written only when a check fails. When the value later becomes valid, the
        /// old text stays and only the HasError flag turns false.
        /// </summary>
        public string PhoneNumberErrorText
        {
            get { return _phoneNumberErrorText; }
            set
            {
                if (value != _phoneNumberErrorText)
                {
                    _phoneNumberErrorText = value;
                    OnPropertyChanged("PhoneNumberErrorText");
                    NotifyPropertyChanged();
                }
            }
        }
        private string _phoneNumberErrorText;

        public string CountryErrorText
        {
            get { return _countryErrorText; }
            set
            {
                if (value != _countryErrorText)
                {
                    _countryErrorText = value;
                    OnPropertyChanged("CountryErrorText");
                    NotifyPropertyChanged();
                }
            }
        }
        private string _countryErrorText;

        public string PINCodeErrorText
        {
            get { return _PINCodeErrorText; }
            set
            {
                if (value != _PINCodeErrorText)
                {
                    _PINCodeErrorText = value;
                    OnPropertyChanged("PINCodeErrorText");
                    NotifyPropertyChanged();
                }

            }

        }
        private string _PINCodeErrorText;

        public string VerificationCodeErrorText
        {
            get { return _verificationCodeErrorText; }
            set
            {
                if (value != _verificationCodeErrorText)
                {
                    _verificationCodeErrorText = value;
                    OnPropertyChanged("VerificationCodeErrorText");
                    NotifyPropertyChanged();
                }

            }

        }
        private string _verificationCodeErrorText;

        public string FirstNameErrorText
        {
            get { return _firstNameErrorText; }
            set
            {
                if (value != _firstNameErrorText)
                {
                    _firstNameErrorText = value;
                    OnPropertyChanged("FirstNameErrorText");
                    NotifyPropertyChanged();
                }

            }

        }
        private string _firstNameErrorText;

        public string LastNameErrorText
        {
            get { return _lastNameErrorText; }
            set
            {
                if (value != _lastNameErrorText)
                {
                    _lastNameErrorText = value;
                    OnPropertyChanged("LastNameErrorText");
                    NotifyPropertyChanged();
                }

            }

        }
        private string _lastNameErrorText;

        public string CityErrorText
        {
            get { return _cityErrorText; }
            set
            {
                if (value != _cityErrorText)
                {
                    _cityErrorText = value;
                    OnPropertyChanged("CityErrorText");
                    NotifyPropertyChanged();
                }

            }

        }
        private string _cityErrorText;

        public string StreetAddressErrorText
        {
            get { return _streetAddressErrorText; }
            set
            {
                if (value != _streetAddressErrorText)
                {
                    _streetAddressErrorText = value;
                    OnPropertyChanged("StreetAddressErrorText");
                    NotifyPropertyChanged();
                }

            }

        }
        private string _streetAddressErrorText;

        public string UnitNumberErrorText
        {
            get { return _unitNumberErrorText; }
            set
            {
                if (value != _unitNumberErrorText)
                {
                    _unitNumberErrorText = value;
                    OnPropertyChanged("UnitNumberErrorText");
                    NotifyPropertyChanged();
                }

            }

        }
        private string _unitNumberErrorText;

        public string StateErrorText
        {
            get { return _stateErrorText; }
            set
            {
                if (value != _stateErrorText)
                {
                    _stateErrorText = value;
                    OnPropertyChanged("StateErrorText");
                    NotifyPropertyChanged();
                }

            }

        }
        private string _stateErrorText;

        public string ZipCodeErrorText
        {
            get { return _zipCodeErrorText; }
            set
            {
                if (value != _zipCodeErrorText)
                {
                    _zipCodeErrorText = value;
                    OnPropertyChanged("ZipCodeErrorText");
                    NotifyPropertyChanged();
                }

            }

        }
        private string _zipCodeErrorText;

        public string EmailErrorText
        {
            get { return _emailErrorText; }
            set
            {
                if (value != _emailErrorText)
                {
                    _emailErrorText = value;
                    OnPropertyChanged("EmailErrorText");
                    NotifyPropertyChanged();
                }
            }
        }
        private string _emailErrorText;


        public string CurrentPasswordErrorText
        {
            get { return _currentPasswordErrorText; }
            set
            {
                if (value != _currentPasswordErrorText)
                {
                    _currentPasswordErrorText = value;
                    OnPropertyChanged("CurrentPasswordErrorText");
                    NotifyPropertyChanged();
                }
            }
        }
        private string _currentPasswordErrorText;

        public string PasswordErrorText
        {
            get { return _passwordErrorText; }
            set
            {
                if (value != _passwordErrorText)
                {
                    _passwordErrorText = value;
                    OnPropertyChanged("PasswordErrorText");
                    NotifyPropertyChanged();
                }
            }
        }
        private string _passwordErrorText;

        public string ConfirmPasswordErrorText
        {
            get { return _confirmPasswordErrorText; }
            set
            {
                if (value != _confirmPasswordErrorText)
                {
                    _confirmPasswordErrorText = value;

                    OnPropertyChanged("ConfirmPasswordErrorText");
                    NotifyPropertyChanged();
                }
            }
        }
        private string _confirmPasswordErrorText;

        /// <summary>
        /// Defaults to Email. It chooses the user name in CompleteRegistrationAsync, the value
        /// NotificationMethodValue returns, and which already-exists alert is shown.
        /// </summary>
        private NotificationPreferenceType _preferedSignUpMethod = NotificationPreferenceType.Email;

        public NotificationPreferenceType PreferedSignUpMethod
        {
            get => _preferedSignUpMethod;
            set
            {
                if (value != _preferedSignUpMethod)
                {
                    _preferedSignUpMethod = value;
                    OnPropertyChanged("PreferedSignUpMethod");
                    NotifyPropertyChanged();
                }
            }
        }

        #endregion

        /// <summary>
        /// Mirrors FullPhoneNumber, for example "+1 5550100". Its change events come from the
        /// AreaCode and FullPhoneNumber setters.
        /// </summary>
        public string PhoneNumberLabel
        {
            get { return this.FullPhoneNumber; }
        }

        /// <summary>
        /// Returns the phone label only for SMS. Email and any other enum value return Email.
        /// </summary>
        public string NotificationMethodValue
        {
            get { return _preferedSignUpMethod == NotificationPreferenceType.SMS ? this.PhoneNumberLabel : this.Email; }
        }

        /// <summary>
        /// The default null leaves _dataStore empty, so the first DataStore read resolves the
        /// service through DependencyService.
        /// </summary>
        public BaseRegistrationViewModel(RestAPIService? store = null)
        {
            this.DataStore = store;
        }


        /// <summary>
        /// Loads the reference data that the other methods depend on: countries, languages and the
        /// address-required list. Returns true only when the response check passes and data came
        /// back.
        /// </summary>
        public async Task<bool> LoadRESTDataAsync()
        {
            bool bRes = false;
            try
            {
                APIResult<RegistrationProcessDataModel> operationResult = await DataStore.GetRegistrationProcessDataAsync();
                // CheckWebAPIResponse judges the raw response. A failed check or null data leaves
                // every collection unchanged and returns false without an exception.
                if ((await BaseViewModel.CheckWebAPIResponse(operationResult.Response)))
                {
                    if (operationResult.ReturnedData != null)
                    {
                        var data = operationResult.ReturnedData;
                        // Each country's Name is replaced with localized text keyed by its Code
                        // before the list is wrapped, so the new collection holds translated
                        // names.
                        data.Countries.ForEach(c => { c.Name = LocalizationResourceManager.Instance[c.Code].ToString(); });
                        this.Countries = new ObservableCollection<CountryModel>(data.Countries);
                        // Country itself is not reassigned here. This event lets listeners re-read
                        // it against the new Countries list.
                        OnPropertyChanged("Country");
                        // The selected Country may be an object outside the new list, so its name
                        // is localized separately. Assigning back the same instance normally makes
                        // the setter see no change, so the in-place Name update is what takes
                        // effect.
                        if (this.Country != null)
                        {
                            var c = this.Country;
                            c.Name = LocalizationResourceManager.Instance[c.Code].ToString();
                            this.Country = c;
                        }
                        this.ActiveLanguages = new ObservableCollection<LanguageModel>(data.Languages);
                        // Keeps the list reference from the response.
                        // SetRegistrationAddressRequired then applies it to the current Country
                        // and leaves the flag unchanged when no country is selected.
                        _collRegistrationAddressRequiredInCountries = data.RegistrationAddressRequiredInCountries;

                        this.SetRegistrationAddressRequired();
                        bRes = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the call or the mapping is passed to Utils.HandleError and
                // reported as false.
                Utils.HandleError(ex);
                bRes = false;
            }
            return bRes;
        }

        /// <summary>
        /// Reloads States for the current Country and tries to keep the selected State. Every
        /// completed path returns true, including a skipped or failed load. An exception propagates
        /// to the caller after the finally block clears the flag.
        /// </summary>
        public async Task<bool> LoadStatesForCountryAsync()
        {
            // A call made while another load is running returns true at once without touching
            // States, so a second load does not start.
            if (IsLoadingStates)
                return true;
            IsLoadingStates = true;
            try
            {
                // CountryHasStates and States are cleared before the request. While it awaits, and
                // after any failure, the list is empty and the flag is false. The current State is
                // captured first so it can be restored afterwards.
                CountryHasStates = false;
                var currentStateSelected = this.State;
                this.States = new ObservableCollection<StateModel>();
                if (this.Country != null)
                {
                    // UseLocalizedNames is true only when App.SupportedLanguages has an entry
                    // whose Language and CountryCode both equal the saved settings. A matching
                    // language with a different country code gives false.
                    var selectStatesModel = new SelectStatesModel()
                    {
                        CountryID = this.Country.Id,
                        UseLocalizedNames = App.SupportedLanguages.Where(c => c.Language == Settings.LangCode && c.CountryCode == Settings.CountryCode).Any()
                    };

                    APIResult<List<StateModel>> operationResult = await DataStore.GetStatesForCountryAsync(selectStatesModel);
                    if ((await BaseViewModel.CheckWebAPIResponse(operationResult.Response)))
                    {
                        if (operationResult.ReturnedData != null)
                        {
                            this.States = new ObservableCollection<StateModel>(operationResult.ReturnedData);
                            // True only for a non-empty list; an empty result leaves
                            // CountryHasStates false.
                            CountryHasStates = operationResult.ReturnedData.Any() ? true : false;
                        }
                    }

                    // The previous selection is kept only if it belongs to the current country.
                    // Picking the list element with the same Id makes State the very object held
                    // in States; when none matches, the old object is kept. If the previous
                    // state's CountryId differs, State is left as it was.
                    if (currentStateSelected != null && currentStateSelected.CountryId == this.Country.Id)
                    {
                        var state = this.States.Where(c => c.Id == currentStateSelected.Id).FirstOrDefault();
                        if (state != null)
                            this.State = state;
                        else
                            this.State = currentStateSelected;
                    }
                }
            }
            finally
            {
                // Cleared in finally, so a failed request does not leave later loads blocked.
                IsLoadingStates = false;
            }
            return true;
        }

        /// <summary>
        /// Compares by Id, so the selected country does not have to be the same object as the list
        /// entry. With required Ids 3 and 7, a Country with Id 7 gives true and one with Id 5 gives
        /// false. Without a Country the flag keeps its previous value.
        /// </summary>
        public void SetRegistrationAddressRequired()
        {
            if (this.Country != null)
                this.IsRegistrationAddressRequired = _collRegistrationAddressRequiredInCountries.Where(c => c.Id == Country.Id).Any();
        }

        /// <summary>
        /// Asks the server to send a verification code and keeps the returned one. There is no
        /// try/catch, so service exceptions reach the caller. Returns true only when the response
        /// check passes and a code came back.
        /// </summary>
        public async Task<bool> SendVerificationCodeAsync()
        {
            string email = this.Email;
            string phoneNumber = this.PhoneNumber;
            string langCode = this.LangCode;
            string firstName = this.FirstName;

            // The request's FullPhoneNumber receives PhoneNumber, the number without the area
            // code. The country is sent separately as Country?.Code, which is null when no country
            // is selected.
            var verificationCodeModel = new RequestVerificationCodeModel()
            {
                Email = email,
                FullPhoneNumber = phoneNumber,
                LangCode = langCode,
                FirstName = firstName,
                DeviceInfo = App.UserDeviceInfo,
                AppVersion = Constants.AppVersion,
                IPNumber = App.IPNumber,
                NotificationPreferenceType = this.PreferedSignUpMethod,
                CountryCode = Country?.Code
            };

            APIResult<string> operationResult = await DataStore.GetVerificationCodeAsync(verificationCodeModel);
            if ((await BaseViewModel.CheckWebAPIResponse(operationResult.Response)))
            {
                if (operationResult.ReturnedData != null)
                {
                    // Storing the new code and then clearing VerificationCode makes the setter
                    // validate an empty input. That fails VerifyCode and sets
                    // VerificationCodeHasError, unless the field was already empty and the setter
                    // saw no change.
                    this.VerificationCodeGenerated = operationResult.ReturnedData;
                    this.VerificationCode = "";
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true only when the API accepts the call and reports
        /// UserRegistrationResultCode.OK. The two failure paths below show a general alert and then
        /// throw, so the catch passes them to Utils.HandleError.
        /// </summary>
        public async Task<bool> CompleteRegistrationAsync()
        {
            bool bRes = false;

            try
            {
                string sUserName = string.Empty;
                // With Email the user name is the trimmed Email. With SMS it is the cleaned
                // PhoneNumberLabel, which includes the "+" area code. Any other method leaves it
                // empty. A null Email throws here, and the catch turns that into false.
                if (_preferedSignUpMethod == NotificationPreferenceType.Email)
                    sUserName = this.Email.Trim();
                else if (_preferedSignUpMethod == NotificationPreferenceType.SMS)
                    sUserName = Common.Utils.Helpers.CleanPhoneNumber(this.PhoneNumberLabel);

                if (!string.IsNullOrEmpty(sUserName))
                {
                    // Country must be set, because Country.Id on null throws and is caught below.
                    // Names are trimmed and capitalized, and passwords and PIN are trimmed.
                    // PhoneNumber is cleaned from the local number without the area code, while
                    // the SMS user name was built from the full label.
                    ApplicationUserRegistrationModel user = new ApplicationUserRegistrationModel()
                    {
                        CountryId = this.Country.Id,
                        Country = this.Country,
                        FirstName = Common.Utils.Helpers.CapitalizeFirstLetter(this.FirstName.Trim()),
                        LastName = Common.Utils.Helpers.CapitalizeFirstLetter(this.LastName.Trim()),
                        Email = this.Email.Trim(),
                        PhoneNumber = Common.Utils.Helpers.CleanPhoneNumber(this.PhoneNumber),
                        Password = this.Password.Trim(),
                        ConfirmPassword = this.ConfirmPassword.Trim(),
                        LanguageCode = this.LangCode,
                        UserRole = Roles.EXTERNAL_INVESTOR.ToString(),
                        PIN = this.PINCode.Trim(),
                        DeviceInfo = App.UserDeviceInfo,
                        AppVersion = Constants.AppVersion,
                        IPNumber = App.IPNumber,
                        NotificationPreferenceType = this.PreferedSignUpMethod,
                        UserName = sUserName
                    };

                    // Sent only when the selected country needs an address. ZipCode is trimmed and
                    // upper-cased, so " ab1 2cd " becomes "AB1 2CD". A missing State sends a null
                    // StateId, and a null UnitNumber stays null.
                    if (this.IsRegistrationAddressRequired)
                    {
                        user.Address = new AddressModel()
                        {
                            CountryId = this.Country.Id,
                            City = this.City.Trim(),
                            State = this.State,
                            StateId = this.State?.Id,
                            StreetAddress = this.StreetAddress.Trim(),
                            ZipCode = this.ZipCode.Trim().ToUpper(),
                            UnitNumber = this.UnitNumber?.Trim()
                        };
                    }

                    APIResult<RegistrationResultModel> operationResult = await DataStore.RegisterUserAsync(user);
                    // Reports success only when CheckWebAPIResponse accepts the response. The
                    // result code inside ReturnedData is checked separately below.
                    bRes = await BaseViewModel.CheckWebAPIResponse(operationResult.Response);
                    if (bRes)
                    {
                        // ReturnedData is read without a null check. A null result throws and is
                        // turned into false by the catch.
                        if (operationResult.ReturnedData.UserRegistrationResultCode == UserRegistrationResultCode.OK)
                        {
                            var successMessage = LocalizationResourceManager.Instance["RegisterPagesFinalizePage_00903"].ToString();

                            // The extra line is appended only for a positive count, and its
                            // [AMOUNT] placeholder is replaced with the number. A count of 3 turns
                            // "[AMOUNT]" into "3".
                            if (operationResult.ReturnedData.NumOfTransfersCompleted > 0)
                            {
                                successMessage += Environment.NewLine + LocalizationResourceManager.Instance["RegisterPagesFinalizePage_00913"].ToString();
                                successMessage = successMessage.Replace("[AMOUNT]", operationResult.ReturnedData.NumOfTransfersCompleted.ToString());
                            }

                            await Application.Current.MainPage.DisplayAlert(LocalizationResourceManager.Instance["RegisterPagesFinalizePage_00900"].ToString(), successMessage, "Ok");
                            // For Email both branches give the trimmed Email, and for SMS the
                            // cleaned phone label. The credentials are saved before the automatic
                            // login, which reads them from Settings.
                            Settings.Username = _preferedSignUpMethod == NotificationPreferenceType.Email ? this.Email.Trim() : sUserName; ;
                            Settings.Password = this.Password.Trim();

                            // Switches the app culture to the chosen language before logging in.
                            // LoginAsync's outcome is not inspected, so bRes stays true once
                            // registration itself succeeded.
                            App.SetCulture(this.LangCode);
                            var loginViewModel = new LoginViewModel(App.ServiceProvider.GetService<BaseViewModel>())
                            {
                                LoginUserName = Settings.Username,
                                Password = Settings.Password
                            };
                            await loginViewModel.LoginAsync();
                        }
                        else
                        {
                            // Any result code other than OK makes the call return false. Only
                            // USER_ALREADY_EXIST shows a message, chosen by the sign-up method,
                            // and other codes fail silently.
                            bRes = false;
                            if (operationResult.ReturnedData.UserRegistrationResultCode == UserRegistrationResultCode.USER_ALREADY_EXIST)
                            {
                                if (_preferedSignUpMethod == NotificationPreferenceType.Email)
                                {
                                    await Application.Current.MainPage.DisplayAlert("", LocalizationResourceManager.Instance["RegisterPagesValidationErrors_00911"].ToString(), "Ok");
                                }
                                else if (_preferedSignUpMethod == NotificationPreferenceType.SMS)
                                {
                                    await Application.Current.MainPage.DisplayAlert("", LocalizationResourceManager.Instance["RegisterPagesValidationErrors_00912"].ToString(), "Ok");
                                }
                            }
                        }
                    }
                    else
                    {
                        // A rejected response shows the general alert, then throws so the catch
                        // reports it through Utils.HandleError. The caller sees false.
                        await Application.Current.MainPage.DisplayAlert("", LocalizationResourceManager.Instance["General_00104"].ToString(), "Ok");
                        throw new Exception("Registration failed - API call failed");
                    }
                }
                else
                {
                    // An empty user name, from a method that is neither Email nor SMS or from an
                    // empty cleaned value, takes the same alert-then-throw path.
                    await Application.Current.MainPage.DisplayAlert("", LocalizationResourceManager.Instance["General_00104"].ToString(), "Ok");
                    throw new Exception("Registration failed - Null UserName");
                }
            }
            catch (Exception ex)
            {
                Utils.HandleError(ex);
                bRes = false;
            }

            return bRes;
        }

        /// <summary>
        /// Fills the form from the server's record of the current user. Each assignment goes
        /// through its setter, so each field is validated as it arrives. When the record has no
        /// address, the country is looked up in Countries, so LoadRESTDataAsync must have run
        /// first.
        /// </summary>
        public async Task<bool> GetUserRegistrationDataAsync()
        {
            bool bRes = false;
            try
            {
                var operationResult = await DataStore.GetUserRegistrationDataAsync();
                if ((await BaseViewModel.CheckWebAPIResponse(operationResult.Response)))
                {
                    if (operationResult.ReturnedData != null)
                    {
                        var data = operationResult.ReturnedData;
                        this.FirstName = data.FirstName;
                        this.LastName = data.LastName;
                        this.Email = data.Email;
                        this.PhoneNumber = data.PhoneNumber;
                        this.LangCode = data.LanguageCode;
                        this.FullName = data.FirstName + " " + data.LastName;
                        // The empty string between the two chars forces string concatenation;
                        // without it the chars would be added as numbers. FirstName "ab" and
                        // LastName "cd" give "AC". An empty or null name throws here, and the
                        // method returns false.
                        this.NameInitials = (data.FirstName[0] + "" + data.LastName[0]).ToUpper();

                        // The PIN setter validates the stored PIN, so PINCodeHasError reflects the
                        // loaded value.
                        this.PINCode = data.PIN;

                        this.PreferedSignUpMethod = data.NotificationPreferenceType;

                        if (data.Address != null)
                        {
                            // The flag is set around the Country assignment, so any
                            // LoadStatesForCountryAsync call made meanwhile returns at once. The
                            // states are loaded once instead, at the end of this method.
                            this.IsLoadingStates = true;
                            // Uses the country object from the address, not the matching element
                            // of Countries.
                            this.Country = data.Address.Country;
                            this.IsLoadingStates = false;
                            if (this.Country != null)
                            {
                                // The localized name is looked up by data.Country.Code, the
                                // top-level country of the record, and written onto the address's
                                // country object.
                                this.Country.Name = LocalizationResourceManager.Instance[data.Country.Code].ToString();
                            }
                            this.City = data.Address.City;
                            if (data.Address.State != null)
                            {
                                // States still holds whatever the last load produced, so there may
                                // be no match; the server's object is used then. The final
                                // LoadStatesForCountryAsync swaps in the list element with the
                                // same Id when the State belongs to Country.
                                var state = States.Where(c => c.Id == data.Address.State.Id).FirstOrDefault();
                                this.State = state ?? data.Address.State;
                            }
                            this.StreetAddress = data.Address.StreetAddress;
                            this.ZipCode = data.Address.ZipCode;
                            // A null unit number becomes an empty string, which still passes
                            // validation because the property has no rules.
                            this.UnitNumber = data.Address.UnitNumber ?? "";
                        }
                        else
                        {
                            // Without an address the country is found in Countries by
                            // data.CountryId. If Countries is empty or lacks that Id, Country
                            // becomes null and the null check sets CountryHasError.
                            this.Country = Countries.Where(c => c.Id == data.CountryId).FirstOrDefault();
                        }

                        // Runs after Country and State are final, so States matches the country
                        // and the selection is rematched. Its exceptions are caught below.
                        await LoadStatesForCountryAsync();
                        bRes = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Utils.HandleError(ex);
                bRes = false;
            }
            return bRes;
        }

        /// <summary>
        /// Sends the editable profile fields; Email, PIN and passwords are not included.
        /// PhoneNumber is only trimmed here, not cleaned as in registration. A null Country or null
        /// name throws, and the catch turns that into false.
        /// </summary>
        public async Task<bool> UpdateUserProfileAsync()
        {
            bool bRes = false;

            try
            {
                ApplicationUserProfile user = new ApplicationUserProfile()
                {
                    CountryId = this.Country.Id,
                    FirstName = this.FirstName.Trim(),
                    LastName = this.LastName.Trim(),
                    PhoneNumber = this.PhoneNumber.Trim(),
                    LanguageCode = this.LangCode,
                    DeviceInfo = App.UserDeviceInfo,
                    AppVersion = Constants.AppVersion,
                    IPNumber = App.IPNumber
                };

                // Same address mapping as registration, attached only when the country needs an
                // address.
                if (this.IsRegistrationAddressRequired)
                {
                    user.Address = new AddressModel()
                    {
                        CountryId = this.Country.Id,
                        City = this.City.Trim(),
                        State = this.State,
                        StateId = this.State?.Id,
                        StreetAddress = this.StreetAddress.Trim(),
                        ZipCode = this.ZipCode.Trim().ToUpper(),
                        UnitNumber = this.UnitNumber?.Trim()
                    };
                }
                APIResult<string> operationResult = await DataStore.UpdateUserProfileAsync(user);
                bRes = await BaseViewModel.CheckWebAPIResponse(operationResult.Response);
            }
            catch (Exception ex)
            {
                Utils.HandleError(ex);
                bRes = false;
            }

            return bRes;
        }

        public async Task<bool> UpdateUserPasswordAsync()
        {
            bool bRes = false;
            try
            {
                // Uses CurrentPassword and Password exactly as typed, without trimming. The user
                // name comes from Settings, as saved at registration or login.
                var changePassword = new ChangeUserPasswordModel()
                {
                    CurrentPassword = this.CurrentPassword,
                    NewPassword = this.Password,
                    CountryCode = Settings.CountryCode,
                    LoginModel = new LoginModel()
                    {
                        UserName = Settings.Username,
                        AutomatedLogin = false,
                        UserDeviceInfo = App.UserDeviceInfo,
                        IPNumber = App.IPNumber,
                        AppVersion = Constants.AppVersion,
                        TargetSystem = TargetSystem.App
                    }
                };

                APIResult<string> operationResult = await DataStore.UpdateUserPasswordAsync(changePassword);
                bRes = await BaseViewModel.CheckWebAPIResponse(operationResult.Response);
                // After a successful change the stored password and both access token copies are
                // cleared, so none of them keeps the old password or token.
                if (bRes)
                {
                    Settings.Password = "";
                    Settings.AccessToken = "";
                    App.AccessToken = "";
                }
            }
            catch (Exception ex)
            {
                Utils.HandleError(ex);
                bRes = false;
            }

            return bRes;
        }

        /// <summary>
        /// Text fields are reset through their backing fields, so no change event or validation
        /// runs for them. Country, LangCode, the collections, PreferedSignUpMethod,
        /// VerificationCodeGenerated, IsRegistrationAddressRequired and the ErrorText properties
        /// are left as they are.
        /// </summary>
        public void ClearUserData()
        {
            try
            {
                _areaCode = "";
                _fullPhoneNumber = "";
                _initials = "";
                _fullName = "";
                _phoneNumber = "";
                _state = null;
                _PINCode = "";
                _verificationCode = "";
                _firstName = "";
                _lastName = "";
                _city = "";
                _streetAddress = "";
                _unitNumber = "";
                _zipCode = "";
                _email = "";
                _currentPassword = "";
                _password = "";
                _confirmPassword = "";
                _acceptedTerms = false;

                // Flags are set through their setters, so each one that changes raises events.
                // PINCodeHasError and VerificationCodeHasError become false here even though a new
                // instance starts with them true.
                this.CountryHasError = false;
                this.StateHasError = false;
                this.PhoneNumberHasError = false;
                this.PINCodeHasError = false;
                this.VerificationCodeHasError = false;
                this.FirstNameHasError = false;
                this.LastNameHasError = false;
                this.CityHasError = false;
                this.StreetAddressHasError = false;
                this.UnitNumberHasError = false;
                this.ZipCodeHasError = false;
                this.EmailHasError = false;
                this.CurrentPasswordHasError = false;
                this.PasswordHasError = false;
                this.ConfirmPasswordHasError = false;
                this.ConfirmPasswordMatches = false;
            }
            catch (Exception ex)
            {
                Utils.HandleError(ex);
            }
        }

        #region INotifyPropertyChanged Implementation

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Returns false and does nothing when EqualityComparer&lt;T&gt;.Default finds the values
        /// equal. Otherwise it stores the value, runs onChanged before raising the event, and
        /// returns true. Unlike NotifyPropertyChanged, it does not validate.
        /// </summary>
        protected bool SetProperty<T>(
            ref T backingStore,
            T value,
            [CallerMemberName] string propertyName = "",
            Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Raises the event and then validates the same name. Setters call it after
        /// OnPropertyChanged with their own name, so listeners see each change twice and
        /// ValidateProperty runs on the new value.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            this.ValidateProperty(propertyName);
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region INotifyDataErrorInfo Implementation

        public event EventHandler<DataErrorsChangedEventArgs>? ErrorsChanged;
        /// <summary>
        /// Maps a property name to its error messages. Each check removes the name first and adds
        /// it back only with at least one message, so a present key means the property failed its
        /// last check. Dictionary.Add throws on a duplicate key, so a pass may add each name at
        /// most once.
        /// </summary>
        private Dictionary<string, List<string>> _propErrors = new Dictionary<string, List<string>>();

        private void NotifyErrorChanged([CallerMemberName] string propertyName = "")
        {
            this.ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        /// <summary>
        /// True when any stored list has messages. It covers only properties validated since their
        /// last change, so a new instance with no fields set reports false even though
        /// PINCodeHasError starts true.
        /// </summary>
        public bool HasErrors
        {
            get
            {
                var res = this._propErrors.Values
                    .FirstOrDefault(r => r.Count > 0);
                if (res != null)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Recomputes before answering: the entry is dropped and ValidateProperty rebuilds it,
        /// updating the HasError and ErrorText properties along the way. Returns the message list,
        /// or null when the name is null, valid or has no rule.
        /// </summary>
        public System.Collections.IEnumerable GetErrors(string propertyName)
        {
            if (propertyName == null)
                return null;
            this._propErrors.Remove(propertyName);
            List<string> _propErrorsResult = new List<string>();

            ValidateProperty(propertyName);
            bool bFound = this._propErrors.TryGetValue(propertyName, out _propErrorsResult);
            if (bFound)
                return _propErrorsResult;
            return null;
        }
        /// <summary>
        /// Dispatches on the exact property name; a name without a branch only loses any entry. For
        /// a checked field it sets the HasError flag and, on failure, the ErrorText, then returns
        /// the stored messages or null.
        /// </summary>
        public System.Collections.IEnumerable ValidateProperty(string propertyName)
        {
            if (propertyName == null)
                return null;
            this._propErrors.Remove(propertyName);
            List<string> _propErrorsResult = new List<string>();

            if (propertyName == "PhoneNumber")
            {
                // ValidateByPropertyDataAnnotation returns true on failure and has already stored
                // the messages, so the first one becomes the shown text.
                this.PhoneNumberHasError = this.ValidateByPropertyDataAnnotation(PhoneNumber, propertyName);
                if (this.PhoneNumberHasError)
                    this.PhoneNumberErrorText = this._propErrors[propertyName].First();
            }
            else if (propertyName == "Country")
            {
                this.CountryHasError = false;
                // The entry was removed at the top, so TryGetValue finds nothing. The outcome
                // depends only on Country being null.
                if (Country == null && !this._propErrors.TryGetValue(propertyName, out _propErrorsResult))//no data set
                {
                    this.CountryHasError = true;
                    this.CountryErrorText = Investor.Resources.Localization.AppResources.RegisterPagesValidationErrors_00600;
                    _propErrorsResult = new List<string>();
                    _propErrorsResult.Add(this.CountryErrorText);
                    this._propErrors.Add(propertyName, _propErrorsResult);
                }
            }
            else if (propertyName == "State")
            {
                // State has no rule; validating it only clears its flag.
                this.StateHasError = false;
            }
            else if (propertyName == "PINCode")
            {
                this.PINCodeHasError = this.ValidateByPropertyDataAnnotation(PINCode, propertyName);
                if (this.PINCodeHasError)
                    this.PINCodeErrorText = this._propErrors[propertyName].First();
            }
            else if (propertyName == "VerificationCode")
            {
                this.VerificationCodeHasError = false;
                // Fails whenever VerifyCode rejects the input, including an empty input or no code
                // received yet. As with Country, the TryGetValue test finds no entry after the
                // earlier Remove.
                if (!this.VerifyCode() && !this._propErrors.TryGetValue(propertyName, out _propErrorsResult))
                {
                    this.VerificationCodeHasError = true;
                    this.VerificationCodeErrorText = Investor.Resources.Localization.AppResources.RegisterPagesValidationErrors_00603;
                    _propErrorsResult = new List<string>();
                    _propErrorsResult.Add(this.VerificationCodeErrorText);
                    this._propErrors.Add(propertyName, _propErrorsResult);
                }
            }
            else if (propertyName == "FirstName")
            {
                this.FirstNameHasError = this.ValidateByPropertyDataAnnotation(FirstName, propertyName);
                if (this.FirstNameHasError)
                    this.FirstNameErrorText = this._propErrors[propertyName].First();
            }
            else if (propertyName == "LastName")
            {
                this.LastNameHasError = this.ValidateByPropertyDataAnnotation(LastName, propertyName);
                if (this.LastNameHasError)
                    this.LastNameErrorText = this._propErrors[propertyName].First();
            }
            else if (propertyName == "City")
            {
                this.CityHasError = this.ValidateByPropertyDataAnnotation(City, propertyName);
                if (this.CityHasError)
                    this.CityErrorText = this._propErrors[propertyName].First();
            }
            else if (propertyName == "StreetAddress")
            {
                this.StreetAddressHasError = this.ValidateByPropertyDataAnnotation(StreetAddress, propertyName);
                if (this.StreetAddressHasError)
                    this.StreetAddressErrorText = this._propErrors[propertyName].First();
            }
            else if (propertyName == "UnitNumber")
            {
                this.UnitNumberHasError = this.ValidateByPropertyDataAnnotation(UnitNumber, propertyName);
                if (this.UnitNumberHasError)
                    this.UnitNumberErrorText = this._propErrors[propertyName].First();
            }
            else if (propertyName == "ZipCode")
            {
                this.ZipCodeHasError = this.ValidateByPropertyDataAnnotation(ZipCode, propertyName);
                if (this.ZipCodeHasError)
                    this.ZipCodeErrorText = this._propErrors[propertyName].First();
            }
            else if (propertyName == "Email")
            {
                this.EmailHasError = this.ValidateByPropertyDataAnnotation(Email, propertyName);
                if (!this.EmailHasError)
                {
                    this.EmailHasError = !Email.Contains("@") || !Email.Contains(".") || Email.Split(".").Last().Trim().Length < 2;
                    if (this.EmailHasError)
                    {
                        this.EmailErrorText = Investor.Resources.Localization.AppResources.RegisterPagesValidationErrors_00604;
                        _propErrorsResult = new List<string>();
                        _propErrorsResult.Add(this.EmailErrorText);
                        this._propErrors.Add(propertyName, _propErrorsResult);
                    }
                }
                // After a custom failure this reads back the message just added. After an
                // annotation failure it picks the first annotation message.
                if (this.EmailHasError)
                    this.EmailErrorText = this._propErrors[propertyName].First();
            }
            else if (propertyName == "Password")
            {
                // Each rule runs only if the earlier ones passed, so one message is shown and
                // _propErrors gets at most one Add. The order is length 8 to 15, an uppercase A-Z
                // letter, a lowercase a-z letter, one of !@#$&*, then a digit. "Abcdefg1" passes
                // the first three and stops at the symbol rule.
                this.PasswordHasError = this.ValidateByPropertyDataAnnotation(Password, propertyName);
                if (this.PasswordHasError)
                    this.PasswordErrorText = this._propErrors[propertyName].First();

                if (!this.PasswordHasError)
                {
                    // Only ASCII letters count, so an accented capital such as 'É' does not
                    // satisfy this rule.
                    this.PasswordHasError = !ContainsCharacter("ABCDEFGHIJKLMNOPQRSTUVWXYZ", Password);
                    if (this.PasswordHasError)
                    {
                        this.PasswordErrorText = Investor.Resources.Localization.AppResources.RegisterPagesValidationErrors_00605;
                        _propErrorsResult = new List<string>();
                        _propErrorsResult.Add(this.PasswordErrorText);
                        this._propErrors.Add(propertyName, _propErrorsResult);
                    }
                }
                if (!this.PasswordHasError)
                {
                    this.PasswordHasError = !ContainsCharacter("abcdefghijklmnopqrstuvwxyz", Password);
                    if (this.PasswordHasError)
                    {
                        this.PasswordErrorText = Investor.Resources.Localization.AppResources.RegisterPagesValidationErrors_00606;
                        _propErrorsResult = new List<string>();
                        _propErrorsResult.Add(this.PasswordErrorText);
                        this._propErrors.Add(propertyName, _propErrorsResult);
                    }
                }
                if (!this.PasswordHasError)
                {
                    this.PasswordHasError = !ContainsCharacter("!@#$&*", Password);
                    if (this.PasswordHasError)
                    {
                        this.PasswordErrorText = Investor.Resources.Localization.AppResources.RegisterPagesValidationErrors_00607;
                        _propErrorsResult = new List<string>();
                        _propErrorsResult.Add(this.PasswordErrorText);
                        this._propErrors.Add(propertyName, _propErrorsResult);
                    }
                }
                if (!this.PasswordHasError)
                {
                    this.PasswordHasError = !ContainsCharacter("0123456789", Password);
                    if (this.PasswordHasError)
                    {
                        this.PasswordErrorText = Investor.Resources.Localization.AppResources.RegisterPagesValidationErrors_00608;
                        _propErrorsResult = new List<string>();
                        _propErrorsResult.Add(this.PasswordErrorText);
                        this._propErrors.Add(propertyName, _propErrorsResult);
                    }
                }
            }
            else if (propertyName == "ConfirmPassword")
            {
                // Fails when either value is empty or the two differ under exact, case-sensitive
                // comparison without trimming; "Abc" against "abc" fails. A later change to
                // Password does not rerun this branch.
                this.ConfirmPasswordHasError = string.IsNullOrEmpty(Password) || string.IsNullOrEmpty(ConfirmPassword) || Password != ConfirmPassword;
                if (this.ConfirmPasswordHasError)
                {
                    this.ConfirmPasswordErrorText = Investor.Resources.Localization.AppResources.RegisterPagesValidationErrors_00609;
                    _propErrorsResult = new List<string>();
                    _propErrorsResult.Add(this.ConfirmPasswordErrorText);
                    this._propErrors.Add(propertyName, _propErrorsResult);
                }
                // The exact negation of the error condition above, kept as a separate flag for
                // display.
                this.ConfirmPasswordMatches = !string.IsNullOrEmpty(Password) && !string.IsNullOrEmpty(ConfirmPassword) && Password == ConfirmPassword;

            }
            else if (propertyName == "CurrentPassword")
            {
                // CurrentPassword is checked only against its annotations: required and 8 to 15
                // characters.
                this.CurrentPasswordHasError = this.ValidateByPropertyDataAnnotation(CurrentPassword, propertyName);
                if (this.CurrentPasswordHasError)
                    this.CurrentPasswordErrorText = this._propErrors[propertyName].First();
            }


            // TryGetValue sets the out value to null when the name has no entry, and that produces
            // the null return.
            this._propErrors.TryGetValue(propertyName, out _propErrorsResult);
            if (_propErrorsResult != null)
                return _propErrorsResult;
            return null;
        }


        /// <summary>
        /// Runs the attributes declared on the named property against the value passed in, not the
        /// stored one, and returns true when at least one fails. Its own Remove means calling it
        /// after ValidateProperty has already removed the entry does no harm.
        /// </summary>
        private bool ValidateByPropertyDataAnnotation(object? value, string propertyName)
        {
            this._propErrors.Remove(propertyName);
            List<string> _propErrorsResult = new List<string>();

            ValidationContext context = new ValidationContext(this) { MemberName = propertyName };
            if (value != null)
            {
                // Strings are trimmed first, so "   " fails Required and length limits ignore
                // outer spaces. PhoneNumber also loses its underscores: " 55_5012_ " becomes
                // "555012", six characters, within the 5-to-25 range.
                if (value.GetType() == typeof(string))
                    value = ((string)value).Trim();
                if (propertyName == "PhoneNumber")
                    value = ((string)value).Replace("_", "");
            }
            var results = new List<ValidationResult>();
            // TryValidateProperty finds the property by MemberName on this instance. It fills
            // results with each failing attribute's message, taken from the resource type named in
            // the attribute.
            Validator.TryValidateProperty(value, context, results);

            if (results != null && results.Count > 0)
            {
                foreach (var error in results)
                    _propErrorsResult.Add(error.ErrorMessage);
                this._propErrors.Add(propertyName, _propErrorsResult);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true at the first character of sValue that appears in sPattern, and false for
        /// null or empty input. With pattern "0123456789", "Abc1" returns true at '1'.
        /// </summary>
        private bool ContainsCharacter(string sPattern, string? sValue)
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
        /// Compares the typed code with the code the server returned in SendVerificationCodeAsync.
        /// An empty input never matches.
        /// </summary>
        private bool VerifyCode()
        {
            if (string.IsNullOrEmpty(this.VerificationCode))
                return false;
            // Spaces anywhere and underscores are removed before an exact, case-sensitive
            // comparison. With a stored "12345", the input " 12 3_45" becomes "12345" and matches.
            // While VerificationCodeGenerated is null, no input matches.
            return this.VerificationCode.Trim().Replace(" ", "").Replace("_", "") == this.VerificationCodeGenerated;
        }

        #endregion
    }
}
