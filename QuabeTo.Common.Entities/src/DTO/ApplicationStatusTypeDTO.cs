namespace QuabeTo.Common.Entities.DTO
{
    /// <summary>
    /// A application status type lookup row.
    /// </summary>
    public class ApplicationStatusTypeDTO
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
