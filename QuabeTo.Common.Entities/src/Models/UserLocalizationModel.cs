/*
 * Country code and language code chosen for a user's localization.
 */
namespace QuabeTo.Common.Entities.Models
{
    public class UserLocalizationModel
    {
        public string CountryCode { get; set; }
        public string LanguageCode { get; set; }
    }
}
