namespace QuabeTo.Common.Entities.DTO
{
    /// <summary>
    /// A currency lookup row.
    /// </summary>
    public class CurrencyDTO
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
