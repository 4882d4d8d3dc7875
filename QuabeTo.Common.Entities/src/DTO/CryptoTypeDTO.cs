namespace QuabeTo.Common.Entities.DTO
{
    /// <summary>
    /// A crypto type lookup row.
    /// </summary>
    public class CryptoTypeDTO
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
