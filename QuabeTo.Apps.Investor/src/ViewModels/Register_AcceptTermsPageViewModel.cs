/*
 * Backs the registration step where the user accepts the terms. It fetches the
 * terms-and-conditions and privacy-statement links for the current country and language, and opens
 * a tapped link in the system-preferred browser. The registration view model is kept for the page
 * and also supplies the DataStore. Until LoadRESTDataAsync succeeds, both link properties are
 * null.
 */
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Common.Entities.Models;
using static QuabeTo.Common.Utils.Enums;

namespace QuabeTo.Apps.Investor.ViewModels
{
    public class Register_AcceptTermsPageViewModel : BaseViewModel
    {
        public BaseRegistrationViewModel BaseRegistrationViewModel { get; set; }

        private string _sTermsAndConditionsLink;
        private string _sPrivacyStatementLink;

        public Register_AcceptTermsPageViewModel(BaseRegistrationViewModel baseRegistrationViewModel)
            : base(null)
        {
            BaseRegistrationViewModel = baseRegistrationViewModel;
            DataStore = baseRegistrationViewModel.DataStore;

            Title = LocalizationResourceManager.Instance["RegisterPagesAcceptTerms_00705"].ToString();

            // The command parameter is passed straight to Browser.OpenAsync as the address to
            // open, with no check here for null or empty text.
            TapCommand = new Command<string>(async link =>
            {
                await Browser.OpenAsync(link, BrowserLaunchMode.SystemPreferred);
            });
        }

        public Command<string> TapCommand { get; }

        public string TermsAndConditionsLink
        {
            get => _sTermsAndConditionsLink;
            set
            {
                // Change notification fires only when the value differs, so reloading identical
                // links raises nothing; the privacy link setter below works the same way.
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

        public async Task<bool> LoadRESTDataAsync()
        {
            bool bRes = false;

            try
            {
                // Country and language are read from Settings at call time, so the links follow
                // the user's current choice.
                var serviceResult = await this.DataStore.GetCorporateInfo(new UserLocalizationModel
                {
                    CountryCode = Settings.CountryCode,
                    LanguageCode = Settings.LangCode
                });

                // The call needs both a successful response check and non-null data. Otherwise the
                // links keep their previous values and the method returns false.
                if (await CheckWebAPIResponse(serviceResult.Response) && serviceResult.ReturnedData != null)
                {
                    TermsAndConditionsLink = serviceResult.ReturnedData.Link_TermsAndConditions;
                    PrivacyStatementLink = serviceResult.ReturnedData.Link_PrivacyStatement;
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
    }
}
