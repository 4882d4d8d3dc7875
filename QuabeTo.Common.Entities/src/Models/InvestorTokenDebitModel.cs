/*
 * One pending token debit: how many tokens of one token id are held back.
 */
namespace QuabeTo.Common.Entities.Models
{


    public class InvestorTokenDebitModel
    {
        public int TokenId { get; set; }

        public decimal NumberOfTokens { get; set; }
    }
}
