/*
 * Exposes the registration view model to the phone-number step and sizes a state row by whether
 * registration needs an address.
 */
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Common.Entities.Models;

namespace QuabeTo.Apps.Investor.ViewModels
{
    public class Register_PhoneNumberPageViewModel : BaseViewModel
    {
        public BaseRegistrationViewModel BaseRegistrationViewModel { get; set; }

        public Register_PhoneNumberPageViewModel(BaseRegistrationViewModel baseRegistrationViewModel)
            : base(null)
        {
            BaseRegistrationViewModel = baseRegistrationViewModel;
            Title = LocalizationResourceManager.Instance["RegisterPagesSetUpPhoneNumberPage_01100"].ToString();
        }

        /// <summary>
        /// The height is 70 when IsRegistrationAddressRequired is true and 0 otherwise, which
        /// collapses the row. It is recomputed on each read and has no change notification of its
        /// own.
        /// </summary>
        public int StateRowHeight
        {
            get
            {
                if (BaseRegistrationViewModel.IsRegistrationAddressRequired)
                {
                    return 70;
                }

                return 0;
            }
        }
    }
}
