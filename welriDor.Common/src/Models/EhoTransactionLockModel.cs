/*
 * Records one lock on a bank transaction with creation and expiry times, the user, a status and an
 * error message.
 */
using System;

namespace welriDor.Common.Models
{
    public class EhoTransactionLockModel
    {


        public Guid Id { get; set; }
        public DateTime? CreatedDate { get; set; }
        public DateTime? ExpireDate { get; set; }
        public string BankCode { get; set; }
        public string TransactionId { get; set; }
        public string UserEmail { get; set; }
        /// <summary>
        /// Status is nullable, so having no status is distinct from InProcess, the enum's zero
        /// value.
        /// </summary>
        public EhoTransactionLockStatus? Status { get; set; }
        public string ErrorMessage { get; set; }

    }

    public enum EhoTransactionLockStatus
    {
        InProcess = 0,
        Completed = 1,
        Failed = 2
    }
}
