/*
 * Filter for transactions by a number of days and a status code.
 */
namespace QuabeTo.Common.Entities.Models
{
    public class TransactionSelectionModel
    {
        public int ForNumberOfDays { get; set; }
        public string TransactionStatusCode { get; set; }
    }
}
