/*
 * One login attempt: a success flag, comments, the login data used and a country code.
 */
namespace QuabeTo.Common.Entities.Models
{
    public class UserLoginAttemptModel
    {
        public bool LoginSuccessful { get; set; }
        public string Comments { get; set; }

        public LoginModel LoginModel { get; set; }
        public string CountryCode { get; set; }
    }
}
