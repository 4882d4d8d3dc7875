namespace QuabeTo.Common.Entities.DTO
{
    /// <summary>
    /// An office record whose contact fields feed the contact page. Agents point to it through
    /// FieldOfficeId.
    /// </summary>
    public class FieldOfficeDTO
    {
        public int Id { get; set; }

        public int AddressId { get; set; }
        public AddressDTO Address { get; set; }

        public string PhoneNumber { get; set; }

        public string FaxNumber { get; set; }

        /// <summary>
        /// There is no foreign key property here, unlike AddressId, so the time zone link is by
        /// navigation only.
        /// </summary>
        public TimeZoneDTO TimeZone { get; set; }

        /// <summary>
        /// Shown on contact page
        /// </summary>
        public string ContactPhoneNumber { get; set; }

        /// <summary>
        /// Shown on contact page
        /// </summary>
        public string InfoEmail { get; set; }

        /// <summary>
        /// Shown on contact page
        /// </summary>
        public string SupportEmail { get; set; }

        /// <summary>
        /// Shown on contact page
        /// </summary>
        public string CorpWebsiteLink { get; set; }

        public bool IsActive { get; set; }

        public string Name { get; set; }
    }
}
