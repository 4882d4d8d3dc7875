/*
 * How many units of one token an investor holds.
 */
namespace QuabeTo.Common.Entities.Models
{
    public class InvestorTokenHoldingModel
    {
        public TokenModel Token { get; set; }

        public decimal NumberOfTokensHeld { get; set; }
    }
}
