namespace QuabeTo.Common.Entities.Models
{
    public class IndustryInventoryModel
    {
        /// <summary>
        /// Aimed to represent an index.
        /// </summary>
        public IndustryTypeModel IndustryType { get; set; }
        /// <summary>
        /// Aimed to represent an index.
        /// </summary>
        public TokenModel Token { get; set; }
        /// <summary>
        /// This is the count of listings for the given industry and token pair.
        /// </summary>
        public int InventoryCount { get; set; }
    }
}
