/*
 * Calls DbsScript, the host object the page uses for DBS work, and checks both its answers and the
 * rows it writes in the ERP database. The customer-list test expects a single DBS customer, and a
 * shared collection runs these tests one after another. Tests that change data therefore undo it
 * in a finally, so later tests find those values again.
 */
using System;
using System.Linq;
using fenmeLia.Tests.ExternalTables;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using welriDor.Common.Models;
using welriDor.Common.Models.DBS;
using welriDor.Common.Models.Enums;
using Xunit;

namespace fenmeLia.Tests.Start
{
    /// <summary>
    /// The DBS page's calls to DbsScript, through the object the Dashboard registered with its
    /// WebView2; over dbs-seed.sql's customer 120.01.002 and its invoice in two instalments.
    /// </summary>
    [Collection("CloudService")]
    public class DbsScriptTests : PageTest
    {
        private readonly dynamic _dbs;

        public DbsScriptTests(Widget widget) : base(widget)
        {
            _dbs = widget.Script("DbsScript");
        }

        [Fact]
        public void UpdateCustomerSubscriberState_makes_a_customer_a_dbs_subscriber()
        {
            try
            {
                Assert.True(_widget.Reply(() => (bool)_dbs.UpdateCustomerSubscriberState("120.01.001")));

                Assert.Contains("\"Kodu\":\"120.01.001\"", _widget.Reply(() => (string)_dbs.GetDBSCustomerList()));
            }
            finally
            {
                // Clearing EHODBSCARI takes 120.01.001 off the DBS list again; otherwise the
                // single-customer test below would find two.
                Db.Scalar("UPDATE TBLCASABITEK SET EHODBSCARI = NULL WHERE CARI_KOD = '120.01.001'");
            }
        }

        [Fact]
        public void GetDBSCustomerList_lists_the_erps_dbs_customers()
        {
            var customer = JArray.Parse(_widget.Reply(() => (string)_dbs.GetDBSCustomerList())).Single();

            // The ID is the customer code with a "_1" suffix.
            Assert.Equal(new[] { "120.01.002_1", "9876543210" }, new[] { (string)customer["ID"], (string)customer["VKN_TCKN"] });
        }

        [Fact]
        public void OpenErpDbsCustomerCodeAndName_answers_the_page_with_the_picked_customers_card()
        {
            var count = _widget.WebView.ExecutedScripts.Count;

            _widget.Page(() => _dbs.OpenErpDbsCustomerCodeAndName());

            var script = Assert.Single(_widget.ScriptsSince(count));
            Assert.StartsWith("OpenErpDbsCustomerCodeAndNameResponse(", script);
            // The card reaches the page as a JSON string inside the script call, so its quotes
            // arrive escaped.
            Assert.Contains("\\\"Kodu\\\":\\\"120.01.001\\\"", script);
        }

        [Fact]
        public void UpdateDbsInvoiceOpStat_writes_an_instalments_state_and_refuses_an_empty_request()
        {
            // The instalment is named both by invoice number with its "_2" suffix and by PayNo.
            var request = JsonConvert.SerializeObject(new UpdateDbsInvoiceOpStatRequest { Data = new[] { new DbsInvoice { InvoiceNo = "FAT2024000001_2", PayNo = "2", ErpInvoiceStatus = DbsErpInvoiceStatus.Charged } }.ToList() });
            try
            {
                Assert.True(_widget.Reply(() => (bool)_dbs.UpdateDbsInvoiceOpStat(request)));
                Assert.False(_widget.Reply(() => (bool)_dbs.UpdateDbsInvoiceOpStat("{\"Data\":[]}")));

                // The second instalment is the row due 2024-05-01, and Charged is expected to be
                // stored there as 2.
                Assert.Equal(2, Convert.ToInt32(Db.Scalar("SELECT DBS_DURUM FROM TBLEHODBS WHERE VADE_TARIHI = '2024-05-01'")));
            }
            finally
            {
                // Every row's DBS_DURUM goes back to 0, not just the one that changed.
                Db.Scalar("UPDATE TBLEHODBS SET DBS_DURUM = 0");
            }
        }

        [Fact]
        public void GetDbsInvoiceList_gives_the_open_instalments_matched_with_the_clouds_customers()
        {
            var result = JsonConvert.DeserializeObject<Result<System.Collections.Generic.List<DbsInvoice>>>(
                _widget.Reply(() => (string)_dbs.GetDbsInvoiceList(new DateTime(2024, 3, 1), new DateTime(2024, 3, 31))));

            Assert.True(result.Success);
            Assert.Equal(new[] { "FAT2024000001_1", "FAT2024000001_2" }, result.Data.Select(i => i.InvoiceNo).OrderBy(n => n));
            // The search range is March, yet the second instalment, due 2024-05-01 for 1000, is
            // still listed.
            Assert.Equal((new DateTime(2024, 5, 1), 1000m), result.Data.Where(i => i.PayNo == "2").Select(i => (i.DueDate, i.Amount)).Single());
            // For April nothing matches, and the call answers with a plain message rather than a
            // serialized Result.
            Assert.Equal("Seçilen kriterlere ait ERP ilişkili fatura kaydı bulunamamıştır.", _widget.Reply(() => (string)_dbs.GetDbsInvoiceList(new DateTime(2024, 4, 1), new DateTime(2024, 4, 30))));
        }
    }
}
