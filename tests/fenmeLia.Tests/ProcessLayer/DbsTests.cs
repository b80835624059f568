using System;
using System.Collections.Generic;
using System.Linq;
using fenmeLia.Process;
using fenmeLia.Tests.ExternalTables;
using welriDor.Common.Models;
using welriDor.Common.Models.DBS;
using welriDor.Common.Models.Enums;
using Xunit;

namespace fenmeLia.Tests.ProcessLayer
{
    /// <summary>
    /// The DBS (direct debit) jobs DbsScript runs for its page: the ERP's DBS customers, a customer's
    /// card, the open DBS invoice instalments, and the states written back; over dbs-seed.sql's
    /// customer 120.01.002 and its invoice FAT2024000001 in two instalments.
    /// </summary>
    [Collection("CloudService")]
    public class DbsTests : ProcessTest
    {
        private static readonly DateTime From = new DateTime(2024, 3, 1), To = new DateTime(2024, 3, 31);

        [Fact]
        public void The_erps_dbs_customers_are_listed()
        {
            var customer = Assert.Single(DbsProcessHelper.GetErpCustomerListForDBS().erpCustomerListForDBS);

            Assert.Equal("120.01.002_1", customer.ID);
            Assert.Equal("DENEME TEKSTIL LTD. STI.", customer.Açıklaması);
            Assert.Equal("9876543210", customer.VKN_TCKN);
            Assert.Equal("TL", customer.ParaBirimi);
        }

        [Fact]
        public void A_customers_card_gives_its_tckn_where_it_has_no_tax_number()
        {
            var customer = DbsProcessHelper.GetErpCustomerInfoFromDb("120.01.003");

            Assert.Equal("120.01.003", customer.Kodu);
            Assert.Equal("12345678901", customer.VKN_TCKN);
            Assert.Null(DbsProcessHelper.GetErpCustomerInfoFromDb("999").Kodu);
        }

        [Fact]
        public void A_customer_marked_as_subscriber_joins_the_dbs_customers()
        {
            try
            {
                Assert.True(DbsProcessHelper.UpdateCustomerSubscriberState("120.01.001"));

                Assert.Equal(new[] { "120.01.001", "120.01.002" }, DbsProcessHelper.GetErpCustomerListForDBS().erpCustomerListForDBS.Select(c => c.Kodu).OrderBy(c => c));
            }
            finally
            {
                Db.Scalar("UPDATE TBLCASABITEK SET EHODBSCARI = NULL WHERE CARI_KOD = '120.01.001'");
            }
        }

        [Fact]
        public void The_open_dbs_invoices_are_listed_by_instalment()
        {
            var invoices = DbsProcessHelper.GetDbsInvoiceList(From, To);

            Assert.Equal(new[] { "FAT2024000001_1", "FAT2024000001_2" }, invoices.Select(i => i.InvoiceNo).OrderBy(n => n));
            var second = invoices.Single(i => i.PayNo == "2");
            Assert.Equal(new DateTime(2024, 5, 1), second.DueDate);
            Assert.Equal(1000m, second.Amount);
            Assert.Equal("TL", second.CurrencyCode);
            Assert.Equal("120.01.002_1", second.CustomerLogicalRef);
            Assert.Equal("1", second.FirmCode);
            Assert.Empty(DbsProcessHelper.GetDbsInvoiceList(new DateTime(2024, 4, 1), new DateTime(2024, 4, 30)));
        }

        [Fact]
        public void An_instalment_whose_state_is_sent_leaves_the_open_invoices()
        {
            var request = new UpdateDbsInvoiceOpStatRequest { Data = new List<DbsInvoice> { new DbsInvoice { InvoiceNo = "FAT2024000001_2", PayNo = "2", ErpInvoiceStatus = DbsErpInvoiceStatus.Charged } } };
            try
            {
                Assert.True(DbsProcessHelper.UpdateDbsInvoiceOpStat(request));

                Assert.Equal("FAT2024000001_1", Assert.Single(DbsProcessHelper.GetDbsInvoiceList(From, To)).InvoiceNo);
                Assert.Equal(new[] { 0, 2 }, new[] { "2024-04-01", "2024-05-01" }.Select(due => Convert.ToInt32(Db.Scalar($"SELECT DBS_DURUM FROM TBLEHODBS WHERE VADE_TARIHI = '{due}'"))));
            }
            finally
            {
                Db.Scalar("UPDATE TBLEHODBS SET DBS_DURUM = 0");
            }
        }
    }
}
