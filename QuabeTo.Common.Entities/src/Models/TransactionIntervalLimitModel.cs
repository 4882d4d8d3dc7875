/*
 * Limit for one context and interval type, holding the maximum, the amount reached so far and the
 * remainder between them. It also has display labels that JSON serialization skips.
 */
using Newtonsoft.Json;
using QuabeTo.Common.Utils;
using static QuabeTo.Common.Utils.Enums;
using System;

namespace QuabeTo.Common.Entities.Models
{
    public class TransactionIntervalLimitModel
    {
        public string ContexTypeCode { get; set; }
        public string IntervalTypeCode { get; set; }
        public decimal MaxAmount { get; set; }
        public decimal AmountReachedSofar { get; set; }

        public decimal RemainingAmount
        {
            get
            {
                // Can go negative when the reached amount passes the maximum; for example, a
                // maximum of 100 with 130 reached gives -30.
                return this.MaxAmount - this.AmountReachedSofar;
            }
        }

        [JsonIgnore]
        public string MaxAmounttLabel
        {
            get
            {
                // Money (FUNDS) limits format as US dollars; other contexts as plain grouped whole
                // numbers, e.g. 12345.6 shows "12,346".
                if (this.ContexTypeCode == TransactionContexTypeCode.FUNDS.ToString())
                    return Helpers.FormatForUSD(this.MaxAmount);
                else
                    return String.Format("{0:#,#0}", this.MaxAmount);
            }
        }

        [JsonIgnore]
        public string RemainingAmountLabel
        {
            get
            {
                // The code string must match the enum name FUNDS exactly. The label clamps at
                // zero, so the -30 case shows the formatted 0 while RemainingAmount itself stays
                // negative.
                if (this.ContexTypeCode == TransactionContexTypeCode.FUNDS.ToString())
                    return Helpers.FormatForUSD(Math.Max(this.RemainingAmount, 0));
                else
                    return String.Format("{0:#,#0}", Math.Max(this.RemainingAmount, 0));
            }
        }
    }
}
