namespace QuabeTo.Common.Entities.DTO
{
    /// <summary>
    /// A payment type lookup row.
    /// </summary>
    public class PaymentTypeDTO
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
