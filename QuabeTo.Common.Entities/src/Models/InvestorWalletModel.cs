/*
 * Pairs a currency with the cash amount held in it.
 */
using Newtonsoft.Json;

namespace QuabeTo.Common.Entities.Models
{
    public class InvestorWalletModel
    {
        public CurrencyModel Currency { get; set; }
        public decimal CashAmount { get; set; }
    }
}
