namespace QuabeTo.Common.Entities.Models
{
    /// <summary>
    /// A language the service supports.
    /// </summary>
    public class LanguageModel
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
