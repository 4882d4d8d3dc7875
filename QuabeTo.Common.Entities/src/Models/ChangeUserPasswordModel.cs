namespace QuabeTo.Common.Entities.Models
{
    /// <summary>
    /// This is the Entitiy class that would be used to request the change password functionality
    /// </summary>
    public class ChangeUserPasswordModel
    {
        /// <summary>
        /// Both the current and new password are sent so the current one can be checked before
        /// replacing it.
        /// </summary>
        public string CurrentPassword { get; set; }
        public string NewPassword { get; set; }
        public LoginModel LoginModel { get; set; }
        /// <summary>
        /// This is sent alongside the login details in the same request.
        /// </summary>
        public string CountryCode { get; set; }
    }
}
