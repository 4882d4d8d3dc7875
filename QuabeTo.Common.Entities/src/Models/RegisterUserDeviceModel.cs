/*
 * Device registration data: device info, app version, IP number and country code.
 */
namespace QuabeTo.Common.Entities.Models
{
    public class RegisterUserDeviceModel
    {
        public UserDeviceInfoModel DeviceInfo { get; set; }
        public string AppVersion { get; set; }
        public string IPNumber { get; set; }
        public string CountryCode { get; set; }
    }
}
