using QuabeTo.Apps.Investor.Helpers;
using QuabeTo.Common.Entities.Models;

namespace QuabeTo.Apps.Investor.ViewModels
{
    /// <summary>
    /// One listing of a category: the row of the listing page, its map marker and its details.
    /// The base is constructed with null.
    /// </summary>
    public class InventoryItemViewModel : BaseViewModel
    {
        private readonly InventoryListingModel _inventoryListing;

        public InventoryItemViewModel(InventoryListingModel inventoryListing) : base(null)
        {
            _inventoryListing = inventoryListing;
        }

        public int ListingId => _inventoryListing.Id;

        public decimal Latitude => _inventoryListing.Latitude;

        public decimal Longitude => _inventoryListing.Longitude;

        /// <summary>
        /// The monthly rate over a year: 0.85 a month gives "10.2 %".
        /// </summary>
        public string AnnualReturnLabel => string.Format("{0:N1} %", _inventoryListing.InterestRatePerMonth * 12);

        /// <summary>
        /// The country's name in the app's language, looked up by its code.
        /// </summary>
        public string CountryName => LocalizationResourceManager.Instance[_inventoryListing.Country.Code].ToString();

        public string CountryFlagFileName => _inventoryListing.Country.IconFileName;

        /// <summary>
        /// The picture of the country's region behind the row, e.g. region_northamerica.png.
        /// </summary>
        public string RegionImageFileName => "region_" + _inventoryListing.Country.Region.ToLower() + ".png";

        public string IndustryTypeName => _inventoryListing.IndustryType.Name;

        public string IndustryTypeImageFileName => _inventoryListing.IndustryType.IconFileName;

        public string IndustryTypeMapMarkerImageFileName => _inventoryListing.IndustryType.MapMarkerIconFileName;

        public ImageSource ThumbnailPicturePictureImageFile => Utils.GetImageFromBytes(_inventoryListing.ThumbnailPicture);

        /// <summary>
        /// Stars out of five for the share of the funding goal reached: 45,000 of 120,000 gives
        /// 1.875.
        /// </summary>
        public double Popularity => _inventoryListing.FundingGoal > 0 ? (double)(_inventoryListing.CurrentFundingReached * 5 / _inventoryListing.FundingGoal) : 0;

        /// <summary>
        /// The listing's title and where it is, e.g. "Prairie grain farm, Canada".
        /// </summary>
        public string LabelLocation => _inventoryListing.InventoryListingTextContent?.Title + ", " + CountryName;
    }
}
