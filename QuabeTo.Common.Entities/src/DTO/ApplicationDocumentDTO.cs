/*
 * One document attached to a finance application: its name, URL and note, the sales agent linked
 * by id, and a timestamp.
 */
using System;
using Microsoft.AspNetCore.Identity;

namespace QuabeTo.Common.Entities.DTO
{
    public class ApplicationDocumentDTO
    {
        public int Id { get; set; }
        public int FinanceApplicationId { get; set; }
        public int SalesAgentId { get; set; }        
        public SalesAgentDTO SalesAgent { get; set; }        
        public string DocumentName { get; set; }
        public string DocumentURL { get; set; }
        public string Note { get; set; }
        public DateTime TimeStamp { get; set; }
    }
}
