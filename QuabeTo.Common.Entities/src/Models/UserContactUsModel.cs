/*
 * Carries the message text a user sends through contact us.
 */
namespace QuabeTo.Common.Entities.Models
{
    public class UserContactUsModel
    {
        public string Message { get; set; }
    }
}
