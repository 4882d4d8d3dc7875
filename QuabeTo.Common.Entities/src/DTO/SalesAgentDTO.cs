using System;
using System.Collections.Generic;

namespace QuabeTo.Common.Entities.DTO
{
    /// <summary>
    /// A staff agent attached to a field office. The agent receives leads.
    /// </summary>
    public class SalesAgentDTO
    {
        public int Id { get; set; }

        public string IdentityId { get; set; }

        public int FieldOfficeId { get; set; }
        public FieldOfficeDTO FieldOffice { get; set; }

        public int EmployeeNumber { get; set; }

        /// <summary>
        /// If true then agent's fields are visible by admin, public or registered users when a query is made
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// If true, the Queue manager will send this agent's id to the client with a request object
        /// so that the agent handling the request receives notification
        /// </summary>
        public bool ReceiveRequests { get; set; }

        /// <summary>
        /// The client resets ReceiveRequests when the payload is delivered
        /// </summary>
        public DateTime? LastRequestReceived { get; set; }

        public ICollection<LeadReceivedDTO> LeadsReceived { get; set; }
    }
}
