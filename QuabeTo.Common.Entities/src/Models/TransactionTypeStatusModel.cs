/*
 * Whether a transaction type is enabled, with the hours and minutes left until it unlocks.
 */
namespace QuabeTo.Common.Entities.Models
{
    public class TransactionTypeStatusModel
    {
        public bool IsEnabled { get; set; } //enabled / disabled 
        public int HoursLeftToUnlock { get; set; }
        public int MinutesLeftToUnlock { get; set; }
    }
}
