/*
 * Backs a page that lists the investor's saved addresses and tracks which one is selected. The
 * constructor takes the data store from another view model and keeps the address passed in as the
 * current selection. LoadRESTDataAsync then fetches the addresses through that store and swaps in
 * a new ListAddressCollection so bound views refresh. Validation messages live in one dictionary
 * keyed by property name, filled by ValidateByPropertyDataAnnotation and read by HasErrors and
 * GetErrors.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using QuabeTo.Common.Entities.Models;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.Services;
using System.Collections.ObjectModel;

namespace QuabeTo.Apps.Investor.ViewModels
{
    public class AddressSelectListPageViewModel : BaseViewModel
    {
        private ObservableCollection<AddressModel> _listAddressCollection = [];
        private AddressModel _selAddress;

        /// <summary>
        /// Maps a property name to its current validation messages. A key is present only after a
        /// failed annotation check, and it is dropped before each re-check.
        /// </summary>
        private Dictionary<string, List<string>> _propErrors = [];
#pragma warning disable CS0067
        public event EventHandler<DataErrorsChangedEventArgs>? ErrorsChanged;
#pragma warning restore CS0067

        void NotifyErrorChanged([CallerMemberName] string propertyName = "")
        { ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName)); }

        public bool HasErrors
        {
            get
            {
                // Any property with at least one message counts: with City mapped to an empty list
                // the result is false, and with City mapped to one message it is true.
                if (_propErrors.Values.FirstOrDefault(r => r.Count > 0) != null)
                { return true; }
                return false;
            }
        }

        /// <summary>
        /// Get the latest validation errors for the given property name.
        /// If the property name is null, returns null.
        /// </summary>
        public System.Collections.IEnumerable GetErrors(string propertyName)
        {
            // A null name returns null instead of object-level errors and skips validation
            // entirely.
            if (propertyName == null) { return null; }

            _ = ValidateProperty(propertyName);

            // find the validation errors for the property in our error collection dictionary.
            List<string> propErrors = [];
            if (_propErrors.TryGetValue(propertyName, out propErrors))
            { return propErrors; }
            return null;
        }

        public System.Collections.IEnumerable ValidateProperty(string propertyName)
        {
            if (propertyName == null) { return null; }
            _propErrors.Remove(propertyName);
            List<string> propErrors = [];

            // find the validation errors for the property in our error collection dictionary.
            if (_propErrors.TryGetValue(propertyName, out propErrors))
            { return propErrors; }
            return null;
        }

        /// <summary>
        /// Validate a value typed in by the user against the property validation 
        /// annotations. Returns true if any validation failed.
        /// Internally, it maintains a Dictionary of validation errors per property.
        /// </summary>
        private bool ValidateByPropertyDataAnnotation(object value, string propertyName)
        {
            // Clearing first means a value that now passes leaves no stale messages, and the Add
            // below cannot hit an existing key.
            _propErrors.Remove(propertyName);
            List<string> propErrors = [];

            // MemberName tells Validator which property's attributes to apply to this instance, so
            // propertyName must match a public property of this class.
            ValidationContext validateContext = new(this, serviceProvider: null, items: null) { MemberName = propertyName };
            // Strings are trimmed before checking, so "  " becomes "" and fails a Required
            // attribute instead of passing as text.
            if ((value is not null) && (value.GetType() == typeof(string)))
            {
                // trim up any test data entry value... we don't want to test a " ".
                value = ((string)value).Trim();
            }
            List<ValidationResult> results = [];
            var isValid = Validator.TryValidateProperty(value, validateContext, results);
            // The meaning is inverted from TryValidateProperty: true here means at least one
            // message was recorded, and false means the property passed and has no entry.
            if (results.Count > 0)
            {
                foreach (ValidationResult r in results) { propErrors.Add(r.ErrorMessage); }
                _propErrors.Add(propertyName, propErrors);
                return true;
            }
            else
            { return false; }
        }

        /// <summary>
        /// Passes null to the base constructor, then takes DataStore from the supplied view model
        /// and looks up the localized title by key.
        /// </summary>
        public AddressSelectListPageViewModel(BaseViewModel baseViewModel, AddressModel selAddress) : base(null)
        {
            this.DataStore = baseViewModel.DataStore;
            this.Title = LocalizationResourceManager.Instance["WalletPage_01547"].ToString();
            _selAddress = selAddress;

        }

        #region Properties
        public ObservableCollection<AddressModel> ListAddressCollection
        {
            get { return _listAddressCollection; }
            set
            {
                // Raises PropertyChanged only when a different collection instance is assigned;
                // assigning the same reference does nothing.
                if (value != _listAddressCollection)
                {
                    _listAddressCollection = value;
                    OnPropertyChanged();
                }
            }
        }

        public AddressModel SelAddress
        {
            get { return _selAddress; }
            set
            {
                if (value != _selAddress)
                {
                    _selAddress = value;
                    OnPropertyChanged();
                }
            }
        }

        #endregion
        #region Public methods

        #region Load REST Data
        public async Task<bool> LoadRESTDataAsync()
        {
            bool bRes = false;
            try
            {
                APIResult<List<AddressModel>> operationResult = await this.DataStore.GetInvestorAddressesAsync();
                // Returns true only when the response passes CheckWebAPIResponse and data is
                // present. A passing response with null data keeps the previous list and returns
                // false.
                if (await CheckWebAPIResponse(operationResult.Response))
                {
                    if (operationResult.ReturnedData != null)
                    {
                        this.ListAddressCollection = new ObservableCollection<AddressModel>(operationResult.ReturnedData);
                        bRes = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from the data store call, goes to Utils.HandleError
                // and is reported to the caller as false rather than rethrown.
                Utils.HandleError(ex);
                bRes = false;
            }
            return bRes;
        }
        #endregion
        #endregion

    }
}
