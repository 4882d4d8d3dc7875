/*
 * One record of app-wide switches: service paused, minimum supported version kept as a string,
 * inventory detail display, and test mode.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace QuabeTo.Common.Entities.DTO
{
    public class AppSettingsDTO
    {
        public int Id { get; set; }

        public bool IsServicePaused { get; set; }
        public string MinimumSupportedVersion { get; set; }
        public bool DisplayInventoryDetails { get; set; }
        public bool IsTestMode { get; set; }

    }
}
