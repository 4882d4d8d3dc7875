/*
 * Pairs a password with the rest of the login data.
 */
namespace QuabeTo.Common.Entities.Models
{
    public class UserLoginModel
    {
        public string Password { get; set; }
        public LoginModel LoginModel { get; set; }
    }
}
