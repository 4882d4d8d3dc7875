namespace QuabeTo.Common.Entities.DTO
{
    /// <summary>
    /// A month lookup row. Id starts at 1 for January.
    /// </summary>
    public class MonthDTO
    {
        /// <summary>
        /// Represents the ordinal number assinged to each month in chronological order (starts at 1)
        /// </summary>
        public int Id { get; set; }
        public int Value { get; set; }
        public string Name { get; set; }
    }
}
