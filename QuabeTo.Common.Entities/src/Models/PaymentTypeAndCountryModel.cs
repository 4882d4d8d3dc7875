/*
 * Pairs a country id with a payment type code enum value.
 */
using static QuabeTo.Common.Utils.Enums;

namespace QuabeTo.Common.Entities.Models
{
    public class PaymentTypeAndCountryModel
    {
        public int CountryId { get; set; }
        public PaymentTypeCode PaymentTypeCode { get; set; }
    }
}
