/*
 * Stores a note on an investor transaction by its id, with an optional sales agent id and a
 * creation time.
 */
using System;

namespace QuabeTo.Common.Entities.DTO
{
    public class InvestorTransactionNoteDTO
    {
        public int Id { get; set; }

        public int InvestorTransactionId { get; set; }

        public int? SalesAgentId { get; set; }

        public string Note { get; set; }

        public DateTime DateCreated { get; set; }
    }
}
