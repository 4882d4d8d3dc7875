/*
 * Gives the registration-code confirmation step access to the registration view model and sets its
 * localized title, with no logic of its own.
 */
using QuabeTo.Apps.Investor.Helpers;

namespace QuabeTo.Apps.Investor.ViewModels
{
    public class Register_ConfirmRegistrationCodePageViewModel : BaseViewModel
    {
        public BaseRegistrationViewModel BaseRegistrationViewModel { get; set; }

        public Register_ConfirmRegistrationCodePageViewModel(BaseRegistrationViewModel baseRegistrationViewModel)
            : base(null)
        {
            BaseRegistrationViewModel = baseRegistrationViewModel;
            Title = LocalizationResourceManager.Instance["RegisterPagesConfirmCodeCommon_00800"].ToString();
        }
    }
}
