namespace QuabeTo.Common.Entities.Models
{
    /// <summary>
    /// App settings that control the behavior of the rust app or the devault behavior of the 
    /// cloud platform.
    /// </summary>
    public class AppSettingsModel
    {
        /// <summary>
        /// Whether the service is paused in anyway shape or form!
        /// </summary>
        public bool IsServicePaused { get; set; }

        /// <summary>
        /// Minimum supported version on the app client.
        /// </summary>
        public string MinimumSupportedVersion { get; set; }

        /// <summary>
        /// This is the download link corresponding to the app region that the app has detected.
        /// </summary>
        public string HomeRegionDownloadLink { get; set; }

        /// <summary>
        /// This is a list of the download links for this application
        /// </summary>
        public string[] AllDownloadLinks { get; set; }

        /// <summary>
        /// This is a client-side switch; nothing in this model reads it.
        /// </summary>
        public bool DisplayInventoryDetails { get; set; }

        /// <summary>
        /// Whether the APP should behave like a test application.
        /// </summary>
        public bool IsTestMode { get; set; }
    }
}
