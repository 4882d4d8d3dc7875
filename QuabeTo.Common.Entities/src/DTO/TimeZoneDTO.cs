namespace QuabeTo.Common.Entities.DTO
{
    /// <summary>
    /// A time zone lookup row.
    /// </summary>
    public class TimeZoneDTO
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
