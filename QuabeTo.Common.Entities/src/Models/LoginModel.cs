/*
 * Login request data: user name, automated-login flag, device info, IP number, app version and
 * target system.
 */
using static QuabeTo.Common.Utils.Enums;

namespace QuabeTo.Common.Entities.Models
{
    public class LoginModel
    {
        public string UserName { get; set; }
        public bool AutomatedLogin { get; set; }
        public UserDeviceInfoModel UserDeviceInfo { get; set; }
        public string IPNumber { get; set; }
        public string AppVersion { get; set; }
        public TargetSystem TargetSystem { get; set; }
    }
}
