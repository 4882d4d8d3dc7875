namespace QuabeTo.Common.Entities.DTO
{
    /// <summary>
    /// A application reason type lookup row.
    /// </summary>
    public class ApplicationReasonTypeDTO
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
