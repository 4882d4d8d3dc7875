/*
 * Prepares the security-info step by setting its localized title and resetting the registration
 * sign-up preference to email.
 */
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Common.Entities.Models;
using static QuabeTo.Common.Utils.Enums;

namespace QuabeTo.Apps.Investor.ViewModels
{
    public class Register_SecurityInfoPageViewModel : BaseViewModel
    {
        public BaseRegistrationViewModel BaseRegistrationViewModel { get; set; }

        public Register_SecurityInfoPageViewModel(BaseRegistrationViewModel baseRegistrationViewModel)
            : base(null)
        {
            BaseRegistrationViewModel = baseRegistrationViewModel;
            // This runs on every construction, so any sign-up method set earlier on the
            // registration view model is overwritten with Email.
            BaseRegistrationViewModel.PreferedSignUpMethod = NotificationPreferenceType.Email;

            Title = LocalizationResourceManager.Instance["RegisterPagesSecurityInfoPage_01209"].ToString();
        }
    }
}
