/*
 * Carries a user name, a reset code and the new password.
 */
namespace QuabeTo.Common.Entities.Models
{
    public class PasswordResetModel
    {
        public string UserName { get; set; }

        public string Code { get; set; }
        public string NewPassword { get; set; }
    }
}
