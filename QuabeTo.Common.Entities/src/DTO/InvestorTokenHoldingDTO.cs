/*
 * Records how many units of one token an investor holds; the count is a decimal, so fractional
 * holdings fit, and DateLastModified marks the last change.
 */
using System;

namespace QuabeTo.Common.Entities.DTO
{
    public class InvestorTokenHoldingDTO
    {
        public int Id { get; set; }

        public int InvestorId { get; set; }
        public InvestorDTO Investor { get; set; }

        public int TokenId { get; set; }
        public TokenDTO Token { get; set; }

        public decimal NumberOfTokensHeld { get; set; }

        public DateTime DateLastModified { get; set; }
    }
}
