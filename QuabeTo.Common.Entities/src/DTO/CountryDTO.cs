namespace QuabeTo.Common.Entities.DTO
{
    /// <summary>
    /// A country with its dial code, culture and region.
    /// </summary>
    public class CountryDTO
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string LocalizedName { get; set; }
        public string CultureInfo { get; set; }
        public string AreaCode { get; set; }
        public string Region { get; set; }
        public bool IsActive { get; set; }
    }
}
