namespace QuabeTo.Common.Entities.DTO
{
    /// <summary>
    /// A client contact reason type lookup row.
    /// </summary>
    public class ClientContactReasonTypeDTO
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
