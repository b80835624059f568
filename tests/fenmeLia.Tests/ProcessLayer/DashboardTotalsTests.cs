/*
 * Exercises ProcessHelper.GetApproximateData, which returns JSON with Borc, Alacak and Banka
 * totals for a named period. The test reads all four periods, then inserts customer, bank and cash
 * rows dated today and three years back. It reads the totals again and compares the differences,
 * so existing seed data does not affect the result, and finally deletes the inserted rows by their
 * DASH prefix.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using fenmeLia.Process;
using fenmeLia.Tests.ExternalTables;
using Newtonsoft.Json.Linq;
using Xunit;

namespace fenmeLia.Tests.ProcessLayer
{
    /// <summary>
    /// The dashboard's debt, credit and cash totals for a period (GetApproximateData, as FrmMain and
    /// the dashboard page ask for them): measured as what today's and an old movement add to them.
    /// </summary>
    [Collection("CloudService")]
    public class DashboardTotalsTests : ProcessTest
    {
        private static readonly string[] Periods = { "toDay", "toWeek", "toMonth", "All" };

        private static Dictionary<string, double[]> Totals() => Periods.ToDictionary(p => p, p =>
        {
            var json = JObject.Parse(ProcessHelper.GetApproximateData(p));
            // Each value is parsed with the tr-TR culture, and each array keeps the order Borc,
            // Alacak, Banka.
            return new[] { "Borc", "Alacak", "Banka" }.Select(k => double.Parse((string)json[k], new CultureInfo("tr-TR"))).ToArray();
        });

        [Fact]
        public void Each_period_adds_up_the_customer_bank_and_cash_movements_it_holds()
        {
            var before = Totals();
            var today = DateTime.Today.ToString("yyyy-MM-dd");
            var old = DateTime.Today.AddYears(-3).ToString("yyyy-MM-dd");
            Db.Scalar("INSERT INTO TBLCAHAR (CARI_KOD, TARIH, VADE_TARIHI, BELGE_NO, BORC, ALACAK, ENT_REF_KEY) VALUES " +
                "('120.01.003', @p0, @p0, 'DASH1', 100, 0, NULL), ('120.01.003', @p0, @p0, 'DASH2', 0, 11, 'DASH0002'), ('120.01.003', @p1, @p1, 'DASH3', 7, 0, NULL)", today, old);
            Db.Scalar("INSERT INTO TBLBNKHESTRA (ENTEGREFKEY, NETHESKODU, BELGENO, TARIH, BA, TUTAR, HARTURU) VALUES " +
                "('DASH0001', 'BH-TL-02', 'DASH1', @p0, 'A', 40, 5), ('DASH0002', 'BH-TL-02', 'DASH2', @p0, 'B', 11, 5)", today);
            Db.Scalar("INSERT INTO TBLKASA (KSMAS_KOD, FISNO, TIP, IO, TARIH, TUTAR) VALUES " +
                "('KASA01', 'DASH1', 'B', 'G', @p0, 25), ('KASA01', 'DASH2', 'B', 'C', @p0, 5)", today);
            try
            {
                var after = Totals();

                // Debt rises by 100 in every period from today's customer row; the 7 dated three
                // years back shows only in All, giving 107. Credit rises by 51 and Banka by 20 in
                // each period.
                var expected = new Dictionary<string, double[]>
                {
                    ["toDay"] = new double[] { 100, 51, 20 }, ["toWeek"] = new double[] { 100, 51, 20 }, ["toMonth"] = new double[] { 100, 51, 20 }, ["All"] = new double[] { 107, 51, 20 }
                };
                foreach (var period in Periods)
                    Assert.Equal(expected[period], after[period].Zip(before[period], (a, b) => Math.Round(a - b, 2)));
            }
            finally
            {
                // The rows are removed even on failure, so later totals are not shifted by them.
                Db.Scalar("DELETE FROM TBLCAHAR WHERE BELGE_NO LIKE 'DASH%'");
                Db.Scalar("DELETE FROM TBLBNKHESTRA WHERE BELGENO LIKE 'DASH%'");
                Db.Scalar("DELETE FROM TBLKASA WHERE FISNO LIKE 'DASH%'");
            }
        }
    }
}
