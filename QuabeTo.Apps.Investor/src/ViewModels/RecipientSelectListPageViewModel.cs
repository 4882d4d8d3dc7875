/*
 * View model for a page that lists the investor's transfer recipients and tracks which one is
 * selected. The constructor takes the data store of an existing view model, sets a localized title
 * and applies an initial selection. LoadRESTDataAsync then fetches the recipients, replaces each
 * country name with its localized text, swaps in a new bound collection and selects its first
 * entry. A per-property error dictionary, read by HasErrors and the validation helpers, holds
 * validation messages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using Syncfusion.Maui.Popup;

using QuabeTo.Common.Entities.Models;

using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.Services;

namespace QuabeTo.Apps.Investor.ViewModels
{
    public class RecipientSelectListPageViewModel : BaseViewModel
    {

        #region Attributes

        private InvestorTransferRecipientModel _selRecipient = null;

        /// <summary>
        /// Maps a property name to its validation messages; each validation helper removes the
        /// property's entry before looking it up again.
        /// </summary>
        private Dictionary<string, List<string>> _propErrors = new Dictionary<string, List<string>>();


        #endregion


        #region Constructors

        /// <summary>
        /// baseViewModel must not be null, because its DataStore is read straight away; this view
        /// model then works with that same store.
        /// </summary>
        public RecipientSelectListPageViewModel(BaseViewModel baseViewModel, InvestorTransferRecipientModel selRecipient) : base(null)
        {

            DataStore = baseViewModel.DataStore;
            Title = LocalizationResourceManager.Instance["WalletPage_01562"].ToString();
            // Assigned through the property rather than the field, so a non-null initial recipient
            // raises SelRecipient change notification.
            SelRecipient = selRecipient;

        }

        #endregion


        #region Public Properties

        public ObservableCollection<InvestorTransferRecipientModel> ListRecipientsCollection
        {
            get => _listRecipientsCollection;
            // The setter raises notification on every assignment, even for the same instance, so
            // bindings pick up a wholly replaced collection.
            set
            {
                _listRecipientsCollection = value;

                OnPropertyChanged("ListRecipientsCollection");
            }
        }
        private ObservableCollection<InvestorTransferRecipientModel> _listRecipientsCollection = new ObservableCollection<InvestorTransferRecipientModel>();


        public InvestorTransferRecipientModel SelRecipient
        {
            get => _selRecipient;
            set
            {
                // Notification is raised only when the new value differs from the current one by
                // the != operator, which avoids redundant binding updates.
                if (value != _selRecipient)
                {
                    _selRecipient = value;

                    OnPropertyChanged("SelRecipient");
                }

            }
        }


        #endregion


        #region "Init"

        /// <summary>
        /// Returns true only when the response check passes and data is present; any exception is
        /// handled and yields false. An empty list still returns true, leaving an empty collection
        /// and a null selection.
        /// </summary>
        public async Task<bool> LoadRESTDataAsync()
        {
            bool bRes = false;

            try
            {



                APIResult<List<InvestorTransferRecipientModel>> operationResult = await DataStore.GetInvestorTransferRecipientsAsync();
                if (await CheckWebAPIResponse(operationResult.Response) && operationResult.ReturnedData != null)
                {
                    var data = operationResult.ReturnedData;
                    // Every recipient needs a non-null Country; a null one throws here, before the
                    // collection is replaced, so the previous list and selection stay in place and
                    // the method returns false.
                    data.ForEach(c => { 
                        // The country code is used as the localization key, so the displayed name
                        // follows the current language.
                        c.Country.Name = LocalizationResourceManager.Instance[c.Country.Code].ToString();
                    });

                    ListRecipientsCollection = new ObservableCollection<InvestorTransferRecipientModel>(data);

                    // Overrides any selection passed to the constructor: with three recipients
                    // loaded, the first becomes selected whatever was chosen before.
                    SelRecipient = ListRecipientsCollection?.FirstOrDefault();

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

        #endregion



        #region Validation

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// Notify Error Changed
        /// </summary>
        private void NotifyErrorChanged([CallerMemberName] string propertyName = "")
        {
            // The property name comes from CallerMemberName, so calling this from a property
            // setter reports that property without naming it.
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }


        /// <summary>
        /// Has errors
        /// </summary>
        public bool HasErrors
        {
            get
            {
                // True as soon as any property holds at least one message; empty lists are
                // ignored, so {A: [], B: ["msg"]} gives true and {A: []} gives false.
                if (_propErrors.Values.FirstOrDefault(r => r.Count > 0) != null)
                {
                    return true;
                }

                return false;
            }
        }


        /// <summary>
        /// Gets Erros By Property Name
        /// </summary>
        public IEnumerable GetErrors(string propertyName)
        {

            // A null property name returns null before the dictionary is touched, so Remove is
            // never called with a null key.
            if (propertyName == null)
            {
                return null;
            }

            _propErrors.Remove(propertyName);

            List<string> propErrors = new List<string>();
            ValidateProperty(propertyName);
            if (_propErrors.TryGetValue(propertyName, out propErrors))
            {
                return propErrors;
            }

            return null;


        }


        /// <summary>
        /// Validate Properties
        /// </summary>
        public IEnumerable ValidateProperty(string propertyName)
        {
            if (propertyName == null)
            {
                return null;
            }

            _propErrors.Remove(propertyName);


            List<string> propErrors = new List<string>();
            if (_propErrors.TryGetValue(propertyName, out propErrors))
            {
                return propErrors;
            }

            return null;
        }


        /// <summary>
        /// Validation DataAnnotation
        /// </summary>
        private bool ValidateByPropertyDataAnnotation(object value, string propertyName)
        {
            _propErrors.Remove(propertyName);


            List<string> propErrors = new List<string>();
            ValidationContext vc = new ValidationContext(this)
            {
                MemberName = propertyName
            };

            if (value != null && value.GetType() == typeof(string))
            {
                value = ((string)value).Trim();
            }


            List<ValidationResult> results = new List<ValidationResult>();
            Validator.TryValidateProperty(value, vc, results);
            if (results.Count > 0)
            {
                foreach (var result in results)
                {
                    propErrors.Add(result.ErrorMessage);
                }
                _propErrors.Add(propertyName, propErrors);


                return true;
            }

            return false;
        }


        #endregion

    }
}
