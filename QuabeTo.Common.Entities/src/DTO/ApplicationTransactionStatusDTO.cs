/*
 * One status entry for an application transaction: the transaction and a transaction status type,
 * each by id with its navigation object, plus a timestamp.
 */
using System;
using Microsoft.AspNetCore.Identity;

namespace QuabeTo.Common.Entities.DTO
{
    public class ApplicationTransactionStatusDTO
    {
        public int Id { get; set; }
        public int ApplicationTransactionId { get; set; }
        public ApplicationTransactionDTO ApplicationTransaction { get; set; }
        public int TransactionStatusTypeId { get; set; }
        public TransactionStatusTypeDTO TransactionStatusType { get; set; }        
        public DateTime TimeStamp { get; set; }
    }
}
