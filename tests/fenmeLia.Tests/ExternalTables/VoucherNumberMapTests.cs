using System;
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
            Assert.Equal("", map.GetVoucherNumberMap(bankId, 4, 2));

            map.DeleteFromTable(ChequeVoucher, 4, 1);
            Assert.Equal("", map.GetVoucherNumberMap(bankId, 4, 1));
        }

        [Fact]
        public void The_joined_select_hides_a_mapping_whose_voucher_is_not_in_TBLCEKSENDEK()
        {
            var map = VoucherNumberMap.Instance(Db.Connection, Db.Log);
            var bankId = Guid.NewGuid().ToString();

            map.InsertTable(new VoucherNumberMapModel { BankMWUniqueId = bankId, ErpUniqueId = "CS0000000009999", VoucherType = 4, VoucherTypeDetail = 2 });
            Assert.Equal("CS0000000009999", map.GetVoucherNumberMap(bankId, 4, 2));
            Assert.Equal("", map.GetVoucherNumberMapWithJoin(bankId, 4, 2));
        }
    }
}
