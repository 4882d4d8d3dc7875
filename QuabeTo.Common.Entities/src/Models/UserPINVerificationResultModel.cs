/*
 * Outcome of a PIN check, with the number of attempts left.
 */
namespace QuabeTo.Common.Entities.Models
{
    public class UserPINVerificationResultModel
    {
        public bool IsSuccess { get; set; }
        public int NumOfAttempsLeft { get; set; }
    }
}
