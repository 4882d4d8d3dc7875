/*
 * Fetches corporate information for the user's saved country and language and exposes a website
 * link, terms link, privacy link and office address list as bindable properties. Nothing is loaded
 * until LoadRESTDataAsync runs. The constructor only borrows the data store from another view
 * model and sets a localized title. Each setter raises a change notification only when the new
 * value differs, so a reload that returns identical strings leaves those bindings untouched.
 */
using System.Collections.ObjectModel;
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Common.Entities.Models;
using QuabeTo.Apps.Investor.Services;

namespace QuabeTo.Apps.Investor.ViewModels
{
    //
    // about us page view model, including corporate links and office addresses
    //
    public class AboutUsPageViewModel : BaseViewModel
    {
        string _sCorpWebsiteLink ;
        string _sTermsAndConditionsLink;
        string _sPrivacyStatementLink;
        ObservableCollection<AddressModel> _CorpOfficeAddresses = new ObservableCollection<AddressModel>();

        /// <summary>
        /// Passes null to the base constructor and copies DataStore from the given view model, so
        /// the argument must be non-null and already hold a data store before LoadRESTDataAsync is
        /// called.
        /// </summary>
        public AboutUsPageViewModel(BaseViewModel baseViewModel) : base(null)
        {
            DataStore = baseViewModel.DataStore;
            Title = LocalizationResourceManager.Instance[nameof(Investor.Resources.Localization.AppResources.SetupPage_01729)].ToString();
        }

        public string CorpWebsiteLink
        {
            get => _sCorpWebsiteLink;
            set
            {
                // String inequality compares contents, so assigning an equal string from a new
                // response raises no notification.
                if (value != _sCorpWebsiteLink)
                {
                    _sCorpWebsiteLink = value;
                    OnPropertyChanged(nameof(CorpWebsiteLink));
                }
            }
        }

        public string TermsAndConditionsLink
        {
            get => _sTermsAndConditionsLink;
            set
            {
                if (value != _sTermsAndConditionsLink)
                {
                    _sTermsAndConditionsLink = value;
                    OnPropertyChanged(nameof(TermsAndConditionsLink));
                }
            }
        }

        public string PrivacyStatementLink
        {
            get => _sPrivacyStatementLink;
            set
            {
                if (value != _sPrivacyStatementLink)
                {
                    _sPrivacyStatementLink = value;
                    OnPropertyChanged(nameof(PrivacyStatementLink));
                }
            }
        }

        //
        // corporation office addresses
        //
        public ObservableCollection<AddressModel> CorpOfficeAddresses
        {
            get => _CorpOfficeAddresses;
            set
            {
                // Compares references, so a freshly built collection always replaces the old one
                // and notifies, even when it holds the same addresses.
                if (value != _CorpOfficeAddresses)
                {
                    _CorpOfficeAddresses = value;
                    OnPropertyChanged(nameof(CorpOfficeAddresses));
                }
            }
        }

        /// <summary>
        /// Returns true only when the response passes CheckWebAPIResponse and carries data. On a
        /// failed check or null data, every property keeps its previous value and the result is
        /// false.
        /// </summary>
        public async Task<bool> LoadRESTDataAsync()
        {
            bool bRes = false;

            try
            {
                UserLocalizationModel UserLocalizationModel = new UserLocalizationModel();
                UserLocalizationModel.CountryCode = Settings.CountryCode;
                UserLocalizationModel.LanguageCode = Settings.LangCode;

                APIResult<CorporateInfoModel> operationResult = await DataStore.GetCorporateInfo(UserLocalizationModel);
                if (await CheckWebAPIResponse(operationResult.Response))
                {
                    if (operationResult.ReturnedData != null)
                    {
                        CorpWebsiteLink = operationResult.ReturnedData.CorpWebsiteLink;
                        TermsAndConditionsLink = operationResult.ReturnedData.Link_TermsAndConditions;
                        PrivacyStatementLink = operationResult.ReturnedData.Link_PrivacyStatement;

                        // If the returned address list is null, the collection constructor throws
                        // ArgumentNullException, which the catch turns into false after the three
                        // links were already updated.
                        CorpOfficeAddresses = new ObservableCollection<AddressModel>(operationResult.ReturnedData.CorpOfficeAddresses);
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
    }
}
