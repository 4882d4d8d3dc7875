namespace QuabeTo.Common.Entities.Models
{
    /// <summary>
    /// The reply to a sign-in: the access token on success, else why it failed.
    /// </summary>
    public class LoginResult
    {
        public string AccessToken { get; set; }
        public bool IsSuccessfullLogon { get; set; }
        public bool IsAcccountLocked { get; set; }
        public bool IsSystemUnavailable { get; set; }
    }
}
