/*
 * Calls PaymentScript through the dynamic host object that the dashboard's WebView2 exposes,
 * always on the UI thread through Reply or Page. Each test checks what a call returns, the scripts
 * the plug-in ran back into the page, or the rows it left in the ERP tables. Tests that change the
 * transfer's status or receiver IBAN restore them in finally, even when an assertion fails. That
 * way later tests in the shared collection find the seeded row as it was.
 */
using System;
using System.Linq;
using fenmeLia.Process;
using fenmeLia.Tests.ExternalTables;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace fenmeLia.Tests.Start
{
    /// <summary>
    /// The payment page's calls to PaymentScript, through the object the Dashboard registered with
    /// its WebView2; over the seed's transfer HV0000000000001 waiting to be paid.
    /// </summary>
    [Collection("CloudService")]
    public class PaymentScriptTests : PageTest
    {
        /// <summary>
        /// The seeded transfer that every test here reads or changes.
        /// </summary>
        private const string Fiche = "HV0000000000001";
        /// <summary>
        /// A dynamic object: members are resolved at run time, so a misspelled method fails only
        /// when it is called.
        /// </summary>
        private readonly dynamic _payment;

        public PaymentScriptTests(Widget widget) : base(widget)
        {
            _payment = widget.Script("PaymentScript");
        }

        [Fact]
        public void GetPayableFiches_lists_the_transfers_of_the_banks_in_the_dates()
        {
            // Dates are given as day.month.year text and bank codes as a semicolon-separated list;
            // Single makes the test fail unless exactly one payable transfer comes back.
            var fiche = JArray.Parse(_widget.Reply(() => (string)_payment.GetPayableFiches("01.03.2024", "08.03.2024", "10;62"))).Single();

            Assert.Equal(Fiche, (string)fiche["FicheNo"]);
            // The receivers' IBANs come back joined by a comma in one field.
            Assert.Equal("TR500006700000000088804004,TR870004600000000044405005", (string)fiche["ReceiverIban"]);
            // With only the second bank code no transfer matches, and the answer is an empty JSON
            // array as text.
            Assert.Equal("[]", _widget.Reply(() => (string)_payment.GetPayableFiches("01.03.2024", "08.03.2024", "62")));
        }

        [Fact]
        public void SelectIban_answers_the_page_with_the_receivers_ibans_or_the_picked_bank_accounts_iban()
        {
            // The count is taken first so that ScriptsSince returns only the scripts these two
            // calls ran.
            var count = _widget.WebView.ExecutedScripts.Count;

            // With true the page is answered with the receiver's IBAN list; with false it gets the
            // single IBAN of the picked bank account, as the expected scripts show.
            _widget.Page(() => _payment.SelectIban("1", true, Fiche));
            _widget.Page(() => _payment.SelectIban("1", false, Fiche));

            // The expected list is built with the same helper and serializer, so the test checks
            // what reaches the page, not the lookup itself.
            Assert.Equal(new[]
            {
                $"SelectIbanForPaymentResponse({JsonConvert.SerializeObject(ProcessHelper.GetIbansFromCustomerCard("120.01.001"))}, true, \"{Fiche}\");",
                $"SelectIbanForPaymentResponse(\"TR850001000000000012345678\", false, \"{Fiche}\");"
            }, _widget.ScriptsSince(count));
        }

        [Fact]
        public void UpdateFicheStatus_writes_the_transfers_payment_state()
        {
            try
            {
                // Sets status 2 through the page call, which answers true on success.
                Assert.True(_widget.Reply(() => (bool)_payment.UpdateFicheStatus(Fiche, 2)));

                // Convert.ToInt32 accepts whatever numeric type the scalar comes back as.
                Assert.Equal(2, Convert.ToInt32(Db.Scalar("SELECT DURUM FROM TBLBNKLOGTRA WHERE REFERANSNO = @p0", Fiche)));
            }
            finally
            {
                // Puts status 1 back directly through ProcessHelper, even if an assertion above
                // failed.
                ProcessHelper.UpdateFicheStatus(Fiche, 1);
            }
        }

        [Fact]
        public void IbanChanged_writes_the_receivers_iban_on_the_transfer_through_the_erp()
        {
            // The current IBAN is kept so finally can write it back.
            var before = Db.Scalar("SELECT KARSIIBANNO FROM TBLBNKLOGTRA WHERE REFERANSNO = @p0", Fiche);
            try
            {
                Assert.True(_widget.Reply(() => (bool)_payment.IbanChanged(Fiche, "TR870004600000000044405005")));
                // A fiche number with no transfer answers false rather than throwing.
                Assert.False(_widget.Reply(() => (bool)_payment.IbanChanged("HV9999999999999", "TR870004600000000044405005")));

                Assert.Equal("TR870004600000000044405005", Db.Scalar("SELECT KARSIIBANNO FROM TBLBNKLOGTRA WHERE REFERANSNO = @p0", Fiche));
            }
            finally
            {
                // Restored with plain SQL, so the restore does not depend on the code under test.
                Db.Scalar("UPDATE TBLBNKLOGTRA SET KARSIIBANNO = @p0 WHERE REFERANSNO = @p1", before, Fiche);
            }
        }
    }
}
