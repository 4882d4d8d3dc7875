using QuabeTo.Apps.Investor.Helpers;

namespace QuabeTo.Apps.Investor.ViewModels
{
    /// <summary>
    /// The password change: current password, new password and its confirmation, kept and checked
    /// by the registration view model, which also sends the change.
    /// </summary>
    public class SecurityPageViewModel : BaseViewModel
    {
        private bool _dataLoaded;
        private bool _forgotPasswordPopupOpen;

        public SecurityPageViewModel(BaseViewModel baseViewModel, BaseRegistrationViewModel baseRegistrationViewModel)
            : base(null)
        {
            DataStore = baseViewModel.DataStore;
            BaseRegistrationViewModel = baseRegistrationViewModel;

            Title = LocalizationResourceManager.Instance["SetupPage_01705"].ToString();
        }

        public BaseRegistrationViewModel BaseRegistrationViewModel { get; set; }

        /// <summary>
        /// The change is offered once the user's data has been loaded.
        /// </summary>
        public bool ConfirmButtonEnabled
        {
            get => _dataLoaded;
            set => SetProperty(ref _dataLoaded, value);
        }

        public bool ForgotPasswordPopupOpen
        {
            get => _forgotPasswordPopupOpen;
            set => SetProperty(ref _forgotPasswordPopupOpen, value);
        }

        /// <summary>
        /// Loads the signed-in user's registration data.
        /// </summary>
        public async Task<bool> LoadRESTDataAsync()
        {
            bool bRes = false;

            try
            {
                bRes = await BaseRegistrationViewModel.GetUserRegistrationDataAsync();
            }
            catch (Exception ex)
            {
                Utils.HandleError(ex);
                bRes = false;
            }

            ConfirmButtonEnabled = bRes;
            return bRes;
        }
    }
}
