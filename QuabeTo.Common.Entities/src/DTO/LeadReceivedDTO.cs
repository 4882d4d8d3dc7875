/*
 * Holds one inbound lead: its type, contact reason, country, optional industry, contact person and
 * message, an optional budget in an optional currency, the source IP and its received and
 * follow-up times, plus the notes agents add and the agent who claimed it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuabeTo.Common.Entities.DTO
{
    public class LeadReceivedDTO
    {
        public int Id { get; set; }

        public int LeadTypeId { get; set; }
        public LeadTypeDTO LeadType { get; set; }

        /// <summary>
        /// The user that claimed this lead from the queue
        /// </summary>
        public int? SalesAgentId { get; set; }

        /// <summary>
        /// The user that will take this leadout of the queue
        /// </summary>
        public string OriginatedBy { get; set; }

        public int CountryId { get; set; }
        public CountryDTO Country { get; set; }

        public int ClientContactReasonTypeId { get; set; }
        public ClientContactReasonTypeDTO ClientContactReasonType { get; set; }

        public int? IndustryTypeId { get; set; }
        public IndustryTypeDTO IndustryType { get; set; }

        public string FirstName { get; set; }
        public string LastName { get; set; }

        public string Email { get; set; }

        public string Message { get; set; }

        /// <summary>
        /// Stored as decimal(18,0), so it holds whole amounts only, and is null when no budget was
        /// given.
        /// </summary>
        [Column(TypeName = "decimal(18,0)")]
        public decimal? Budget { get; set; }

        public int? CurrencyId { get; set; }
        public CurrencyDTO Currency { get; set; }

        public string SourceIP { get; set; }

        public DateTime DateReceived { get; set; }
        /// <summary>
        /// Nullable, unlike DateReceived, so a lead can exist with no follow-up time.
        /// </summary>
        public DateTime? DateLastFollowedUp { get; set; }

        public ICollection<LeadNoteDTO> LeadNotes { get; set; }

        /// <summary>
        /// Navigation for SalesAgentId above; it is left null while no agent has claimed the lead.
        /// </summary>
        public SalesAgentDTO SalesAgent { get; set; }
    }
}
