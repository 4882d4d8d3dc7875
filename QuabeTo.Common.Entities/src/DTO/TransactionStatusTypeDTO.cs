namespace QuabeTo.Common.Entities.DTO
{
    /// <summary>
    /// A transaction status type lookup row.
    /// </summary>
    public class TransactionStatusTypeDTO
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
