namespace QuabeTo.Common.Entities.DTO
{
    /// <summary>
    /// A company size type lookup row.
    /// </summary>
    public class CompanySizeTypeDTO
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
