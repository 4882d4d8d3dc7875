/*
 * Holds a single Count for one pairing of a lead type with a country.
 */
namespace QuabeTo.Common.Entities.DTO
{
    public class LeadStatisticsDTO
    {
        public int Id { get; set; }

        public int LeadTypeId { get; set; }
        public LeadTypeDTO LeadType { get; set; }

        public int CountryId { get; set; }
        public CountryDTO Country { get; set; }

        public int Count { get; set; }
    }
}
