namespace QuabeTo.Common.Entities.DTO
{
    /// <summary>
    /// A investor transaction type lookup row.
    /// </summary>
    public class InvestorTransactionTypeDTO
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
