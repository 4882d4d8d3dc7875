/*
 * A free-text note on a finance application, with the sales agent linked by id and the creation
 * date.
 */
using System;
using Microsoft.AspNetCore.Identity;

namespace QuabeTo.Common.Entities.DTO
{
    public class ApplicationNoteDTO
    {
        public int Id { get; set; }
        public int FinanceApplicationId { get; set; }
        public int SalesAgentId { get; set; }        
        public SalesAgentDTO SalesAgent { get; set; }       
        public string Note { get; set; }
        public DateTime DateCreated { get; set; }
    }
}
