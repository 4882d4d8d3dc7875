namespace QuabeTo.Common.Entities.DTO
{
    /// <summary>
    /// A language lookup row.
    /// </summary>
    public class LanguageDTO
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
