namespace QuabeTo.Common.Entities.DTO
{
    /// <summary>
    /// A industry type lookup row.
    /// </summary>
    public class IndustryTypeDTO
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
