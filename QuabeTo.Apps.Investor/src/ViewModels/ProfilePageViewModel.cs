using QuabeTo.Apps.Investor.Helpers;
using static QuabeTo.Common.Utils.Enums;

namespace QuabeTo.Apps.Investor.ViewModels
{
    /// <summary>
    /// The user's profile: names, phone number, country and address, as registered; the page saves
    /// them through the registration view model.
    /// </summary>
    public class ProfilePageViewModel : BaseViewModel
    {
        private bool _dataLoaded;

        public ProfilePageViewModel(BaseViewModel baseViewModel, BaseRegistrationViewModel baseRegistrationViewModel)
            : base(null)
        {
            DataStore = baseViewModel.DataStore;
            BaseRegistrationViewModel = baseRegistrationViewModel;

            Title = LocalizationResourceManager.Instance["SetupPage_01703"].ToString();
        }

        public BaseRegistrationViewModel BaseRegistrationViewModel { get; set; }

        /// <summary>
        /// A user who signs in with the phone number keeps it: it is the user name.
        /// </summary>
        public bool IsPhoneNumberReadOnly => BaseRegistrationViewModel.PreferedSignUpMethod == NotificationPreferenceType.SMS;

        /// <summary>
        /// Saving is offered once the profile has been loaded, so an empty form is never sent.
        /// </summary>
        public bool ConfirmButtonEnabled
        {
            get => _dataLoaded;
            set => SetProperty(ref _dataLoaded, value);
        }

        /// <summary>
        /// Loads the countries first, so that the user's country is found among them, then the
        /// user's registration data.
        /// </summary>
        public async Task<bool> LoadRESTDataAsync()
        {
            bool bRes = false;

            try
            {
                bRes = await BaseRegistrationViewModel.LoadRESTDataAsync() && await BaseRegistrationViewModel.GetUserRegistrationDataAsync();

                OnPropertyChanged(nameof(IsPhoneNumberReadOnly));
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
