namespace QuabeTo.Common.Entities.DTO
{
    /// <summary>
    /// A collateral type lookup row.
    /// </summary>
    public class CollateralTypeDTO
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
