using System;
using welriDor.Common;
using welriDor.Common.ExternalTables;
using Xunit;

namespace fenmeLia.Tests.ExternalTables
{
    public class VoucherTypeTests
    {
        private static VoucherType Table() => VoucherType.Instance(Db.Connection, Db.Log, new PosLog(1));

        [Fact]
        public void InsertTable_stores_a_voucher_that_every_read_gives_back_and_a_second_call_updates()
        {
            var table = Table();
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
            Assert.Equal(0, table.GetCurrencyRate(id));
            Assert.False(table.GetVoucherTypePaymentCheckEnabled(id));
        }

        [Fact]
        public void An_unknown_id_reads_as_nothing_and_type_3()
        {
            var table = Table();
            var id = Guid.NewGuid().ToString();

            Assert.Null(table.GetVoucherType(id));
            Assert.Equal("", table.GetErpFicheNoTiger(id, out int voucherTransferType));
            Assert.Equal(3, voucherTransferType);
        }
    }
}
