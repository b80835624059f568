using System;
using System.Collections.Generic;
using fenmeLia.Process;
using fenmeLia.Tests.ExternalTables;
using welriDor.Common.Models;
using welriDor.Common.Models.DBS;
using welriDor.Common.Models.Enums;
using Xunit;

namespace fenmeLia.Tests.ProcessLayer
{
    /// <summary>
    /// What DbsScript's page calls (Start/DbsScriptTests) do not reach of the DBS (direct debit) jobs: a
    /// customer's card without a tax number, and the open invoice list after an instalment's state is
    /// written; over dbs-seed.sql's customer 120.01.002 and its invoice FAT2024000001 in two instalments.
    /// </summary>
    [Collection("CloudService")]
    public class DbsTests : ProcessTest
    {
        private static readonly DateTime From = new DateTime(2024, 3, 1), To = new DateTime(2024, 3, 31);

        [Fact]
        public void A_customers_card_gives_its_tckn_where_it_has_no_tax_number()
        {
            var customer = DbsProcessHelper.GetErpCustomerInfoFromDb("120.01.003");

            Assert.Equal("120.01.003", customer.Kodu);
            Assert.Equal("12345678901", customer.VKN_TCKN);
            Assert.Null(DbsProcessHelper.GetErpCustomerInfoFromDb("999").Kodu);
        }

        [Fact]
        public void An_instalment_whose_state_is_sent_leaves_the_open_invoices()
        {
            var request = new UpdateDbsInvoiceOpStatRequest { Data = new List<DbsInvoice> { new DbsInvoice { InvoiceNo = "FAT2024000001_2", PayNo = "2", ErpInvoiceStatus = DbsErpInvoiceStatus.Charged } } };
            try
            {
                Assert.True(DbsProcessHelper.UpdateDbsInvoiceOpStat(request));

                Assert.Equal("FAT2024000001_1", Assert.Single(DbsProcessHelper.GetDbsInvoiceList(From, To)).InvoiceNo);
            }
            finally
            {
                Db.Scalar("UPDATE TBLEHODBS SET DBS_DURUM = 0");
            }
        }
    }
}
