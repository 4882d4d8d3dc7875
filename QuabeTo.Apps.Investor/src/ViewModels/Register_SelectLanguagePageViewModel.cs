/*
 * Keeps the registration view model for the language-selection step and sets its localized title;
 * the data the page edits lives on that object.
 */
using QuabeTo.Apps.Investor.Helpers;
namespace QuabeTo.Apps.Investor.ViewModels
{
    public class Register_SelectLanguagePageViewModel : BaseViewModel
    {
        public BaseRegistrationViewModel BaseRegistrationViewModel { get; set; }

        public Register_SelectLanguagePageViewModel(BaseRegistrationViewModel baseRegistrationViewModel)
            : base(null)
        {
            BaseRegistrationViewModel = baseRegistrationViewModel;
            Title = LocalizationResourceManager.Instance["RegisterPagesSelectLanguagePage_01300"].ToString();
        }
    }
}
