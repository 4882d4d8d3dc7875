namespace QuabeTo.Common.Entities.Models
{
    public class InventoryListingModel
    {
        public int Id { get; set; }

        /// <summary>
        /// 85x85 picture for this listing
        /// </summary>
        public byte[] ThumbnailPicture { get; set; }

        /// <summary>
        /// 750pix main picture for this listing.
        /// </summary>
        public byte[] MainListingPicture { get; set; }
        public byte[] SecondaryListingPicture1 { get; set; }
        public byte[] SecondaryListingPicture2 { get; set; }
        public byte[] SecondaryListingPicture3 { get; set; }

        /// <summary>
        /// This is the text content, this entity is available in multiple language, and text fields will be avaible for translation, 
        /// other than that, instead of having many URL links to images on file servers, we are aiming at a centralized database 
        /// for all types of information relating to this inventory.
        /// </summary>
        public InventoryListingTextContentModel InventoryListingTextContent { get; set; }
        /// <summary>
        /// This must be populated for the icon file names, which read IndustryType.Code.
        /// </summary>
        public IndustryTypeModel IndustryType { get; set; }
        public TokenModel Token { get; set; }

        /// <summary>
        /// It should be read as one of "Low", "Medium" or "High".
        /// </summary>
        public string RiskFactorNormalized { get; set; }
        public string InvestmentObjective { get; set; }
        /// <summary>
        /// The coordinates are decimals, presumably in degrees, used to place the industry map
        /// marker.
        /// </summary>
        public decimal Latitude { get; set; }
        public decimal Longitude { get; set; }

        /// <summary>
        /// This is a monthly rate. It is not annualized here.
        /// </summary>
        public decimal InterestRatePerMonth { get; set; }

        public int LoanTermNumberOfMonths { get; set; }

        public string CollateralTypeName { get; set; }
        public string FinancingReasonName { get; set; }

        public CurrencyModel Currency { get; set; }
        public CountryModel Country { get; set; }

        /// <summary>
        /// Both amounts are in the listing's Currency; CurrentFundingReached is not capped against
        /// FundingGoal by this model.
        /// </summary>
        public decimal FundingGoal { get; set; }
        public decimal CurrentFundingReached { get; set; }
    }
}
