using System;

namespace QuabeTo.Common.Entities.DTO
{
    /// <summary>
    /// Interac e-Transfer receiver details owned by one identity account.
    /// </summary>
    public class InteracETransferAccountDTO
    {
        public int Id { get; set; }

        public string IdentityId { get; set; }

        /// <summary>
        /// This is optional. Uploaded by the client as a picture to visually show the user what bank they selected
        /// </summary>
        public byte[] BankLogoPicture { get; set; }

        public string BankName { get; set; }
        public int BankCountryId { get; set; }
        public CountryDTO BankCountry { get; set; }

        public string ReceiverName { get; set; }
        public string ReceiverEmail { get; set; }
        public string ReceiverMobileNumber { get; set; }

        public DateTime DateCreated { get; set; }

        public bool IsActive { get; set; }
    }
}
