/*
 * Exercises the VoucherType table object against the test database reached through Db. Each test
 * keys its rows by a fresh Guid, writes through InsertTable or InsertTableAsync, and reads back
 * through the getters, including the fallback values for missing rows or unset columns. One test
 * swaps the private static _instance field by reflection so that Instance builds a new object over
 * a separately created table of the older layout. It restores the field afterwards, so later tests
 * go back to sharing the first object.
 */
using System;
using System.Reflection;
using welriDor.Common;
using welriDor.Common.ExternalTables;
using Xunit;

namespace fenmeLia.Tests.ExternalTables
{
    public class VoucherTypeTests
    {
        /// <summary>
        /// Every test goes through Instance, so all of them share one object unless _instance is
        /// replaced.
        /// </summary>
        private static VoucherType Table() => VoucherType.Instance(Db.Connection, Db.Log, new PosLog(1));

        [Fact]
        public void InsertTable_stores_a_voucher_that_every_read_gives_back_and_a_second_call_updates()
        {
            var table = Table();
            // Nothing creates the table here beyond obtaining the instance, so the table is
            // expected to exist at that point.
            Assert.True(Db.TableExists("WELRIDOR_VOUCHERTYPE"));
            var id = Guid.NewGuid().ToString();

            table.InsertTable(id, 4, 1, true, 32.5, "BNK000000000001");
            Assert.Equal(4, table.GetVoucherType(id));
            Assert.Equal(1, table.GetVoucherStatus(id));
            Assert.Equal(32.5, table.GetCurrencyRate(id));
            Assert.Equal("BNK000000000001", table.GetErpFicheNo(id));
            Assert.Equal("BNK000000000001", table.GetErpFicheNoTiger(id, out int voucherTransferType));
            Assert.Equal(4, voucherTransferType);
            Assert.True(table.GetVoucherTypePaymentCheckEnabled(id));

            // The second call for the same id passes only type and status; the status reads 2 and
            // the count stays 1, so the call updates the row rather than adding one.
            table.InsertTable(id, 4, 2);
            Assert.Equal(2, table.GetVoucherStatus(id));
            Assert.Equal(1, Db.Scalar("SELECT COUNT(1) FROM WELRIDOR_VOUCHERTYPE WHERE UniqueId = @p0", id));
        }

        [Fact]
        public async System.Threading.Tasks.Task A_row_from_InsertTableAsync_has_no_rate_or_flag_so_those_reads_fall_back()
        {
            var table = Table();
            var id = Guid.NewGuid().ToString();

            await table.InsertTableAsync(id, 2, 0);
            Assert.Equal(2, await table.GetVoucherTypeAsync(id));
            // A row written without a rate or payment-check flag reads as 0 and false.
            Assert.Equal(0, table.GetCurrencyRate(id));
            Assert.False(table.GetVoucherTypePaymentCheckEnabled(id));
        }

        [Fact]
        public void A_table_of_the_older_layout_gets_the_new_columns_filled_on_its_rows()
        {
            const string oldTable = "WELRIDOR_VOUCHERTYPE_C002OLD";
            Db.Scalar("CREATE TABLE " + oldTable + "(Id INT IDENTITY(1,1) PRIMARY KEY, UniqueId VARCHAR(255), VoucherType INT, CreateDate DATETIME)");
            Db.Scalar("INSERT INTO " + oldTable + "(UniqueId, VoucherType, CreateDate) VALUES (@p0, 4, GETDATE())", "old-row");
            // The program makes the table object once, at start; this start finds the older table.
            var instance = typeof(VoucherType).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic);
            var kept = instance.GetValue(null);
            try
            {
                // Clearing the field makes the next Instance call build a new object for oldTable;
                // the finally block puts the kept object back for the other tests.
                instance.SetValue(null, null);
                var table = VoucherType.Instance(Db.Connection, Db.Log, new PosLog(1), oldTable);

                // The old row had only VoucherType 4, yet it reads status 2, and its added columns
                // read 0, false and an empty string.
                Assert.Equal(2, table.GetVoucherStatus("old-row"));
                Assert.Equal(1, Db.Scalar("SELECT COUNT(1) FROM " + oldTable + " WHERE CurrencyRate = 0 AND IsCreatePaymentCheckEnabled = @p0 AND ErpFicheNo = ''", false));
            }
            finally
            {
                instance.SetValue(null, kept);
            }
        }

        [Fact]
        public void An_unknown_id_reads_as_nothing_and_type_3()
        {
            var table = Table();
            var id = Guid.NewGuid().ToString();

            // For an id with no row, GetVoucherType gives null, while GetErpFicheNoTiger gives an
            // empty string and transfer type 3.
            Assert.Null(table.GetVoucherType(id));
            Assert.Equal("", table.GetErpFicheNoTiger(id, out int voucherTransferType));
            Assert.Equal(3, voucherTransferType);
        }
    }
}
