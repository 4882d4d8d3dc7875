namespace QuabeTo.Common.Entities.Models
{
    /// <summary>
    /// This is a narrower search by a single industry.
    /// </summary>
    public class InventorySearchModel2
    {
        /// <summary>
        /// Industry id used for the search
        /// </summary>
        public int IndustryId { get; set; }

        /// <summary>
        /// Language code used when displaying text on the client devices
        /// </summary>
        public string LanguageCode { get; set; }
    }
}
