/*
 * Registration outcome code plus a count of completed transfers.
 */
using static QuabeTo.Common.Utils.Enums;

namespace QuabeTo.Common.Entities.Models
{
    public class RegistrationResultModel
    {
        public UserRegistrationResultCode UserRegistrationResultCode { get; set; }
        public int NumOfTransfersCompleted { get; set; }
    }
}
