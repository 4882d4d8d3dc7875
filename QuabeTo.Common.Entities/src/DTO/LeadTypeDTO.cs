namespace QuabeTo.Common.Entities.DTO
{
    /// <summary>
    /// A lead type lookup row.
    /// </summary>
    public class LeadTypeDTO
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
