using QuabeTo.Apps.Investor.Helpers;

namespace QuabeTo.Apps.Investor.ViewModels
{
    /// <summary>
    /// The settings tab: the signed-in user's name, initials and user name above the rows that open
    /// the settings pages.
    /// </summary>
    public class SettingsPageViewModel : BaseViewModel
    {
        private string _userNameLabel;

        public SettingsPageViewModel(BaseViewModel baseViewModel, BaseRegistrationViewModel baseRegistrationViewModel)
            : base(null)
        {
            DataStore = baseViewModel.DataStore;
            BaseRegistrationViewModel = baseRegistrationViewModel;

            Title = LocalizationResourceManager.Instance["SetupPage_01728"].ToString();
        }

        /// <summary>
        /// Holds the user's registration data; the profile page is opened with it.
        /// </summary>
        public BaseRegistrationViewModel BaseRegistrationViewModel { get; set; }

        public string UserNameLabel
        {
            get => _userNameLabel;
            set => SetProperty(ref _userNameLabel, value);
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
                if (await BaseRegistrationViewModel.LoadRESTDataAsync() && await BaseRegistrationViewModel.GetUserRegistrationDataAsync())
                {
                    UserNameLabel = Settings.Username;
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
