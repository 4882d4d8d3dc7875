/*
 * Join row pairing one app link with one country, each held by its id next to its navigation
 * object.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace QuabeTo.Common.Entities.DTO
{
    public class AppLinksCountryDTO
    {
        public int Id { get; set; }
        public int AppLinksId { get; set; }
        public AppLinksDTO AppLinks { get; set; }
        public int CountryId { get; set; }
        public CountryDTO Country { get; set; }
    }
}
