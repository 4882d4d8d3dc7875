// Stand-in for the backend web API: sign-in, devices, codes, password reset, registration and
// profile, app settings, corporate info, support requests and the event log.
using QuabeTo.Common.Entities.Models;
using QuabeTo.Common.Utils;
using static QuabeTo.Common.Utils.Enums;

namespace QuabeTo.Stubs.ApiServer;

public sealed partial class Backend
{
    // ---- app settings and availability ----

    public IResult GetAppSettings(string countryCode)
    {
        var s = _seed.AppSettings;
        var home = s.DownloadLinks.FirstOrDefault(l => string.Equals(l.CountryCode, countryCode, StringComparison.OrdinalIgnoreCase))
                   ?? s.DownloadLinks.FirstOrDefault(l => l.CountryCode == null);
        return Ok(new AppSettingsModel
        {
            IsServicePaused = s.IsServicePaused,
            MinimumSupportedVersion = s.MinimumSupportedVersion,
            HomeRegionDownloadLink = home?.DownloadLink,
            AllDownloadLinks = s.DownloadLinks.Select(l => l.DownloadLink).Distinct().ToArray(),
            DisplayInventoryDetails = s.DisplayInventoryDetails,
            IsTestMode = s.IsTestMode
        });
    }

    public IResult GetSystemAvailability() => Ok(!_seed.AppSettings.IsServicePaused);

    /// <summary>Test-only: pauses the service or raises the minimum supported version.</summary>
    public IResult SetAppSettings(AppSettingsModel m)
    {
        _seed.AppSettings.IsServicePaused = m.IsServicePaused;
        if (!string.IsNullOrEmpty(m.MinimumSupportedVersion))
            _seed.AppSettings.MinimumSupportedVersion = m.MinimumSupportedVersion;
        return GetAppSettings(null);
    }

    // ---- sign-in ----

    public IResult Login(UserLoginModel m)
    {
        var result = new LoginResult();
        if (_seed.AppSettings.IsServicePaused)
        {
            result.IsSystemUnavailable = true;
            return Ok(result);
        }
        var user = FindUser(m?.LoginModel?.UserName);
        if (user == null)
            return Ok(result);
        if (user.Locked)
        {
            result.IsAcccountLocked = true;
            return Ok(result);
        }
        if (user.Password != m.Password)
        {
            user.LoginFailures++;
            user.Locked = user.LoginFailures >= _seed.FailureLocks.MaxLoginFailures;
            result.IsAcccountLocked = user.Locked;
            return Ok(result);
        }
        user.LoginFailures = 0;
        user.LastLogin = DateTime.UtcNow;
        result.IsSuccessfullLogon = true;
        result.AccessToken = IssueToken(user);
        return Ok(result);
    }

    public IResult GetUserInfo(User user, UserDeviceInfoModel device)
    {
        var country = CountryModel(user.CountryId);
        return Ok(new CustomerInfoModel
        {
            FirstName = user.FirstName,
            LastName = user.LastName,
            FullName = Helpers.GetFullName(user.FirstName, user.LastName, country?.CultureInfo),
            LastLogin = user.LastLogin,
            DeviceVerified = device?.DeviceID != null && user.Devices.Contains(device.DeviceID),
            AccountLocked = user.Locked,
            Address = AddressModel(Mine(_addresses, user, user.PrimaryAddressId), user),
            Country = country,
            Email = user.Email,
            Phone = FullPhone(user.CountryId, user.PhoneNumber),
            LangCode = user.LanguageCode,
            NotificationPreferenceType = user.NotificationPreferenceType
        });
    }

    public IResult GetVerificationCode(RequestVerificationCodeModel m)
    {
        var to = m == null ? null : MessageAddress(m.NotificationPreferenceType, m.Email, m.FullPhoneNumber);
        if (string.IsNullOrWhiteSpace(to))
            return Refuse("No e-mail or phone number to send the code to.");
        var code = NewCode(5);
        Send(to, $"Your verification code is {code}");
        return Ok(code);
    }

    public IResult RegisterLoginDevice(User user, RegisterUserDeviceModel m)
    {
        if (string.IsNullOrEmpty(m?.DeviceInfo?.DeviceID))
            return Refuse("No device id.");
        user.Devices.Add(m.DeviceInfo.DeviceID);
        return Ok(user.Devices.Count);
    }

    public IResult RecordLoginAttempt(User user, UserLoginAttemptModel m)
    {
        _loginAttempts.Add(m);
        if (m?.LoginSuccessful == true)
            user.LastLogin = DateTime.UtcNow;
        return Ok(_loginAttempts.Count);
    }

    // ---- forgotten password ----

    public IResult HandleForgotPassword(string userName)
    {
        var user = FindUser(userName);
        if (user == null)
            return Ok(ResetPasswordRequestResultCode.USER_DOESNT_EXIST);
        if (user.Locked)
            return Ok(ResetPasswordRequestResultCode.ACCOUNT_CURRENTLY_LOCKED);
        user.ResetCode = NewCode(6);
        user.ResetCodeExpires = DateTime.UtcNow.AddMinutes(_seed.FailureLocks.ResetCodeMinutes);
        Send(MessageAddress(user.NotificationPreferenceType, user.Email, FullPhone(user.CountryId, user.PhoneNumber)),
             $"Your password reset code is {user.ResetCode}");
        return Ok(ResetPasswordRequestResultCode.OK);
    }

    public IResult ResetPassword(PasswordResetModel m)
    {
        var user = FindUser(m?.UserName);
        if (user == null)
            return Ok(ResetPasswordRequestResultCode.USER_DOESNT_EXIST);
        if (user.ResetCode == null || m.Code?.Trim() != user.ResetCode)
            return Ok(ResetPasswordRequestResultCode.INVALID_CODE);
        if (DateTime.UtcNow > user.ResetCodeExpires)
            return Ok(ResetPasswordRequestResultCode.CODE_EXPIRED);
        if (!PasswordFollowsRules(m.NewPassword))
            return Ok(ResetPasswordRequestResultCode.FAILED);
        user.Password = m.NewPassword;
        user.ResetCode = null;
        user.Locked = false;
        user.LoginFailures = 0;
        RevokeTokens(user);
        return Ok(ResetPasswordRequestResultCode.OK);
    }

    // ---- registration ----

    public IResult GetRegistrationProcessData() => Ok(new RegistrationProcessDataModel
    {
        Countries = _seed.Countries.Select(CountryModel).ToList(),
        Languages = _seed.Languages,
        RegistrationAddressRequiredInCountries = _seed.Countries.Where(c => c.RegistrationAddressRequired).Select(CountryModel).ToList()
    });

    public IResult GetStatesForCountry(SelectStatesModel m)
    {
        var states = SeedCountry(m?.CountryID ?? 0)?.States ?? new List<StateModel>();
        return Ok(states.OrderBy(s => m.UseLocalizedNames ? s.LocalizedName : s.Name).ToList());
    }

    public IResult RegisterUser(ApplicationUserRegistrationModel m)
    {
        var fail = new RegistrationResultModel { UserRegistrationResultCode = UserRegistrationResultCode.FAILED };
        var country = SeedCountry(m?.CountryId ?? 0);
        if (country == null || string.IsNullOrWhiteSpace(m.UserName) || string.IsNullOrWhiteSpace(m.FirstName)
            || string.IsNullOrWhiteSpace(m.LastName) || m.PIN?.Length != 4 || !m.PIN.All(char.IsDigit)
            || !PasswordFollowsRules(m.Password) || m.Password != m.ConfirmPassword)
            return Ok(fail);
        if (m.NotificationPreferenceType == NotificationPreferenceType.Email ? !Helpers.IsEmail(m.Email) : string.IsNullOrWhiteSpace(m.PhoneNumber))
            return Ok(fail);
        if ((country.RegistrationAddressRequired || m.Address != null) && !AddressIsComplete(m.Address))
            return Ok(fail);

        var fullPhone = FullPhone(country.Id, m.PhoneNumber);
        if (FindUser(m.UserName) != null
            || (!string.IsNullOrWhiteSpace(m.Email) && FindUser(m.Email) != null)
            || (fullPhone.Length > 0 && FindUser(fullPhone) != null))
            return Ok(new RegistrationResultModel { UserRegistrationResultCode = UserRegistrationResultCode.USER_ALREADY_EXIST });

        var user = new User
        {
            Id = Guid.NewGuid().ToString(),
            UserName = m.UserName.Trim(),
            Email = m.Email?.Trim(),
            PhoneNumber = Helpers.CleanPhoneNumber(m.PhoneNumber),
            CountryId = country.Id,
            FirstName = m.FirstName.Trim(),
            LastName = m.LastName.Trim(),
            Password = m.Password,
            PIN = m.PIN,
            LanguageCode = m.LanguageCode,
            NotificationPreferenceType = m.NotificationPreferenceType
        };
        if (!string.IsNullOrEmpty(m.DeviceInfo?.DeviceID))
            user.Devices.Add(m.DeviceInfo.DeviceID);
        _users.Add(user);
        if (m.Address != null)
            user.PrimaryAddressId = StoreAddress(user, m.Address).Id;

        return Ok(new RegistrationResultModel
        {
            UserRegistrationResultCode = UserRegistrationResultCode.OK,
            NumOfTransfersCompleted = CompleteWaitingTransfers(user)
        });
    }

    public IResult GetUserRegistrationData(User user)
    {
        var address = AddressModel(Mine(_addresses, user, user.PrimaryAddressId), user);
        return Ok(new ApplicationUserRegistrationModel
        {
            Id = user.Id,
            UserName = user.UserName,
            CountryId = user.CountryId,
            Country = CountryModel(user.CountryId),
            FirstName = user.FirstName,
            LastName = user.LastName,
            Email = user.Email,
            PhoneNumber = user.PhoneNumber,
            Address = address,
            LanguageCode = user.LanguageCode,
            PIN = user.PIN,
            NotificationPreferenceType = user.NotificationPreferenceType
        });
    }

    public IResult UpdateUserProfile(User user, ApplicationUserProfile m)
    {
        if (SeedCountry(m?.CountryId ?? 0) == null || string.IsNullOrWhiteSpace(m.FirstName) || string.IsNullOrWhiteSpace(m.LastName))
            return Refuse("Country, first and last name are required.");
        if (m.Address != null && !AddressIsComplete(m.Address))
            return Refuse("The address is incomplete.");
        user.CountryId = m.CountryId;
        user.FirstName = m.FirstName.Trim();
        user.LastName = m.LastName.Trim();
        if (!string.IsNullOrWhiteSpace(m.PhoneNumber))
            user.PhoneNumber = Helpers.CleanPhoneNumber(m.PhoneNumber);
        if (!string.IsNullOrEmpty(m.LanguageCode))
            user.LanguageCode = m.LanguageCode;
        if (m.Address != null)
        {
            var primary = Mine(_addresses, user, user.PrimaryAddressId);
            if (primary == null)
                user.PrimaryAddressId = StoreAddress(user, m.Address).Id;
            else
                CopyAddress(m.Address, primary);
        }
        return Ok(Helpers.GetFullName(user.FirstName, user.LastName, SeedCountry(user.CountryId).CultureInfo));
    }

    public IResult UpdateUserPassword(User user, ChangeUserPasswordModel m)
    {
        if (m?.CurrentPassword != user.Password)
            return Refuse("The current password is wrong.");
        if (!PasswordFollowsRules(m.NewPassword))
            return Refuse("The new password does not follow the rules.");
        user.Password = m.NewPassword;
        RevokeTokens(user);
        return Ok(user.UserName);
    }

    public IResult UpdateUserLanguage(User user, string languageCode)
    {
        if (!_seed.Languages.Any(l => l.Code == languageCode))
            return Refuse("Unknown language.");
        user.LanguageCode = languageCode;
        return Ok(languageCode);
    }

    // ---- corporate info, support, log ----

    public IResult GetCorporateInfo(UserLocalizationModel m)
    {
        var info = _seed.CorporateInfo;
        var lang = string.IsNullOrEmpty(m?.LanguageCode) ? "en" : m.LanguageCode;
        return Ok(new CorporateInfoModel
        {
            Link_TermsAndConditions = $"{info.Link_TermsAndConditions}?lang={lang}",
            Link_PrivacyStatement = $"{info.Link_PrivacyStatement}?lang={lang}",
            CorpWebsiteLink = info.CorpWebsiteLink,
            CorpPhoneNumber = info.CorpPhoneNumber,
            ContactPhoneNumber = info.ContactPhoneNumber,
            InfoEmail = info.InfoEmail,
            SupportEmail = info.SupportEmail,
            CorpOfficeAddresses = info.CorpOfficeAddresses.Select(a => AddressModel(a)).ToList()
        });
    }

    public IResult HandleSupportRequest(User user, UserContactUsModel m)
    {
        if (string.IsNullOrWhiteSpace(m?.Message))
            return Ok(false);
        _supportRequests.Add($"{user.UserName}: {m.Message}");
        Console.WriteLine($"[support] from {user.UserName}: {m.Message}");
        return Ok(true);
    }

    public IResult WriteEventLog(EventLogModel m)
    {
        if (m == null)
            return Refuse("No event.");
        _eventLog.Add(m);
        Console.WriteLine($"[event log] {m.EventType} from {m.UserName}: {m.Description?.Split('\n')[0]}");
        return Ok(_eventLog.Count);
    }
}
