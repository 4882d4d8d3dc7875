/*
 * A crypto wallet owned by an identity id: its crypto type by id, the wallet address, an ENS name,
 * QR code image bytes, a creation date and an active flag.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuabeTo.Common.Entities.DTO
{
    public class CryptoWalletDTO
    {
        public int Id { get; set; }
        public string IdentityId { get; set; }
        public int CryptoTypeId { get; set; }
        public CryptoTypeDTO CryptoType { get; set; }
        public string Address { get; set; }
        public string ENS { get; set; }
        public byte[] QRCode { get; set; }
        public DateTime DateCreated { get; set; }
        public bool IsActive { get; set; }
    }
}
