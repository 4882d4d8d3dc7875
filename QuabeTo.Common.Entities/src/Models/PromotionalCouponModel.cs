/*
 * Carries a coupon code together with a country id.
 */
namespace QuabeTo.Common.Entities.Models
{
    public class PromotionalCouponModel
    {
        public string Code { get; set; }
        public int CountryID { get; set; }
    }

}
