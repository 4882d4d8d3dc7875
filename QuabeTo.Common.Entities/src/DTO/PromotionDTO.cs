/*
 * Describes a promotion code that grants a number of tokens, with a validity window, a redeem cap
 * and an active flag.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuabeTo.Common.Entities.DTO
{
    public class PromotionDTO
    {
        public int Id { get; set; }

        public string Code { get; set; }

        public int TokenId { get; set; }
        public TokenDTO Token { get; set; }

        public decimal NumberOfTokens { get; set; }

        /// <summary>
        /// IsStillValid checks both dates against local DateTime.Now, with each end inclusive.
        /// </summary>
        public DateTime DateCreated { get; set; }
        public DateTime ExpirationDate { get; set; }

        /// <summary>
        /// IsStillValid needs CurrentNumberOfRedeems below MaxNumberOfRedeems, so with a cap of 5 a
        /// count of 4 still passes and a count of 5 fails.
        /// </summary>
        public decimal MaxNumberOfRedeems { get; set; }
        public decimal CurrentNumberOfRedeems { get; set; }

        public bool IsActive { get; set; }

        /// <summary>
        /// Not saved to database. Indicates this promotion is valid for use.
        /// </summary>
        [NotMapped]
        public bool IsStillValid => DateCreated <= DateTime.Now && ExpirationDate >= DateTime.Now && CurrentNumberOfRedeems < MaxNumberOfRedeems && IsActive;
    }
}
