using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuabeTo.Common.Entities.DTO
{
    /// <summary>
    /// A public listing, optionally backed by a finance application. Pictures are stored inline as
    /// byte arrays.
    /// </summary>
    public class InventoryListingDTO
    {
        public int Id { get; set; }

        /// <summary>
        /// Nullable, so a listing can exist without an application.
        /// </summary>
        public int? FinanceApplicationId { get; set; }
        public FinanceApplicationDTO FinanceApplication { get; set; }

        /// <summary>
        /// Thumbnail picture used for list wview
        /// </summary>
        public byte[] ThumbnailPicture { get; set; }

        /// <summary>
        /// Thumbnail picture used for main list view
        /// </summary>
        public byte[] MainListingPicture { get; set; }

        /// <summary>
        /// Thumbnail picture used for detailed list view
        /// </summary>
        public byte[] SecondaryListingPicture1 { get; set; }

        /// <summary>
        /// Thumbnail picture used for detailed list view
        /// </summary>
        public byte[] SecondaryListingPicture2 { get; set; }

        /// <summary>
        /// Thumbnail picture used for detailed list view
        /// </summary>
        public byte[] SecondaryListingPicture3 { get; set; }

        public string InvestmentObjective { get; set; }

        /// <summary>
        /// Eight digits with six decimals leaves two integer digits, which covers ±90. Longitude
        /// needs three, for ±180.
        /// </summary>
        [Column(TypeName = "decimal(8,6)")]
        public decimal Latitude { get; set; }

        [Column(TypeName = "decimal(9,6)")]
        public decimal Longitude { get; set; }

        public DateTime LastUpdated { get; set; }
        public DateTime DateCreated { get; set; }

        public bool IsActive { get; set; }

        /// <summary>
        /// CA regulation - An issuer must keep listing data available to investors for a minimum of 24 months from the date of the listing.
        /// </summary>
        public bool IsDeleted { get; set; }
    }
}
