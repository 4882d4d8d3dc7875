/*
 * Records a free-text note that a sales agent writes on an inventory listing, keyed by listing and
 * agent ids, with its creation time.
 */
using System;

namespace QuabeTo.Common.Entities.DTO
{
    public class InventoryListingNoteDTO
    {
        public int Id { get; set; }

        public int InventoryListingId { get; set; }
        public InventoryListingDTO InventoryListing { get; set; }

        public int SalesAgentId { get; set; }
        public SalesAgentDTO SalesAgent { get; set; }

        public string Note { get; set; }

        public DateTime DateCreated { get; set; }
    }
}
