/*
 * Holds a verification code sent by email or phone, with flags marking the channel, the matching
 * address or number, and a timestamp.
 */
using System;

namespace QuabeTo.Common.Entities.DTO
{
    public class VerificationCodeDTO
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public bool IsEmail { get; set; }
        public bool IsPhone { get; set; }
        public string Email { get; set; }
        public string FullPhoneNumber { get; set; }
        public DateTime TimeStamp { get; set; }
    }
}
