/*
 * Stores a note a sales agent writes on a received lead; LeadReceivedDTO.LeadNotes collects these
 * notes for one lead.
 */
using System;

namespace QuabeTo.Common.Entities.DTO
{
    public class LeadNoteDTO
    {
        public int Id { get; set; }

        public int LeadId { get; set; }
        public LeadReceivedDTO Lead { get; set; }

        public int SalesAgentId { get; set; }
        public SalesAgentDTO SalesAgent { get; set; }

        public string Note { get; set; }

        public DateTime DateCreated { get; set; }
    }
}
