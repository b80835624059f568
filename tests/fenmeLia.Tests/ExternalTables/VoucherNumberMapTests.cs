/*
 * Tests VoucherNumberMap, which maps a bank-side id plus a voucher type and detail to an ERP
 * voucher number. The plain lookup reads the mapping table alone, the joined one returns a number
 * only when the voucher exists in TBLCEKSENDEK, and no match gives an empty string. Failure
 * handling is checked by counting the Error lines each method adds to today's log file.
 */
using System;
using System.IO;
using System.Linq;
using welriDor.Common.ExternalTables;
using Xunit;

namespace fenmeLia.Tests.ExternalTables
{
    public class VoucherNumberMapTests
    {
        // A cheque/note voucher of erp-schema.sql's seed rows.
        private const string ChequeVoucher = "CS0000000000001";

        [Fact]
        public void A_mapping_is_found_alone_and_joined_with_its_cheque_voucher_until_deleted()
        {
            var map = VoucherNumberMap.Instance(Db.Connection, Db.Log);
            Assert.True(Db.TableExists("WELRIDOR_VOUCHERNUMBERMAP"));
            var bankId = Guid.NewGuid().ToString();

            map.InsertTable(new VoucherNumberMapModel { BankMWUniqueId = bankId, ErpUniqueId = ChequeVoucher, VoucherType = 4, VoucherTypeDetail = 1 });
            Assert.Equal(ChequeVoucher, map.GetVoucherNumberMap(bankId, 4, 1));
            Assert.Equal(ChequeVoucher, map.GetVoucherNumberMapWithJoin(bankId, 4, 1));
            // The same id with a different detail has no mapping, so the empty string comes back.
            Assert.Equal("", map.GetVoucherNumberMap(bankId, 4, 2));

            // The delete is keyed by the ERP voucher number with its type and detail, not by the
            // bank id.
            map.DeleteFromTable(ChequeVoucher, 4, 1);
            Assert.Equal("", map.GetVoucherNumberMap(bankId, 4, 1));
        }

        [Fact]
        public void A_failing_query_is_not_taken_for_no_mapping_and_a_failing_write_is_logged_as_an_error()
        {
            var map = VoucherNumberMap.Instance(Db.Connection, Db.Log);
            var log = Path.Combine(Path.GetDirectoryName(typeof(Db).Assembly.Location), "Logs",
                Path.GetFileName(Path.GetDirectoryName(typeof(Db).Assembly.Location)) + "_" + DateTime.Now.ToString("dd-MM-yyyy") + ".txt");
            // Counts lines that start with [Error] and whose caller part names the given method; a
            // missing log file counts as zero.
            int Errors(string method) => File.Exists(log) ? File.ReadAllLines(log).Count(l => l.StartsWith("[Error]") && l.Contains("=> " + method + " - ")) : 0;
            var methods = new[] { "InsertTable", "GetVoucherNumberMapWithJoin", "DeleteFromTable" };
            var before = methods.Select(Errors).ToList();

            // A null id makes each statement fail when it runs.
            Assert.ThrowsAny<Exception>(() => map.GetVoucherNumberMap(null, 4, 1));
            // The plain lookup lets its failure escape, while the insert, the joined lookup and
            // the delete are each expected to log exactly one error line, the joined lookup also
            // returning an empty string.
            map.InsertTable(new VoucherNumberMapModel { BankMWUniqueId = Guid.NewGuid().ToString(), ErpUniqueId = null, VoucherType = 4, VoucherTypeDetail = 1 });
            Assert.Equal("", map.GetVoucherNumberMapWithJoin(null, 4, 1));
            map.DeleteFromTable(null, 4, 1);

            // Comparing counts taken before and after keeps older log lines out of the check.
            Assert.Equal(before.Select(n => n + 1), methods.Select(Errors));
        }

        [Fact]
        public void The_joined_select_hides_a_mapping_whose_voucher_is_not_in_TBLCEKSENDEK()
        {
            var map = VoucherNumberMap.Instance(Db.Connection, Db.Log);
            var bankId = Guid.NewGuid().ToString();

            // This voucher number is not among the seeded vouchers, so only the plain lookup finds
            // the mapping.
            map.InsertTable(new VoucherNumberMapModel { BankMWUniqueId = bankId, ErpUniqueId = "CS0000000009999", VoucherType = 4, VoucherTypeDetail = 2 });
            Assert.Equal("CS0000000009999", map.GetVoucherNumberMap(bankId, 4, 2));
            Assert.Equal("", map.GetVoucherNumberMapWithJoin(bankId, 4, 2));
        }
    }
}
