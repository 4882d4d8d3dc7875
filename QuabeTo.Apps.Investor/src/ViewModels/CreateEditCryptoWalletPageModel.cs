/*
 * View model for a page that creates a crypto wallet. LoadRESTDataAsync fills ListCryptoTypes from
 * the data store, the user then picks SelCryptoType and types an Address, and
 * CreateCryptoWalletAsync sends a new CryptoWalletModel built from both and records the outcome in
 * SucessfullyCreated. Address is checked against its data annotation attributes every time it
 * changes. Validation messages live in _propErrors, keyed by property name; each validation path
 * removes a name's entry before refilling it. For Address, the first message is copied into
 * Address_HasError and Address_ErrorText for binding.
 */
using Microsoft.Extensions.DependencyInjection;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.Resources.Localization;
using QuabeTo.Apps.Investor.Services;
using QuabeTo.Common.Entities.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using System.Net.Http;


namespace QuabeTo.Apps.Investor.ViewModels
{
    public class CreateEditCryptoWalletPageModel : BaseViewModel
    {
        /// <summary>
        /// Passes null to the base constructor and takes DataStore from the given view model, so
        /// baseViewModel must not be null. The wallet being edited goes straight into the field, so
        /// no change notification is raised for it.
        /// </summary>
        public CreateEditCryptoWalletPageModel(BaseViewModel baseViewModel, CryptoWalletModel cryptoWalletBeingEdited = null) : base(null)
        {
            _cryptoWalletBeingEdited = cryptoWalletBeingEdited;
            DataStore = baseViewModel.DataStore;
            Title = LocalizationResourceManager.Instance["WithdrawalPage_05054"].ToString();
            SucessfullyCreated = false;
        }

        /// <summary>
        /// Written only by CreateCryptoWalletAsync: it becomes true only when the server accepts
        /// the request and returns a wallet.
        /// </summary>
        public bool SucessfullyCreated { get; set; } 

        ObservableCollection<CryptoTypeModel> _listCryptoTypes = new ObservableCollection<CryptoTypeModel>();
        public ObservableCollection<CryptoTypeModel> ListCryptoTypes
        {
            get { return _listCryptoTypes; }
            set
            {
                if (value != _listCryptoTypes)
                {
                    _listCryptoTypes = value;
                    OnPropertyChanged(nameof(ListCryptoTypes));
                }
            }
        }

        CryptoWalletModel _newCryptoWallet = null;
        public CryptoWalletModel NewCryptoWallet
        {
            get { return _newCryptoWallet; }
            set
            {
                if (value != _newCryptoWallet)
                {
                    _newCryptoWallet = value;
                    OnPropertyChanged(nameof(NewCryptoWallet));
                }
            }
        }

        CryptoWalletModel _cryptoWalletBeingEdited = null;
        public CryptoWalletModel CryptoWalletBeingEdited
        {
            get { return _cryptoWalletBeingEdited; }
            set
            {
                if (value != _cryptoWalletBeingEdited)
                {
                    _cryptoWalletBeingEdited = value;
                    OnPropertyChanged(nameof(CryptoWalletBeingEdited));
                }
            }
        }

        CryptoTypeModel _selCryptoType = null;
        public CryptoTypeModel SelCryptoType
        {
            get { return _selCryptoType; }
            set
            {
                if (value != _selCryptoType)
                {
                    _selCryptoType = value;
                    OnPropertyChanged(nameof(SelCryptoType));
                    OnPropertyChanged(nameof(IsCryptoTypeSelected));
                    // ConfirmButtonEnabled and IsCryptoTypeSelected are computed from the
                    // selection, so their notifications are raised here along with the
                    // selection's.
                    OnPropertyChanged(nameof(ConfirmButtonEnabled));
                }
            }
        }

        /// <summary>
        /// Only the crypto type selection decides this value, even though the Address setter also
        /// raises a notification for it.
        /// </summary>
        public bool ConfirmButtonEnabled
        {
            get { return IsCryptoTypeSelected; }
        }

        public bool IsCryptoTypeSelected
        {
            get { return SelCryptoType != null; }
        }

        string _address;
        /// <summary>
        /// These attributes are read by ValidateByPropertyDataAnnotation. The address is required,
        /// must not be empty and must be 5 to 80 characters after trimming; for example, "  ab  "
        /// trims to "ab", which is 2 characters and fails StringLength.
        /// </summary>
        [Display(Order = 0, ShortName = nameof(AppResources.WithdrawalPage_05055), Prompt = nameof(AppResources.WithdrawalPage_05056), ResourceType = typeof(AppResources))]
        [Required(AllowEmptyStrings = false, ErrorMessageResourceType = typeof(AppResources), ErrorMessageResourceName = nameof(AppResources.WithdrawalPage_05057))]
        [StringLength(80, MinimumLength = 5, ErrorMessageResourceType = typeof(AppResources), ErrorMessageResourceName = nameof(AppResources.WithdrawalPage_05058))]
        [DataType(DataType.Text)]
        public string Address
        {
            get { return _address; }
            set
            {
                if (value != _address)
                {
                    _address = value;
                    // Validation runs before OnPropertyChanged, so Address_HasError and
                    // Address_ErrorText are already updated when the view reacts to the new
                    // address.
                    ValidateProperty(nameof(Address));
                    OnPropertyChanged(nameof(Address));
                    OnPropertyChanged(nameof(ConfirmButtonEnabled));
                }
            }
        }
        bool _address_HasError = false;
        public bool Address_HasError
        {
            get { return _address_HasError; }
            set
            {
                if (value != _address_HasError)
                {
                    _address_HasError = value;
                    OnPropertyChanged(nameof(Address_HasError));
                }
            }
        }

        string _address_ErrorText = string.Empty;
        public string Address_ErrorText
        {
            get { return _address_ErrorText; }
            set
            {
                if (value != _address_ErrorText)
                {
                    _address_ErrorText = value;
                    OnPropertyChanged(nameof(Address_ErrorText));
                }
            }
        }

        public async Task<bool> LoadRESTDataAsync()
        {
            bool bRes = false;

            try
            {
                APIResult<List<CryptoTypeModel>> operationResult = await DataStore.GetCryptoTypesAsync();
                // The response check is awaited first. A null payload counts as failure, which
                // leaves ListCryptoTypes unchanged and returns false.
                if (await CheckWebAPIResponse(operationResult.Response) && operationResult.ReturnedData != null)
                {
                    // Replacing the whole collection makes the setter raise one notification,
                    // instead of one per added item.
                    ListCryptoTypes = new ObservableCollection<CryptoTypeModel>(operationResult.ReturnedData);
                    bRes = true;
                }
            }
            catch (Exception ex)
            {
                Utils.HandleError(ex);
                bRes = false;
            }

            return bRes;
        }

        public async Task<CryptoWalletModel> CreateCryptoWalletAsync()
        {
            try
            {
                ShowBusyIndicator = true;

                // The address is trimmed, matching how it was validated. A null Address makes Trim
                // throw; the catch block then reports the error and returns null.
                CryptoWalletModel data = new CryptoWalletModel()
                {
                    CryptoType = SelCryptoType,
                    Address = Address.Trim()
                };

                APIResult<CryptoWalletModel> operationResult = await DataStore.CreateCryptoWalletAsync(data);
                // A rejected response, an empty payload and an exception all set
                // SucessfullyCreated to false and return null, so callers can tell only success
                // from failure.
                if (await CheckWebAPIResponse(operationResult.Response))
                {
                    if (operationResult.ReturnedData != null)
                    {
                        SucessfullyCreated = true;
                        return operationResult.ReturnedData;
                    }
                    else
                    {
                        SucessfullyCreated = false;
                        return null;
                    }
                }
                else
                {
                    SucessfullyCreated = false;
                    return null;
                }
            }
            catch (Exception ex)
            {
                Utils.HandleError(ex);
                SucessfullyCreated = false;
                return null;
            }
            finally
            {
                // Runs on every exit path, including returns inside the try and catch blocks, so
                // the busy indicator is always cleared.
                ShowBusyIndicator = false;
            }
        }

        #region INotifyDataErrorInfo

        /// <summary>
        /// Implementation details of INotifyDataErrorInfo interface
        /// </summary>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// When no name is passed, CallerMemberName fills propertyName with the name of the calling
        /// member.
        /// </summary>
        void NotifyErrorChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            if (ErrorsChanged != null)
            {
                ErrorsChanged(this, new DataErrorsChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Implementation details of INotifyDataErrorInfo interface
        /// </summary>
        Dictionary<string, List<string>> _propErrors = new Dictionary<string, List<string>>();


        /// <summary>
        /// Implementation details of INotifyDataErrorInfo interface
        /// </summary>
        /// <value>The has errors.</value>
        public bool HasErrors
        {
            get
            {
                // True as soon as any property has at least one message; an entry holding an empty
                // list does not count.
                if(_propErrors.Values.FirstOrDefault(r=>r.Count > 0) != null)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Implementation details of INotifyDataErrorInfo interface
        /// </summary>
        /// <param name="propertyName">Property name.</param>
        public System.Collections.IEnumerable GetErrors(string propertyName)
        {
            // Errors are recomputed on every call rather than read from a cache. For any name
            // other than Address nothing is added, so the result is null.
            if (propertyName == null)
            {
                return null;
            }

            _propErrors.Remove(propertyName);

            List<string> errorsForName = new List<string>();

            ValidateProperty(propertyName);

            // The list created above is replaced by the out parameter; it is null when no entry
            // exists.
            if (_propErrors.TryGetValue(propertyName, out errorsForName))
            {
                return errorsForName;
            }

            return null;
        }

        public System.Collections.IEnumerable ValidateProperty(string propertyName)
        {
            if (propertyName == null)
            {
                return null;
            }

            _propErrors.Remove(propertyName);

            List<string> errorsForName = new List<string>();
            try
            {
                // Address is the only property with rules here; other names just clear their entry
                // and return null.
                if (propertyName == nameof(Address))
                {
                    // Address_ErrorText is only assigned when there is an error, so its text is
                    // meaningful only while Address_HasError is true.
                    Address_HasError = ValidateByPropertyDataAnnotation(Address, nameof(Address));
                    if (Address_HasError)
                    {
                        Address_ErrorText = _propErrors[nameof(Address)].First(); ;
                    }
                }
            }
            catch (Exception)
            {

            }

            if (_propErrors.TryGetValue(propertyName, out errorsForName))
            {
                return errorsForName;
            }

            return null;
        }


        /// <summary>
        /// Validates a single property value against the data annotation attributes of that property.
        /// </summary>
        /// <param name="value">Value to validate.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>True if the value has errors</returns>
        private bool ValidateByPropertyDataAnnotation(object value, string propertyName)
        {
            _propErrors.Remove(propertyName);

            List<string> errorsForName = new List<string>();

            // Setting MemberName lets the validator find the attributes declared on that property
            // of this instance.
            ValidationContext context = new ValidationContext(this, items: null)
            {
                MemberName = propertyName
            };

            // Only values whose exact type is string are trimmed, so "   abc   " is checked as
            // "abc", 3 characters, and fails the 5-character minimum.
            if (value!=null && value.GetType() == typeof(string))
            {
                value = ((string)value).Trim();
            }

            ICollection<ValidationResult> results = new List<ValidationResult>();
            // Checks the passed value, not the property's current value, against the property's
            // attributes, adding one ValidationResult per failed rule.
            if (!Validator.TryValidateProperty(value, context, results))
            {
                foreach (var result in results)
                {
                    errorsForName.Add(result.ErrorMessage);
                }

                // Add relies on the Remove at the top of this method; if an entry for this name
                // already existed, Add would throw.
                _propErrors.Add(propertyName, errorsForName);
                return true;
            }

            return false;
        }

        #endregion
    }
}
