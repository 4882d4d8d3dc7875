namespace QuabeTo.Common.Entities.DTO
{
    /// <summary>
    /// A application transaction type lookup row.
    /// </summary>
    public class ApplicationTransactionTypeDTO
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
