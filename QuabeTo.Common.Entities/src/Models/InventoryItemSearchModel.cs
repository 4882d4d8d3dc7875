/*
 * Asks for one inventory listing by id, with the language for its text.
 */
namespace QuabeTo.Common.Entities.Models
{
    public class InventoryItemSearchModel
    {
        public int ListingId { get; set; }
        public string LangCode { get; set; }
    }
}
