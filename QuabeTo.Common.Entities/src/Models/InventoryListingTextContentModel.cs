/*
 * Holds the translatable text of one inventory listing in one language: title, taglines and
 * detailed description.
 */
namespace QuabeTo.Common.Entities.Models
{
    public class InventoryListingTextContentModel
    {
        public int Id { get; set; }
        /// <summary>
        /// Points back to InventoryListingModel.Id, while LanguageCode says which language this
        /// text is in.
        /// </summary>
        public int InventoryListingId { get; set; }
        public string LanguageCode { get; set; }
        public string Title { get; set; }
        public string MainTagline { get; set; }
        public string DetailedDescription { get; set; }
        public string SecondaryListingPicture1Tagline { get; set; }
        public string SecondaryListingPicture2Tagline { get; set; }
        public string SecondaryListingPicture3Tagline { get; set; }
    }
}
