using QuabeTo.Common.Entities.DTO;
using static QuabeTo.Common.Utils.Enums;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuabeTo.Common.Entities.Models
{
    public class EventLogModel
    {

        /// <summary>
        /// The user is identified by name here, not by identity id.
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// This is a short description of the event that occured.
        /// 
        /// Like for example, a user has registered, a user (Customer) has logged into the system, a customer 
        /// completed a transaction session.
        /// 
        /// This description should not be longer than 100 chars, and it can even be shorter.
        /// </summary>
        public string Description { get; set; }
        public UserDeviceInfoModel DeviceInfo { get; set; }
        public string SourceIP { get; set; }
        /// <summary>
        /// CountryCode is the persisted country link. The Country object below is for in-memory use
        /// only.
        /// </summary>
        public string CountryCode { get; set; }

        /// <summary>
        /// Not persisted to the event table - using a field of type Model can cause foreign key crys
        /// </summary>
        [NotMapped]
        public CountryDTO Country { get; set; }

        /// <summary>
        /// Identifies the type of the event Apps, Rust, Partners, etc.
        /// </summary>
        public EventSource EventSource { get; set; }
        /// <summary>
        /// EventType says what happened, while EventSource says which part of the platform raised
        /// it.
        /// </summary>
        public EventType EventType { get; set; }
        public string AppVersion { get; set; }
        /// <summary>
        /// This has no default, so callers must set it; an unset value is DateTime.MinValue.
        /// </summary>
        public DateTime TimeStamp { get; set; }
    }
}
