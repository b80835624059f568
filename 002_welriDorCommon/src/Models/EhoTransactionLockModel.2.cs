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
        /// Null when the stored Status is NULL, and also whenever it was read through the readers
        /// in EhoTransactionLock.
        /// </summary>
        public EhoTransactionLockStatus? Status { get; set; }

        public string ErrorMessage { get; set; }
    }

    /// <summary>
    /// IsLocked and GetLockedRecordsNotOwnedByUser hardcode 0 and 1 as the active statuses, so
    /// renumbering here breaks them.
    /// </summary>
    public enum EhoTransactionLockStatus
    {
        InProcess = 0,
        Completed = 1,
        Failed = 2
    }
}
