/*
 * Drives the login page: it checks the typed credentials, verifies service availability and the
 * minimum app version, signs the user in, checks account lock and device verification, and saves
 * credentials according to RememberMe. LoginAsync and AutoLoginUserAsync run these steps in the
 * same order: availability and version first, then lock and device with the token already in
 * App.AccessToken. Either one stops with false at the first failing step, leaving flags such as
 * NeedsToUpdatePopupOpen, IsSystemUnavailable or ValidateSecurityCodePopupOpen set. A separate
 * password reset path uses PasswordResetUserName, PasswordResetSecurityCode and the password held
 * by BaseRegistrationViewModel.
 */
using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Apps.Investor.Services;
using QuabeTo.Common.Entities.Models;
using QuabeTo.Common.Utils;
using static QuabeTo.Common.Utils.Enums;
using System.ComponentModel.DataAnnotations;
using System.Globalization;

namespace QuabeTo.Apps.Investor.ViewModels
{
    //
    // mainly used on login page
    //
    public class LoginViewModel : BaseViewModel
    {
        /// <summary>
        /// Supplies the new password for ResetPasswordAsync and must be assigned before that call;
        /// otherwise reading its Password throws and the reset reports FAILED.
        /// </summary>
        public BaseRegistrationViewModel BaseRegistrationViewModel { get; set; }

        private bool _rememberMe  = true;
        public bool RememberMe
        {
            get => _rememberMe;
            set => SetProperty(ref _rememberMe, value);
        }

        string _loginUserName; //can be either email or phone
        public string LoginUserName
        {
            // Recomputes IsLoginUserNameEmpty from the incoming text before storing it, so the
            // error flag follows each change; the value itself is stored without a change
            // notification.
            set
            {
                IsLoginUserNameEmpty = !UserNameTextOK(value);
                _loginUserName = value;
            }
            get
            {
                return _loginUserName;
            }
        }

        string _password;
        public string Password
        {
            set
            {
                // Uses the same rule as the user name: a password whose trimmed length is under
                // five marks IsPasswordEmpty.
                IsPasswordEmpty = !PasswordTextOK(value);
                _password = value;
            }
            get
            {
                return _password;
            }
        }

        private bool _IsLoginUserNameEmpty;
        public bool IsLoginUserNameEmpty
        {
            get => _IsLoginUserNameEmpty;
            set => SetProperty(ref _IsLoginUserNameEmpty, value);
        }

        private bool _IsPasswordEmpty;
        public bool IsPasswordEmpty
        {
            get => _IsPasswordEmpty;
            set => SetProperty(ref _IsPasswordEmpty, value);
        }

        /// <summary>
        /// Set from the login result and by ValidateUserLockStatusAndDevice; the setter stores the
        /// value without raising a change notification.
        /// </summary>
        private bool _IsAcccountLocked;
        public bool IsAcccountLocked
        {
            get => _IsAcccountLocked;
            set => _IsAcccountLocked = value;
        }

        private bool _IsSystemUnavailable;
        public bool IsSystemUnavailable
        {
            get => _IsSystemUnavailable;
            set => _IsSystemUnavailable = value;
        }

        /// <summary>
        /// VerifyCheckSystemAvailabilityAndAppVersionAsync parses this value as a decimal after
        /// removing a "Version:" prefix.
        /// </summary>
        public string AppVersion
        {
            get => Constants.AppVersion;
        }

        private bool _IsTestMode;
        public bool IsTestMode
        {
            get => _IsTestMode;
            set => SetProperty(ref _IsTestMode, value);
        }

        private string _passwordResetUserName;
        public string PasswordResetUserName
        {
            get => _passwordResetUserName;
            // Each assignment re-runs ValidatePasswordResetUserName, so
            // IsPasswordResetUserNameEmpty reflects the latest text.
            set
            {
                _passwordResetUserName = value;
                ValidatePasswordResetUserName();
            }
        }

        /// <summary>
        /// Starts true, so the reset form counts as incomplete before anything has been typed.
        /// </summary>
        private bool _isPasswordResetUserNameEmpty = true;
        public bool IsPasswordResetUserNameEmpty
        {
            get => _isPasswordResetUserNameEmpty;
            set
            {
                // The explicit OnPropertyChanged fires on every assignment, so bindings refresh
                // even when the flag did not change.
                SetProperty(ref _isPasswordResetUserNameEmpty, value);
                OnPropertyChanged(nameof(IsPasswordResetUserNameEmpty));
            }
        }

        private bool _isPasswordResetSecurityCodeEmpty = true;
        public bool IsPasswordResetSecurityCodeEmpty
        {
            get => _isPasswordResetSecurityCodeEmpty;
            set
            {
                SetProperty(ref _isPasswordResetSecurityCodeEmpty, value);
                OnPropertyChanged(nameof(IsPasswordResetSecurityCodeEmpty));
            }
        }

        private string _passwordResetSecurityCode;
        public string PasswordResetSecurityCode
        {
            get => _passwordResetSecurityCode;
            set
            {
                _passwordResetSecurityCode = value;
                ValidatePasswordResetSecurityCode();
            }
        }
        /// <summary>
        /// Returns the inverse of the flag it has just set, using the five-character trimmed
        /// minimum of UserNameTextOK.
        /// </summary>
        public bool ValidatePasswordResetUserName()
        {
            IsPasswordResetUserNameEmpty = !UserNameTextOK(_passwordResetUserName);
            if (IsPasswordResetUserNameEmpty)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// Accepts a security code once it has six or more characters after trimming; for example,
        /// " 12345 " trims to five characters and fails.
        /// </summary>
        public bool ValidatePasswordResetSecurityCode()
        {
            IsPasswordResetSecurityCodeEmpty = !PasswordResetSecurityCodeTextOK(_passwordResetSecurityCode);
            if (IsPasswordResetSecurityCodeEmpty)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        private string _passwordResetError;
        public string PasswordResetError
        {
            get => _passwordResetError;
            set => SetProperty(ref _passwordResetError, value);
        }

        private bool _workingOnPasswordReset;
        public bool WorkingOnPasswordReset
        {
            get => _workingOnPasswordReset;
            set => SetProperty(ref _workingOnPasswordReset, value);
        }

        string _quabetoLogoFileLocalizedName;
        /// <summary>
        /// Read-only; set once in the constructor from Settings.LangCode.
        /// </summary>
        public string QuabetoLogoFileLocalizedName => _quabetoLogoFileLocalizedName;

        /// <summary>
        /// Receives the code returned by the server in SendVerificationCodeAsync; it starts as an
        /// empty string rather than null.
        /// </summary>
        private string _verificationCodeGenerated = "";
        public string VerificationCodeGenerated
        {
            get => _verificationCodeGenerated;
            set
            {
                if (value != _verificationCodeGenerated)
                {
                    _verificationCodeGenerated = value;
                    OnPropertyChanged(nameof(VerificationCodeGenerated));
                }
            }
        }

        private string _verificationCodeEntered = "";
        public string VerificationCodeEntered
        {
            get => _verificationCodeEntered;
            set
            {
                if (value != _verificationCodeEntered)
                {
                    _verificationCodeEntered = value;
                    OnPropertyChanged(nameof(VerificationCodeEntered));
                }
            }
        }

        private bool _verificationCodeVerified;
        public bool VerificationCodeVerified
        {
            get => _verificationCodeVerified;
            set
            {
                if (value != _verificationCodeVerified)
                {
                    _verificationCodeVerified = value;
                    OnPropertyChanged(nameof(VerificationCodeVerified));
                }
            }
        }

        /// <summary>
        /// Opened by ValidateUserLockStatusAndDevice when the server reports the device as
        /// unverified; the setter notifies on every assignment.
        /// </summary>
        public bool _isValidateSecurityCodePopupOpen = false;
        public bool ValidateSecurityCodePopupOpen
        {
            get => _isValidateSecurityCodePopupOpen;
            set
            {
                _isValidateSecurityCodePopupOpen = value;
                OnPropertyChanged(nameof(ValidateSecurityCodePopupOpen));
            }
        }

        public string _downloadLink;
        /// <summary>
        /// Set by VerifyCheckSystemAvailabilityAndAppVersionAsync when the running version is below
        /// the server minimum; LoginAsync and AutoLoginUserAsync stop when it is true.
        /// </summary>
        public bool _isNeedsToUpdatePopupOpen = false;
        public bool NeedsToUpdatePopupOpen
        {
            get => _isNeedsToUpdatePopupOpen;
            set
            {
                _isNeedsToUpdatePopupOpen = value;
                OnPropertyChanged(nameof(NeedsToUpdatePopupOpen));
            }
        }

        public string DownloadLink
        {
            get => _downloadLink;
            set
            {
                _downloadLink = value;
                OnPropertyChanged(nameof(DownloadLink));
            }
        }

        /// <summary>
        /// Replaced as a whole from the app settings. Changes made inside the list raise no
        /// notification, because it is a plain List.
        /// </summary>
        public List<string> _allDownloadLinks = new List<string>();
        public List<string> AllDownloadLinks
        {
            get => _allDownloadLinks;
            set
            {
                _allDownloadLinks = value;
                OnPropertyChanged(nameof(AllDownloadLinks));
            }
        }


        /// <summary>
        /// Loads remembered settings through the property setters, so the empty-field flags are
        /// computed for saved values. A null or empty saved user name or password is skipped, which
        /// leaves that field null and its flag false until ValidateModelData runs.
        /// </summary>
        public LoginViewModel(BaseViewModel baseViewModel) : base(null)
        {
            DataStore = baseViewModel.DataStore;
            Title = LocalizationResourceManager.Instance[nameof(Investor.Resources.Localization.AppResources.LoginPage_00200)].ToString();

            RememberMe = Settings.RememberMe;

            if (!string.IsNullOrEmpty(Settings.Username))
            {
                LoginUserName = Settings.Username;
            }

            if (!string.IsNullOrEmpty(Settings.Password))
            {
                Password = Settings.Password;
            }

            // pick the image for current UI culture to display
            _quabetoLogoFileLocalizedName = "home_page_logo.png";
            // Only the language codes "zh-Hans" and "zh-Hant" switch to the _cn logo; any other or
            // missing language code keeps the default file.
            if (!string.IsNullOrEmpty(Settings.LangCode))
            {
                if (Settings.LangCode == "zh-Hans" || Settings.LangCode == "zh-Hant")
                {
                    _quabetoLogoFileLocalizedName = "home_page_logo_cn.png";
                }
            }
        }

        /// <summary>
        /// Returns true only when the fields validate, the service is available at a supported
        /// version, the server accepts the credentials, and the account is unlocked on a verified
        /// device. Any exception goes to Utils.HandleError and gives false. This includes a null
        /// ReturnedData from the login call, where reading IsSuccessfullLogon throws.
        /// </summary>
        public async Task<bool> LoginAsync()
        {
            bool bRes = false;

            if (ValidateModelData() == false)
            {
                ShowBusyIndicator = false;
                return false;
            }

            try
            {
                ShowBusyIndicator = true;

                // Cleans non-email input with CleanPhoneNumber and trims email input, then writes
                // the result back to LoginUserName so the same form is both sent and later saved.
                if (!Common.Utils.Helpers.IsEmail(LoginUserName))
                {
                    LoginUserName = Common.Utils.Helpers.CleanPhoneNumber(LoginUserName);
                }
                else //email
                {
                    LoginUserName = LoginUserName.Trim();
                }

                // now we are using cascased login
                if (await VerifyCheckSystemAvailabilityAndAppVersionAsync() == false || NeedsToUpdatePopupOpen == true)
                {
                    ShowBusyIndicator = false;
                    return false;
                }

                UserLoginModel userLoginModel = new UserLoginModel();
                userLoginModel.Password = Password;
                userLoginModel.LoginModel = new LoginModel();
                userLoginModel.LoginModel.UserName = LoginUserName;
                userLoginModel.LoginModel.AutomatedLogin = false;
                userLoginModel.LoginModel.UserDeviceInfo = App.UserDeviceInfo;
                userLoginModel.LoginModel.IPNumber = App.IPNumber;
                userLoginModel.LoginModel.AppVersion = Constants.AppVersion;
                userLoginModel.LoginModel.TargetSystem = TargetSystem.App;


                APIResult<LoginResult> apiResult_LoginProcess = await DataStore.LoginAsync(userLoginModel);
                LoginResult loginResult = apiResult_LoginProcess.ReturnedData;

                if (loginResult.IsSuccessfullLogon)
                {
                    App.AccessToken = loginResult.AccessToken;  // need to go in for next verification

                    // may have changed locked status and devices verified
                    if (await ValidateUserLockStatusAndDevice() == false)
                    {
                        ShowBusyIndicator = false;
                        return false;
                    }

                    // The result is fixed as true here. The country lookup that follows only fills
                    // Settings.CountryCode and the culture; a failed check there does not change
                    // the result, but an exception does, through the catch.
                    bRes = true;

                    // if no CountryCode found in settings, try to get them from the side
                    if (string.IsNullOrEmpty(Settings.CountryCode))
                    {
                        APIResult<CustomerInfoModel> operationResultCustInfo = await DataStore.GetUserInfoAsync(App.UserDeviceInfo);
                        if (await CheckWebAPIResponse(operationResultCustInfo.Response))
                        {
                            if (operationResultCustInfo.ReturnedData != null)
                            {
                                Settings.CountryCode = operationResultCustInfo.ReturnedData.Country.Code;
                                App.SetCulture(operationResultCustInfo.ReturnedData.LangCode);
                            }
                        }
                    }

                    // With RememberMe set, the token, user name and password are stored in
                    // Settings. Otherwise user settings are cleared first and only the user name
                    // is written back.
                    if (RememberMe)
                    {
                        Settings.AccessToken = loginResult.AccessToken;
                        Settings.RememberMe = true;
                        Settings.Username = LoginUserName;
                        Settings.Password = Password;
                    }
                    else
                    {
                        App.ClearUserSettingsData();
                        Settings.Username = LoginUserName;  // we alwasy keep this regardless
                    }
                }
                else
                {
                    IsAcccountLocked = loginResult.IsAcccountLocked;
                    IsSystemUnavailable = loginResult.IsSystemUnavailable;
                }
            }
            catch (Exception ex)
            {
                Utils.HandleError(ex);
                bRes = false;
            }

            ShowBusyIndicator = false;

            return bRes;
        }

        /// <summary>
        /// Reuses a token already in App.AccessToken and returns false at once when there is none.
        /// After the same availability and lock/device checks as LoginAsync, it records an
        /// automated login attempt and returns whether that call passed CheckWebAPIResponse. There
        /// is no try block here, so an exception from RecordAppLoginAttemptAsync reaches the
        /// caller.
        /// </summary>
        public async Task<bool> AutoLoginUserAsync()
        {
            bool bRes = false;

            if (string.IsNullOrEmpty(App.AccessToken))
            {
                ShowBusyIndicator = false;
                return bRes;        // user not login previously
            }

            ShowBusyIndicator = true;

            // now we are using cascased login
            if (await VerifyCheckSystemAvailabilityAndAppVersionAsync() == false || NeedsToUpdatePopupOpen == true)
            {
                ShowBusyIndicator = false;
                return false;
            }

            // may have changed locked status and devices verified
            if (await ValidateUserLockStatusAndDevice() == false)
            {
                ShowBusyIndicator = false;
                return false;
            }

            UserLoginAttemptModel userLoginAttemptModel = new UserLoginAttemptModel();
            userLoginAttemptModel.LoginSuccessful = true;
            userLoginAttemptModel.CountryCode = Settings.CountryCode;
            userLoginAttemptModel.LoginModel = new LoginModel();
            userLoginAttemptModel.LoginModel.AutomatedLogin = true;
            userLoginAttemptModel.LoginModel.UserDeviceInfo = App.UserDeviceInfo;
            userLoginAttemptModel.LoginModel.IPNumber = App.IPNumber;
            userLoginAttemptModel.LoginModel.AppVersion = Constants.AppVersion;
            userLoginAttemptModel.LoginModel.TargetSystem = TargetSystem.App;

            APIResult<int> apiResult_LoginProcess = await DataStore.RecordAppLoginAttemptAsync(userLoginAttemptModel);
            bRes = await CheckWebAPIResponse(apiResult_LoginProcess.Response);

            ShowBusyIndicator = false;

            return bRes;
        }


        /// <summary>
        /// Returns true only when the user info call succeeds, data is present, the account is not
        /// locked and the device is verified. For an unverified device, it requests a verification
        /// code using the customer's contact details and opens the security code popup. It then
        /// returns false, so both login methods return false while the popup is open.
        /// </summary>
        private async Task<bool> ValidateUserLockStatusAndDevice()
        {
            bool bRes = false;

            try
            {
                APIResult<CustomerInfoModel> operationResult = await DataStore.GetUserInfoAsync(App.UserDeviceInfo);
                if (await CheckWebAPIResponse(operationResult.Response))
                {
                    if (operationResult.ReturnedData == null)
                    {
                        return bRes;
                    }

                    CustomerInfoModel customerInfoModel = operationResult.ReturnedData;
                    // Set before the branch, so a locked account leaves IsAcccountLocked true and
                    // falls through to return false.
                    IsAcccountLocked = customerInfoModel.AccountLocked;
                    if (IsAcccountLocked == false)
                    {

                        // check locked status
                        {
                            // this is new Device so popup validation page and send verification code
                            if (customerInfoModel.DeviceVerified == false)
                            {
                                RequestVerificationCodeModel requestVerificationCodeModel = new RequestVerificationCodeModel();

                                requestVerificationCodeModel.Email = customerInfoModel.Email;
                                requestVerificationCodeModel.FullPhoneNumber = customerInfoModel.Phone;
                                requestVerificationCodeModel.LangCode = customerInfoModel.LangCode;
                                requestVerificationCodeModel.FirstName = customerInfoModel.FirstName;
                                requestVerificationCodeModel.DeviceInfo = App.UserDeviceInfo;
                                requestVerificationCodeModel.AppVersion = Constants.AppVersion;
                                requestVerificationCodeModel.IPNumber = App.IPNumber;
                                requestVerificationCodeModel.NotificationPreferenceType = customerInfoModel.NotificationPreferenceType;
                                requestVerificationCodeModel.CountryCode = Settings.CountryCode;

                                await SendVerificationCodeAsync(requestVerificationCodeModel);

                                ShowBusyIndicator = false;
                                ValidateSecurityCodePopupOpen = true;

                                return bRes;        // bRes == false
                            }

                            bRes = true;
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                Utils.HandleError(ex);
                bRes = false;
            }
            return bRes;
        }

        /// <summary>
        /// On success, stores the server's code in VerificationCodeGenerated and clears
        /// VerificationCodeEntered, so earlier input does not carry over to the new code. A failed
        /// response, null data or an exception returns false and leaves the previous code in place.
        /// </summary>
        public async Task<bool> SendVerificationCodeAsync(RequestVerificationCodeModel requestVerificationCodeModel)
        {
            bool bRes = false;

            try
            {
                APIResult<string> operationResult = await DataStore.GetVerificationCodeAsync(requestVerificationCodeModel);
                if (await CheckWebAPIResponse(operationResult.Response))
                {
                    if (operationResult.ReturnedData != null)
                    {
                        VerificationCodeGenerated = operationResult.ReturnedData;
                        VerificationCodeEntered = "";
                        bRes = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Utils.HandleError(ex);
                bRes = false;
            }

            return bRes;
        }

        /// <summary>
        /// Sends the device info, IP number, app version and saved country to the server. The
        /// result is whatever CheckWebAPIResponse reports, or false on an exception.
        /// </summary>
        public async Task<bool> RegisterUserLoginDeviceAsync(string deviceID)
        {
            bool b = false;

            try
            {
                RegisterUserDeviceModel registerUserDeviceModel = new();
                registerUserDeviceModel.DeviceInfo = App.UserDeviceInfo;
                registerUserDeviceModel.AppVersion = Constants.AppVersion;
                registerUserDeviceModel.IPNumber = App.IPNumber;
                registerUserDeviceModel.CountryCode = Settings.CountryCode;

                APIResult<int> operationResult = await DataStore.RegisterUserLoginDeviceAsync(registerUserDeviceModel);
                b = await CheckWebAPIResponse(operationResult.Response);
            }
            catch (Exception ex)
            {
                Utils.HandleError(ex);
                b = false;
            }

            return b;
        }

        /// <summary>
        /// Loads app settings for the saved country code, falling back to "CA" when none is saved.
        /// </summary>
        public async Task<bool> VerifyCheckSystemAvailabilityAndAppVersionAsync()
        {
            bool bRes = false;

            try
            {
                APIResult<AppSettingsModel> operationResult0 = await DataStore.GetAppSettingsAsync(!string.IsNullOrEmpty(Settings.CountryCode) ? Settings.CountryCode : "CA");
                if (await CheckWebAPIResponse(operationResult0.Response))
                {
                    if (operationResult0.ReturnedData != null)
                    {
                        AppSettingsModel appSettingsModel = operationResult0.ReturnedData;

                        // Both versions are parsed as invariant decimals and compared numerically.
                        // For example, with AppVersion "Version: 3.1" and a minimum of "3.0", 3.1
                        // < 3.0 is false, so no update popup opens. A value that is not a decimal
                        // throws FormatException, which the catch turns into false.
                        decimal currentAppVersion = decimal.Parse(AppVersion.Replace("Version:", "").Trim(), CultureInfo.InvariantCulture);
                        decimal minRequiredVersion = decimal.Parse(appSettingsModel.MinimumSupportedVersion!.Trim(), CultureInfo.InvariantCulture);

                        NeedsToUpdatePopupOpen = currentAppVersion < minRequiredVersion;

                        DownloadLink = appSettingsModel.HomeRegionDownloadLink;
                        AllDownloadLinks = appSettingsModel.AllDownloadLinks.ToList();

                        IsTestMode = appSettingsModel.IsTestMode;
                        // When an update is needed, the method still returns true and the callers
                        // stop on NeedsToUpdatePopupOpen. Otherwise the result becomes false when
                        // the service is paused.
                        bRes = true;

                        if (NeedsToUpdatePopupOpen == false)
                        {
                            bRes = !appSettingsModel.IsServicePaused;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utils.HandleError(ex);
                bRes = false;
            }

            // Set on every path, so a failed settings request, a parse error or a paused service
            // each leave IsSystemUnavailable true.
            IsSystemUnavailable = !bRes;

            return bRes;
        }

        /// <summary>
        /// Sends PasswordResetUserName to the server and returns the server's result code; a failed
        /// response or an exception returns FAILED.
        /// </summary>
        public async Task<ResetPasswordRequestResultCode> HandleForgotPasswordAsync()
        {
            ResetPasswordRequestResultCode resCode = ResetPasswordRequestResultCode.FAILED;

            try
            {
                ShowBusyIndicator = true;

                APIResult<ResetPasswordRequestResultCode> apiResult = await DataStore.HandleForgotPasswordAsync(PasswordResetUserName);
                if (await CheckWebAPIResponse(apiResult.Response))
                {
                    resCode = apiResult.ReturnedData;
                }
            }
            catch (Exception ex)
            {
                Utils.HandleError(ex);
                resCode = ResetPasswordRequestResultCode.FAILED;
            }

            ShowBusyIndicator = false;

            return resCode;
        }


        /// <summary>
        /// Combines the reset user name, the entered security code and
        /// BaseRegistrationViewModel.Password into one request, with the same result handling as
        /// HandleForgotPasswordAsync.
        /// </summary>
        public async Task<ResetPasswordRequestResultCode> ResetPasswordAsync()
        {
            ResetPasswordRequestResultCode resCode = ResetPasswordRequestResultCode.FAILED;

            try
            {
                ShowBusyIndicator = true;

                PasswordResetModel passwordResetModel = new PasswordResetModel();
                passwordResetModel.UserName = PasswordResetUserName;
                passwordResetModel.Code = PasswordResetSecurityCode;
                passwordResetModel.NewPassword = BaseRegistrationViewModel.Password;

                APIResult<ResetPasswordRequestResultCode> apiResult = await DataStore.ResetPasswordAsync(passwordResetModel);
                if (await CheckWebAPIResponse(apiResult.Response))
                {
                    resCode = apiResult.ReturnedData;
                }
            }
            catch (Exception ex)
            {
                Utils.HandleError(ex);
                resCode = ResetPasswordRequestResultCode.FAILED;
            }

            ShowBusyIndicator = false;

            return resCode;
        }

        /// <summary>
        /// Returns the server's availability flag; a failed response or an exception gives false.
        /// IsSystemUnavailable is set again after the try, so it is updated on every path.
        /// </summary>
        public async Task<bool> VerifySytemAvailable()
        {
            bool bRes = false;

            try
            {
                APIResult<bool> operationResult = await DataStore.GetSystemAvailabilityAsync();
                if (await CheckWebAPIResponse(operationResult.Response))
                {
                    bRes = operationResult.ReturnedData;
                    IsSystemUnavailable = !bRes;
                }
            }
            catch (Exception ex)
            {
                Utils.HandleError(ex);
                bRes = false;
            }

            IsSystemUnavailable = !bRes;

            return bRes;
        }

        //
        // check to see if the given username is in the proper format
        //
        public bool UserNameTextOK(string sText)
        {
            if (string.IsNullOrEmpty(sText) || sText.Trim().Length < 5) // can be email or phone
            {
                return false;
            }

            return true;
        }

        public bool PasswordResetSecurityCodeTextOK(string sText)
        {
            if (string.IsNullOrEmpty(sText) || sText.Trim().Length < 6)
            {
                return false;
            }

            return true;
        }

        //
        // check to see if the given password is in the proper format
        //
        public bool PasswordTextOK(string sText)
        {
            if (string.IsNullOrEmpty(sText) || sText.Trim().Length < 5)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Re-evaluates both flags from the current values, so fields never typed into, which are
        /// still null, are flagged before LoginAsync goes on.
        /// </summary>
        public bool ValidateModelData()
        {
            IsLoginUserNameEmpty = !UserNameTextOK(LoginUserName);
            IsPasswordEmpty = !PasswordTextOK(Password);

            if (IsLoginUserNameEmpty || IsPasswordEmpty)
            {
                return false;
            }

            return true;
        }
    }
}
