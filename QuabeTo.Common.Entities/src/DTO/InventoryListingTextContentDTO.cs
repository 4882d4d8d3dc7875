/*
 * Holds the text shown for an inventory listing in one language: a title, a main tagline, a
 * detailed description and a tagline for each of the three secondary pictures.
 */
namespace QuabeTo.Common.Entities.DTO
{
    public class InventoryListingTextContentDTO
    {
        public int Id { get; set; }

        public int InventoryListingId { get; set; }
        public InventoryListingDTO InventoryListing { get; set; }

        public int LanguageId { get; set; }
        public LanguageDTO Language { get; set; }

        public string Title { get; set; }
        public string MainTagline { get; set; }
        public string DetailedDescription { get; set; }
        /// <summary>
        /// Each tagline pairs with the SecondaryListingPicture of the same number on
        /// InventoryListingDTO.
        /// </summary>
        public string SecondaryListingPicture1Tagline { get; set; }
        public string SecondaryListingPicture2Tagline { get; set; }
        public string SecondaryListingPicture3Tagline { get; set; }

        public bool IsActive { get; set; }
    }
}
