/*
 * Joins a sales agent to a language by id; an agent with several languages has several rows.
 */
namespace QuabeTo.Common.Entities.DTO
{
    public class SalesAgentLanguageDTO
    {
        public int Id { get; set; }

        public int SalesAgentId { get; set; }
        public SalesAgentDTO SalesAgent { get; set; }

        public int LanguageId { get; set; }
        public LanguageDTO Language { get; set; }

    }
}
