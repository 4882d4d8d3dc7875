/*
 * Describes one downloadable app link: a display name, an OS type code, the download URL and an
 * active flag.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace QuabeTo.Common.Entities.DTO
{
    public class AppLinksDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string AppOSTypeCode { get; set; }
        public string DownloadLink { get; set; }
        public bool IsActive { get; set; }
    }
}
