namespace QuabeTo.Common.Entities.DTO
{
    /// <summary>
    /// Settings for one payment provider and environment.
    /// </summary>
    public class PaymentGatewayDTO
    {
        public int Id { get; set; }

        /// <summary>
        /// This is used to identity the 3rd partyprovider which is used to process payments
        /// </summary>
        public string ProviderCode { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Identifies the environment we are configuring, Example Sandbox or Test
        /// </summary>
        public string EnvironmentTypeCode { get; set; }

        public string ApiBaseUrl { get; set; }
        public string ClientId { get; set; }
        /// <summary>
        /// This holds a credential. Keep it out of logs and serialized output.
        /// </summary>
        public string ClientSecret { get; set; }

        public int CurrencyId { get; set; }
        public CurrencyDTO Currency { get; set; }

        public bool IsActive { get; set; }
    }
}
