/*
 * Joins one investor to one address by id, with an active flag marking whether the link is in use.
 */
namespace QuabeTo.Common.Entities.DTO
{
    public class InvestorAddressDTO
    {
        public int Id { get; set; }

        public int InvestorId { get; set; }
        public InvestorDTO Investor { get; set; }

        public int AddressId { get; set; }
        public AddressDTO Address { get; set; }

        public bool IsActive { get; set; }
    }
}
