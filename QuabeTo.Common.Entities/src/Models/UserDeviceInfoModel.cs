namespace QuabeTo.Common.Entities.Models
{
    /// <summary>
    /// The device the app runs on, sent with sign-in, registration and transactions.
    /// </summary>
    public class UserDeviceInfoModel
    {
        public string Model { get; set; }
        public string Manufacturer { get; set; }
        public string Name { get; set; }
        public string Version { get; set; }
        public string Platform { get; set; }
        public string Idiom { get; set; }
        public string DeviceType { get; set; }
        public string DeviceID { get; set; }
    }
}
