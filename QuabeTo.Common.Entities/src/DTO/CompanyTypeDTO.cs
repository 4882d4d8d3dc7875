namespace QuabeTo.Common.Entities.DTO
{
    /// <summary>
    /// A company type lookup row.
    /// </summary>
    public class CompanyTypeDTO
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
