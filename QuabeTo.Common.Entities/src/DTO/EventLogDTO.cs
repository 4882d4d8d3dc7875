using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuabeTo.Common.Entities.DTO
{
    /// <summary>
    /// One row per logged event. The navigation property Country is not mapped, so only CountryID
    /// is stored and Country must be filled separately.
    /// </summary>
    public class EventLogDTO
    {
        public int Id { get; set; }

        /// <summary>
        /// can be a system or user user name
        /// </summary>
        public string UserName { get; set; }

        public string Description { get; set; }
        public string DeviceInfo { get; set; }
        public string DeviceID { get; set; }
        public string DeviceType { get; set; }

        public string SourceIP { get; set; }

        public int? CountryID { get; set; }

        /// <summary>
        /// Not mapped, so it is never loaded or saved with the row; only CountryID persists.
        /// </summary>
        [NotMapped]
        public CountryDTO Country { get; set; }

        /// <summary>
        /// Where this event came from
        /// </summary>
        public string EventSource { get; set; }

        /// <summary>
        /// the type classifification of this log event
        /// </summary>
        public string EventType { get; set; }

        /// <summary>
        /// For filing version. Helps trace a problem to a release.
        /// </summary>
        public string AppVersion { get; set; }

        /// <summary>
        /// Set per event; this field orders the log.
        /// </summary>
        public DateTime TimeStamp { get; set; }
    }
}
