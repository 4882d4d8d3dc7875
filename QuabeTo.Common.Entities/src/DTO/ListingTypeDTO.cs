namespace QuabeTo.Common.Entities.DTO
{
    /// <summary>
    /// A listing type lookup row.
    /// </summary>
    public class ListingTypeDTO
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
