namespace QuabeTo.Common.Entities.DTO
{
    /// <summary>
    /// A state or province of a country.
    /// </summary>
    public class StateDTO
    {
        public int Id { get; set; }
        public int CountryId { get; set; }
        public string Name { get; set; }
        public string LocalizedName { get; set; }
    }
}
