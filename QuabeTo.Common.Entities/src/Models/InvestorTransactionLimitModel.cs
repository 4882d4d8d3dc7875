using Newtonsoft.Json;
using QuabeTo.Common.Entities.DTO;

namespace QuabeTo.Common.Entities.Models
{
    public class InvestorTransactionLimitModel
    {
        /// <summary>
        /// Instance of <see cref="InvestorTransactionTypeCode"/>
        /// </summary>
        public string TransactionTypeCode { get; set; }

        /// <summary>
        /// Each investor transaction limit is made with respect to the passage of different time intervals, for example, maximum cash deposit per day,
        /// maximum cash withdrawal per week, maximum cash withdrawal per month, Mmaximum token purchase per day, maximum token purchase per week,
        /// maximum token purchase per month, maximum cash transfer per day, maximum cash transfer per week, maximum cash transfer per month,
        ///  maximum .... per hour, maximum ..... per minute, etc...
        /// </summary>
        public TransactionIntervalLimitModel[] TransactionIntervalLimits { get; set; }
    }
}
