/*
 * Holds the registration view model for the personal-info step and sets the localized page title;
 * it adds no state or logic of its own.
 */
using QuabeTo.Apps.Investor.Helpers;
namespace QuabeTo.Apps.Investor.ViewModels
{
    public class Register_PersonalInfoPageViewModel : BaseViewModel
    {
        public BaseRegistrationViewModel BaseRegistrationViewModel { get; set; }

        public Register_PersonalInfoPageViewModel(BaseRegistrationViewModel baseRegistrationViewModel)
            : base(null)
        {
            BaseRegistrationViewModel = baseRegistrationViewModel;
            Title = LocalizationResourceManager.Instance["RegisterPagesPersonalInfoPage_01000"].ToString();
        }
    }
}
