namespace QuabeTo.Common.Entities.DTO
{
    /// <summary>
    /// A token tied to an industry. It has a cap on how many can be issued.
    /// </summary>
    public class TokenDTO
    {
        public int Id { get; set; }

        public int IndustryTypeId { get; set; }
        public IndustryTypeDTO IndustryType { get; set; }

        /// <summary>
        /// An int cap, while holdings are decimal, so fractional holdings are compared against a
        /// whole-number limit.
        /// </summary>
        public int MaxNumberOfTokenIssue { get; set; }

        /// <summary>
        /// When false, the investor's cannot buy, sell, or transfer this instrument
        /// </summary>
        public bool IsActive { get; set; }
    }
}
