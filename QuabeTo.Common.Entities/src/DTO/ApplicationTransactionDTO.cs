/*
 * One money movement on a finance application: its amount, plus currency and transaction type each
 * linked by id. It also holds a note, a timestamp, and the id of the creating user as a string.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuabeTo.Common.Entities.DTO
{
    public class ApplicationTransactionDTO
    {
        public int Id { get; set; }
        public int FinanceApplicationId { get; set; }
        public string CreatedByUserId { get; set; }
        /// <summary>
        /// decimal(18,2) keeps two decimal places, for example 1234.56.
        /// </summary>
        [Column(TypeName = "decimal(18,2)")]
        public decimal TransactionAmount { get; set; }
        public int CurrencyId { get; set; }
        public CurrencyDTO Currency { get; set; }
        public int ApplicationTransactionTypeId { get; set; }
        public ApplicationTransactionTypeDTO ApplicationTransactionType { get; set; }

        public string Note { get; set; }
        public DateTime TimeStamp { get; set; }

    }
}
