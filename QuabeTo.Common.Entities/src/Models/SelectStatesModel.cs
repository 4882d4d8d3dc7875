/*
 * Asks for one country's states, with localized names turned off by default.
 */
namespace QuabeTo.Common.Entities.Models
{
    public class SelectStatesModel
    {
        public int CountryID { get; set; }
        public bool UseLocalizedNames { get; set; } = false;
    }
}
