/*
 * Exercises EhoTransactionLock against the test database. Locks are upserted per transaction and
 * user, IsLocked reports a lock that another user holds, and the select and delete methods read
 * rows back or remove them. New GUID transaction ids keep each test's rows apart. Lock builds a
 * model with a new id, created now and expiring after the given minutes, which default to the
 * class's ExpireMinute.
 */
using System;
using welriDor.Common.ExternalTables;
using welriDor.Common.Models;
using Xunit;

namespace fenmeLia.Tests.ExternalTables
{
    public class EhoTransactionLockTests
    {
        private static EhoTransactionLockModel Lock(string transactionId, string email, EhoTransactionLockStatus status, int expireMinutes = EhoTransactionLock.ExpireMinute) =>
            new EhoTransactionLockModel
            {
                Id = Guid.NewGuid(), CreatedDate = DateTime.Now, ExpireDate = DateTime.Now.AddMinutes(expireMinutes),
                BankCode = "0062", TransactionId = transactionId, UserEmail = email, Status = status
            };

        [Fact]
        public void A_lock_holds_the_transaction_against_other_users_is_updated_read_back_and_deleted()
        {
            var locks = EhoTransactionLock.Instance(Db.Connection, Db.Log);
            Assert.True(Db.TableExists("EHOTRANSACTIONLOCK"));
            var tx = Guid.NewGuid().ToString();
            var first = Lock(tx, "ayse@example.com", EhoTransactionLockStatus.InProcess);

            locks.Upsert(first);
            // The lock should block only a different user; its owner is not blocked.
            Assert.True(locks.IsLocked(tx, "mert@example.com", "0062"));
            Assert.False(locks.IsLocked(tx, "ayse@example.com", "0062"));
            Assert.Contains(locks.GetLockedRecordsNotOwnedByUser("mert@example.com"), l => l.TransactionId == tx);

            // Upserting the same transaction and user again updates the existing row, so the first
            // id and expiry stay while the status and message change; the expiry is compared
            // within one millisecond.
            var second = Lock(tx, "ayse@example.com", EhoTransactionLockStatus.Completed, 60);
            second.ErrorMessage = "done";
            locks.Upsert(second);
            var read = locks.SelectByTransactionIdAndEmail(tx, "ayse@example.com");
            Assert.Equal(first.Id, read.Id);
            Assert.Equal(EhoTransactionLockStatus.Completed, read.Status);
            Assert.Equal("done", read.ErrorMessage);
            Assert.Equal(first.ExpireDate.Value, read.ExpireDate.Value, TimeSpan.FromMilliseconds(1));
            Assert.Equal(first.Id, locks.SelectByTransactionId(tx).Id);
            Assert.Contains(locks.SelectAll(), l => l.Id == first.Id && l.Status == EhoTransactionLockStatus.Completed);

            // Email matching is expected to ignore case and surrounding spaces, and exactly one
            // row is deleted.
            Assert.Equal(1, locks.DeleteByTransactionIdAndEmail(tx, " Ayse@Example.com "));
            Assert.Null(locks.SelectByTransactionId(tx));
        }

        [Fact]
        public void A_failed_lock_does_not_hold_the_transaction()
        {
            var locks = EhoTransactionLock.Instance(Db.Connection, Db.Log);
            var tx = Guid.NewGuid().ToString();

            // A lock with the Failed status should not block another user.
            locks.Upsert(Lock(tx, "ayse@example.com", EhoTransactionLockStatus.Failed));
            Assert.False(locks.IsLocked(tx, "mert@example.com", "0062"));
        }

        [Fact]
        public void The_deletes_remove_expired_locks_a_transaction_at_a_bank_and_a_users_locks()
        {
            var locks = EhoTransactionLock.Instance(Db.Connection, Db.Log);
            // Expiring -1 minutes puts the lock already past its expiry, so DeleteExpiredRecords
            // removes it, perhaps with other expired rows, and leaves the unexpired lock.
            var expired = Lock(Guid.NewGuid().ToString(), "ayse@example.com", EhoTransactionLockStatus.InProcess, -1);
            var byBank = Lock(Guid.NewGuid().ToString(), "ayse@example.com", EhoTransactionLockStatus.InProcess);
            var user = "user-" + Guid.NewGuid().ToString("N") + "@example.com";
            var byUser = Lock(Guid.NewGuid().ToString(), user, EhoTransactionLockStatus.InProcess);
            foreach (var l in new[] { expired, byBank, byUser }) locks.Upsert(l);

            Assert.True(locks.DeleteExpiredRecords() >= 1);
            Assert.Null(locks.SelectByTransactionId(expired.TransactionId));
            Assert.NotNull(locks.SelectByTransactionId(byBank.TransactionId));

            // The bank code must match as well: 0099 deletes nothing and 0062 deletes the row.
            Assert.Equal(0, locks.DeleteByTransactionId(byBank.TransactionId, "0099"));
            Assert.Equal(1, locks.DeleteByTransactionId(byBank.TransactionId, "0062"));

            // The user's unique address, upper-cased and padded with spaces, should still match
            // its single lock.
            Assert.Equal(1, locks.DeleteByUser(" " + user.ToUpperInvariant() + " "));
            Assert.Null(locks.SelectByTransactionId(byUser.TransactionId));
        }
    }
}
