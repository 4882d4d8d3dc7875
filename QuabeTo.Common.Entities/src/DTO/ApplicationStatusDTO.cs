/*
 * One status entry for a finance application: the status type and the sales agent, each by id with
 * its navigation object, plus a timestamp and a note.
 */
using System;
using Microsoft.AspNetCore.Identity;

namespace QuabeTo.Common.Entities.DTO
{
    public class ApplicationStatusDTO
    {
        public int Id { get; set; }
        public int FinanceApplicationId { get; set; }
        public int ApplicationStatusTypeId { get; set; }
        public ApplicationStatusTypeDTO ApplicationStatusType { get; set; }
        public int SalesAgentId { get; set; }        
        public SalesAgentDTO SalesAgent { get; set; }        
        public DateTime TimeStamp { get; set; }
        public string Note { get; set; }
    }
}
