using System;
namespace QuabeTo.Common.Entities.Models
{
    public class InteracETransferAccountModel
    {
        public int Id { get; set; }
        public string IdentityId { get; set; }
        public byte[] BankLogoPicture { get; set; }
        public string BankName { get; set; }

        public int BankCountryId { get; set; }
        public CountryModel BankCountry { get; set; }

        public string ReceiverName { get; set; }

        /// <summary>
        /// Email linked to the given bank account.
        /// </summary>
        public string ReceiverEmail { get; set; }

        /// <summary>
        /// Mobile Number linked to the given bank account
        /// </summary>
        public string ReceiverMobileNumber { get; set; }
        public DateTime DateCreated { get; set; }
        public bool IsActive { get; set; }
    }
}
