/*
 * Wire-transfer details owned by an identity id. They cover the receiving bank, an optional
 * intermediary bank and the beneficiary, each with a name, an address linked by id and routing
 * codes, plus a logo, a creation date and an active flag.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuabeTo.Common.Entities.DTO
{
    public class BankAccountDTO
    {
        public int Id { get; set; }
        public string IdentityId { get; set; }
        public byte[] LogoPicture { get; set; }
        public string ReceivingBankName { get; set; }
        public int ReceivingBankAddressId { get; set; }
        public AddressDTO ReceivingBankAddress { get; set; }
        public string ReceivingBankABARoutingNumber { get; set; }
        public string ReceivingBankSWIFTCode { get; set; }
        public string ReceivingBankBICCode { get; set; }
        public string IntermediaryBankName { get; set; }
        /// <summary>
        /// Nullable, so an account may have no intermediary bank address, while the receiving bank
        /// and beneficiary address ids are plain ints.
        /// </summary>
        public int? IntermediaryBankAddressId { get; set; }
        public AddressDTO IntermediaryBankAddress { get; set; }
        public string IntermediaryBankABARoutingNumber { get; set; }
        public string IntermediaryBankSWIFTCode { get; set; }
        public string IntermediaryBankBICCode { get; set; }
        public string BeneficiaryName { get; set; }
        public int BeneficiaryAddressId { get; set; }
        public AddressDTO BeneficiaryAddress { get; set; }
        public string BeneficiaryAccountNumber { get; set; }
        public string BeneficiaryIBANNumber { get; set; }
        public DateTime DateCreated { get; set; }
        public bool IsActive { get; set; }
    }
}
