/*
 * Pairs an identity name with a device ID string.
 */
namespace QuabeTo.Common.Entities.DTO
{
    public class LoginDeviceDTO
    {
        public int Id { get; set; }

        public string IdentityName { get; set; }

        public string DeviceID { get; set; }

    }
}
