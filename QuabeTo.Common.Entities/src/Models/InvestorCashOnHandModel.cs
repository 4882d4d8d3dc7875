/*
 * Pairs an investor's cash balance with its currency.
 */
namespace QuabeTo.Common.Entities.Models
{
    public class InvestorCashOnHandModel
    {
        /// <summary>
        /// InvestorFinancialsModel.TradableCash subtracts pending debits from this value.
        /// </summary>
        public decimal CashOnHand
        {
            get;
            set;
        }

        public CurrencyModel Currency { get; set; }
    }
}
