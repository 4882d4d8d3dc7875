/*
 * Lets the user pick a language: UpdateLanguageAsync stores the choice on the backend first and
 * only then switches the app's culture and records it in SelLanguage, while the confirm button is
 * disabled for the duration of the call.
 */
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.Services;

namespace QuabeTo.Apps.Investor.ViewModels
{
    //
    // language pages: the language picked on the first start, and the user's language in the settings
    //
    public class LanguagePageViewModel : BaseViewModel
    {
        private string _selLanguage;
        private bool _confirmButtonEnabled = true;

        public LanguagePageViewModel(BaseViewModel baseViewModel) : base(null)
        {
            DataStore = baseViewModel.DataStore;
            Title = LocalizationResourceManager.Instance["SetupPage_01704"].ToString();
        }

        public string SelLanguage
        {
            get => _selLanguage;
            set => SetProperty(ref _selLanguage, value);
        }

        public bool ConfirmButtonEnabled
        {
            get => _confirmButtonEnabled;
            set => SetProperty(ref _confirmButtonEnabled, value);
        }

        //
        // saves the user's language on the backend, then switches the app to it
        //
        public async Task<bool> UpdateLanguageAsync(string langCode)
        {
            bool bRes = false;

            try
            {
                // Disabled before the request so the button cannot be tapped again while waiting;
                // the assignment after the catch re-enables it on success, failure and exception
                // alike.
                ConfirmButtonEnabled = false;

                APIResult<string> operationResult = await DataStore.UpdateUserLanguageAsync(langCode);
                // Only the status is checked; the returned string is not used.
                if (await CheckWebAPIResponse(operationResult.Response))
                {
                    // If the backend refuses, the app stays in its current language.
                    App.SetCulture(langCode);
                    SelLanguage = langCode;
                    bRes = true;
                }
            }
            catch (Exception ex)
            {
                Utils.HandleError(ex);
                bRes = false;
            }

            ConfirmButtonEnabled = true;

            return bRes;
        }
    }
}
