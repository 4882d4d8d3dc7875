/*
 * Inputs for a fee lookup: currency id, transaction amount, an optional token count and the
 * investor transaction type.
 */
using static QuabeTo.Common.Utils.Enums;

namespace QuabeTo.Common.Entities.Models
{
    public class TransactionFeeSelectionModel
    {
        public int CurrencyId { get; set; }
        public decimal TxAmount { get; set; }
        public decimal? NumberOfTokens { get; set; }
        public InvestorTransactionTypeCode TransactionTypeCode { get; set; }

    }
}
