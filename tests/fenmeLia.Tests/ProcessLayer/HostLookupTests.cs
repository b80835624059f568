/*
 * Checks the ERP lookups that the statement screen opens through the host, each expected to return
 * one seeded code, and the ERP parameters that decide whether the project, accounting reference,
 * plasiyer and report code columns show. The parameter test changes shared tables and writes them
 * back to 'E' in a finally block, so the other tests still see every column open.
 */
using fenmeLia.Process;
using fenmeLia.Tests.ExternalTables;
using welriDor.Common.ExternalTables;
using Xunit;

namespace fenmeLia.Tests.ProcessLayer
{
    /// <summary>
    /// The ERP lookups AccountSummary opens from its grid through the host (the host stand-in picks
    /// the first row of the view that the lookup filters), and the ERP parameters that show or hide
    /// its columns.
    /// </summary>
    [Collection("CloudService")]
    public class HostLookupTests : ProcessTest
    {
        [Fact]
        public void Each_lookup_answers_the_code_picked_in_the_hosts_window()
        {
            // The lookups below run after this instance is set up with the test database's
            // connection and the fixture's log.
            EHOKUR.Instance(ProcessHelper.AppSettings.DbInfo.Connection, ProcessHelper.Log);

            Assert.Equal("120.01.001", ProcessHelper.GetErpCustomerCodeFromLookUp());
            // The bank lookup takes the statement's own account code and a mode; with mode 1 and
            // BH-TL-01, the first row offered is BH-TL-02.
            Assert.Equal("BH-TL-02", ProcessHelper.GetErpBankCodeFromLookUp("BH-TL-01", 1));
            Assert.Equal("1", ProcessHelper.GetErpCurrencyFromLookUp());
            Assert.Equal("PRJ01", ProcessHelper.GetProjectCodeFromLookUp());
            Assert.Equal("R01", ProcessHelper.GetMuhRefCodeFromLookUp());
            Assert.Equal("P01", ProcessHelper.GetPlasiyerCodeFromLookUp());
            Assert.Equal("102", ProcessHelper.GetErpAccountingCodeFromLookUp());
        }

        [Fact]
        public void The_bank_lookup_offers_other_banks_for_an_eft_and_the_same_banks_other_accounts_for_a_transfer()
        {
            // Mode 1 swaps the pair: from BH-TL-02 it offers BH-TL-01. Mode 2 keeps to the same
            // bank's other accounts, so BH-TL-01 yields BH-USD-01 and BH-TL-02 yields BH-POS-01,
            // the first row of each filtered view.
            Assert.Equal("BH-TL-01", ProcessHelper.GetErpBankCodeFromLookUp("BH-TL-02", 1));
            Assert.Equal("BH-USD-01", ProcessHelper.GetErpBankCodeFromLookUp("BH-TL-01", 2));
            Assert.Equal("BH-POS-01", ProcessHelper.GetErpBankCodeFromLookUp("BH-TL-02", 2));
        }

        [Fact]
        public void The_project_reference_plasiyer_and_report_code_columns_follow_the_erp_parameters()
        {
            // With the seeded parameters all set to 'E', each column is expected to show.
            Assert.True(ProcessHelper.IsOpenProjectApp());
            Assert.True(ProcessHelper.IsOpenMuhRefApp());
            Assert.True(ProcessHelper.IsOpenPlasiyerApp());
            Assert.True(ProcessHelper.IsShowCurrentReportCode());
        }

        [Fact]
        public void A_parameter_other_than_E_hides_its_column()
        {
            // Three kinds of non-'E' value are covered at once: 'H', NULL and lowercase 'e'. All
            // four asserts expect false, so the check is case-sensitive and a missing value hides
            // its column.
            Db.Scalar("UPDATE TBLPARAM SET YEDEK11 = 'H', PLASIYER_VAR = NULL, CRAPKOD = 'e'");
            Db.Scalar("UPDATE TBLMUHAPRM SET REF = 'H'");
            try
            {
                Assert.False(ProcessHelper.IsOpenProjectApp());
                Assert.False(ProcessHelper.IsOpenMuhRefApp());
                Assert.False(ProcessHelper.IsOpenPlasiyerApp());
                Assert.False(ProcessHelper.IsShowCurrentReportCode());
            }
            finally
            {
                // The parameters are restored in finally because other tests, such as the one
                // above, expect every column open.
                Db.Scalar("UPDATE TBLPARAM SET YEDEK11 = 'E', PLASIYER_VAR = 'E', CRAPKOD = 'E'");
                Db.Scalar("UPDATE TBLMUHAPRM SET REF = 'E'");
            }
        }
    }
}
