namespace QuabeTo.Common.Entities.Models
{
    public class AppLinksModel
    {
        /// <summary>
        /// This is a display name for the link entry.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// One of iOS,Android, Other
        /// </summary>
        public string AppOSTypeCode { get; set; }
        /// <summary>
        /// Shown only when IsActive is true; otherwise clients show a coming-soon placeholder.
        /// </summary>
        public string DownloadLink { get; set; }

        /// <summary>
        /// When this is false, we want the app client to display just a placeholder text noticing that the download links
        /// will be coming soon.
        /// </summary>
        public bool IsActive { get; set; }
    }
}
