/*
 * Drives the AccountSummary statement screen through jobs S1 to S4: opening an account, listing
 * date ranges, prefilling lines from the ERP, and saving them as ERP vouchers that are then read
 * back from the voucher tables. Dialog answers are queued with Dialogs.Press before the action
 * that raises them and are used in order. Dialogs.Texts records each text shown, so the indexes in
 * the asserts count every dialog since opening, the credit warnings included. Open and Save wrap
 * the steps most tests share.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using welriDor.Common.Models;
using welriDor.Common.Services;
using Xunit;
using static fenmeLia.Tests.Vouchers.Vouchers;

namespace fenmeLia.Tests.Screens
{
    /// <summary>The statement screen's jobs S1 to S4, run as the user runs them.</summary>
    public class AccountSummaryTests : ScreenTest
    {
        private AccountSummary Open()
        {
            // OK is queued for the credit warning that opening a single account shows.
            Dialogs.Press(DialogResult.OK);
            return OpenAccountSummary(BirinciTl, BirinciTl, IkinciTl, AllBanks);
        }

        private void Save(AccountSummary form, bool grouped)
        {
            // Index 0 groups lines into one voucher a day; index 1 saves each line on its own.
            Field<ComboBoxEdit>(form, "comboAsGrouping").SelectedIndex = grouped ? 0 : 1;
            // Yes answers the save question and OK the closing message; a test that expects more
            // questions queues its own answers instead of calling Save.
            Dialogs.Press(DialogResult.Yes).Press(DialogResult.OK);
            Press(Field<Button>(form, "saveButton"));
        }

        [Fact]
        public void S1_opens_and_loads_the_account_and_answers_the_credit_warning()
        {
            var form = Open();
            // Opening shows exactly one dialog, the credit warning, and the grid starts empty.
            Assert.Single(Dialogs.Texts);
            Assert.Contains("kontör", Dialogs.Texts[0]);
            Assert.Equal("BIRINCI BANKA", Field<ComboBox>(form, "bankSelectorComboBox").Text);
            Assert.Equal(BirinciTl[0].Split(';')[0], Field<ComboBox>(form, "accountSelectorComboBox").Text);
            Assert.Empty(Lines(form));
        }

        [Fact]
        public void S1_a_refused_sign_in_closes_the_screen_and_refreshes_the_dashboard()
        {
            // The static token is set to an invalid value and put back in finally, since every
            // later test signs in with it.
            var idmToken = FintechEhoCloudService.IdmToken;
            FintechEhoCloudService.IdmToken = "expired";
            try
            {
                var account = new AccountInformation(BirinciTl[0], BirinciTl[1]);
                var refreshes = 0;
                // The form is built by hand so the refresh callback can be counted; the refused
                // sign-in is expected to call it once, dispose the form and show no dialog.
                var form = new AccountSummary(new BankAccountTransactionRequest(account, null, null), account, new List<AccountInformation> { account }, () => refreshes++);
                Dialogs.Start();
                form.Show();
                Pump();
                Assert.Equal(1, refreshes);
                Assert.True(form.IsDisposed);
                Assert.Empty(Dialogs.Texts);
            }
            finally
            {
                FintechEhoCloudService.IdmToken = idmToken;
            }
        }

        [Fact]
        public void S2_lists_a_date_range_for_one_bank_and_for_all_banks()
        {
            var form = Open();
            List(form, "2024-06-03", "2024-06-07", IkinciTl);
            Assert.Equal(new[] { "iki-1" }, Lines(form).Select(r => r.UniqueId));

            List(form, "2024-06-03", "2024-06-07", AllBanks);
            // Listing all banks adds the eight bir- lines. The ids are sorted because their order
            // is not asserted, and the bank-name column is visible.
            Assert.Equal(new[] { "bir-1", "bir-2", "bir-3", "bir-4", "bir-5", "bir-6", "bir-7", "bir-8", "iki-1" }, Lines(form).Select(r => r.UniqueId).OrderBy(i => i));
            Assert.True(Field<DevExpress.XtraGrid.Columns.GridColumn>(form, "colAccountBankName").Visible);
            // The credit warning comes for one account (on opening and listing it), not for all banks.
            Assert.Equal(2, Dialogs.Texts.Count(t => t.Contains("kontör")));
        }

        [Fact]
        public void S3_prefills_lines_from_the_erp_and_shows_the_voucher_of_a_saved_line()
        {
            var form = Open();
            List(form, "2024-06-12", "2024-06-12", BirinciTl);
            var line = Lines(form).Single();
            // The ERP prefills the customer, plasiyer and bank account code, marks the line
            // Kaydedilebilir and selects it, so Save works on it without further clicks.
            Assert.Equal(("120.01.001", "P01", "BH-TL-01", "Kaydedilebilir"), (line.ErpCustomerCode, line.PlasiyerCode, line.NetHesCode, line.Status));
            Assert.True(Field<GridView>(form, "gridView").IsRowSelected(0));

            Save(form, false);
            List(form, "2024-06-12", "2024-06-12", BirinciTl);
            line = Lines(form).Single();
            Assert.Equal("Eşlendi", line.Status);
            // Rows joins each row's columns with '|'. The bank log has one row under the line's
            // new voucher number, with ISLEMTIPI 0, counter account 120.01.001 and amount 800.
            Assert.Equal(new[] { "0|120.01.001|800" }, Rows("SELECT ISLEMTIPI, KARSIHESKOD, TUTAR FROM TBLBNKLOGTRA WHERE REFERANSNO = @p0", line.ErpFicheNoNew));
            Assert.Equal(("120.01.001", "P01", "EFT0612"), (line.ErpCustomerCode, line.PlasiyerCode, line.DekontNo));
        }

        [Fact]
        public void S4_saves_each_kind_of_line_as_its_erp_voucher()
        {
            var form = Open();
            List(form, "2024-06-03", "2024-06-07", BirinciTl);
            var lines = Lines(form).OrderBy(r => r.UniqueId).ToList();
            // Appending UniqueId and MissingField makes a failure name the line and requires
            // MissingField to add nothing.
            Assert.All(lines, l => Assert.Equal("Kaydedilebilir" + l.UniqueId, l.Status + l.UniqueId + l.MissingField));
            Assert.Equal("BH-TL-04", lines[1].ErpBankCode);

            Save(form, false);
            // Texts[0] and [1] are the credit warnings from opening and listing, [2] is the save
            // question answered Yes, and [3] is the closing message answered OK.
            Assert.StartsWith("Sadece Kaydedilebilir", Dialogs.Texts[2]);
            Assert.Contains("fiş oluşturma süreci tamamlandı", Dialogs.Texts[3]);
            Assert.All(lines, l => Assert.Equal("Aktarım Yapıldı" + l.UniqueId, l.TransactionResult + l.UniqueId));
            // The first two lines go to the bank log: a customer line with ISLEMTIPI 0, and a line
            // with ISLEMTIPI 2 against BH-TL-04.
            Assert.Equal(new[] { "0|120.01.002|1500" }, Rows("SELECT ISLEMTIPI, KARSIHESKOD, TUTAR FROM TBLBNKLOGTRA WHERE REFERANSNO = @p0", lines[0].ErpFicheNoNew));
            Assert.Equal(new[] { "2|BH-TL-04|2000" }, Rows("SELECT ISLEMTIPI, KARSIHESKOD, TUTAR FROM TBLBNKLOGTRA WHERE REFERANSNO = @p0", lines[1].ErpFicheNoNew));
            // A bank voucher is numbered by its statement line's document number.
            Assert.Contains("M|780.01.001|40", Rows("SELECT C_M, KOD, TUTAR FROM TBLDEKOTRA WHERE FISNO = @p0", lines[2].DekontNo));
            Assert.Contains("M|309.01.001|300", Rows("SELECT C_M, KOD, TUTAR FROM TBLDEKOTRA WHERE FISNO = @p0", lines[3].DekontNo));
            // The cheque and note lines take the numbers MC0201 and MS0201, the cash line goes to
            // KASA01, and the last line only needs to have some voucher number.
            Assert.Equal(("MC0201", "MS0201"), (lines[4].ErpFicheNo, lines[5].ErpFicheNo));
            Assert.Equal(new[] { "KASA01|750" }, Rows("SELECT KSMAS_KOD, TUTAR FROM TBLKASA WHERE FISNO = @p0", lines[6].ErpFicheNoNew));
            Assert.NotEmpty(lines[7].ErpFicheNo);
        }

        [Fact]
        public void S4_saves_bank_and_journal_lines_grouped_into_one_voucher_a_day()
        {
            var form = Open();
            List(form, "2024-06-10", "2024-06-10", BirinciTl);
            Save(form, true);
            var lines = Lines(form).OrderBy(r => r.UniqueId).ToList();
            Assert.All(lines, l => Assert.Equal("Eşlendi" + l.UniqueId, l.Status + l.UniqueId));
            Assert.Equal(lines[0].ErpFicheNo, lines[1].ErpFicheNo);
            Assert.Equal(lines[2].ErpFicheNo, lines[3].ErpFicheNo);
            Assert.NotEqual(lines[0].ErpFicheNo, lines[2].ErpFicheNo);
            // The two fees of the day are one bank voucher, numbered by its last statement line.
            Assert.Equal(new[] { "780.01.001|15", "780.01.001|25" }, Rows("SELECT KOD, TUTAR FROM TBLDEKOTRA WHERE FISNO = @p0 AND C_M = @p1", lines[1].DekontNo, "M").OrderBy(r => r));
        }

        [Fact]
        public void S4_tags_each_bank_row_of_a_grouped_voucher_with_its_own_line()
        {
            var form = Open();
            List(form, "2024-06-19", "2024-06-19", BirinciTl);
            // Only the first line has a bank counter account; the second line's null code is read
            // as empty.
            Assert.Equal(new[] { "BH-TL-04", "" }, Lines(form).OrderBy(r => r.UniqueId).Select(l => l.ErpBankCode ?? ""));
            Save(form, true);

            // One voucher: the line with a bank counter account has two bank rows, the fee one.
            Assert.Equal(new[] { "BH-TL-01", "BH-TL-04" }, Rows("SELECT NETHESKODU FROM TBLBNKHESTRA WHERE YEDEK15 = @p0 ORDER BY NETHESKODU", "bir-41"));
            // bir-42 has only the statement bank's row, while bir-41 also has its counter row;
            // YEDEK15 keeps each row's own line id inside the shared voucher.
            Assert.Equal(new[] { "BH-TL-01" }, Rows("SELECT NETHESKODU FROM TBLBNKHESTRA WHERE YEDEK15 = @p0", "bir-42"));
            // Listing again shows both lines matched.
            List(form, "2024-06-19", "2024-06-19", BirinciTl);
            Assert.All(Lines(form), l => Assert.Equal("Eşlendi" + l.UniqueId, l.Status + l.UniqueId));
        }

        [Fact]
        public void S4_saves_a_transfer_from_another_own_bank_and_asks_before_saving_one_like_it_again()
        {
            var form = Open();
            List(form, "2024-06-17", "2024-06-17", BirinciTl);
            var lines = Lines(form);
            Assert.Equal(new[] { "bir-31", "bir-32", "bir-33" }, lines.Select(l => l.UniqueId));
            // All three lines are transfers from BH-TL-02, another own account.
            Assert.All(lines, l => Assert.Equal("BH-TL-02", l.ErpBankCode));

            // The second line has the first one's amount, the third its document number: each is asked about,
            // "No" keeps the line out for good, "Yes" saves it again.
            Dialogs.Press(DialogResult.Yes).Press(DialogResult.No).Press(DialogResult.Yes).Press(DialogResult.OK);
            // Texts[2] is the save question (Yes), [3] the duplicate question for bir-32 (No), [4]
            // the duplicate question for bir-33 (Yes), and then OK closes.
            Press(Field<Button>(form, "saveButton"));

            // The date and amount are shown in Turkish format, with '.' for thousands and ',' for
            // decimals.
            Assert.Equal("17.06.2024 tarihinde 2.750,00 TL'lik fiş daha önce oluşturulmuştur. Tekrar Oluşturmak istediğinize emin misiniz ?", Dialogs.Texts[3]);
            Assert.Contains("17.06.2024 tarihinde 2.800,00 TL'lik", Dialogs.Texts[4]);
            // The refused line stays Aktarılmayacak, is written with status 3 to
            // WELRIDOR_VOUCHERTYPE, and has no bank rows.
            Assert.Equal(new[] { "Eşlendi", "Aktarılmayacak", "Eşlendi" }, lines.Select(l => l.Status));
            Assert.Equal(new[] { "1|B|BH-TL-02" }, Rows("SELECT ISLEMTIPI, BA, KARSIHESKOD FROM TBLBNKLOGTRA WHERE REFERANSNO = @p0", lines[0].ErpFicheNoNew));
            // bir-31's voucher has a B row on the own account BH-TL-01 and an A row on BH-TL-02,
            // both for 2750.
            Assert.Equal(new[] { "BH-TL-01|B|2750", "BH-TL-02|A|2750" }, Rows("SELECT NETHESKODU, BA, TUTAR FROM TBLBNKHESTRA WHERE YEDEK15 = @p0 ORDER BY NETHESKODU", "bir-31"));
            Assert.Empty(Rows("SELECT NETHESKODU FROM TBLBNKHESTRA WHERE YEDEK15 = @p0", "bir-32"));
            Assert.Equal(new[] { "3" }, Rows("SELECT Status FROM WELRIDOR_VOUCHERTYPE WHERE UniqueId = @p0", "bir-32"));
            // bir-33, confirmed again, gets its two bank rows just as bir-31 did.
            Assert.Equal(2, Rows("SELECT NETHESKODU FROM TBLBNKHESTRA WHERE YEDEK15 = @p0", "bir-33").Count);
        }

        [Fact]
        public void A_range_over_180_days_is_not_listed_and_nothing_selected_is_not_saved()
        {
            var form = Open();
            // 2024-01-01 to 2024-07-15 spans 196 days, which is over the 180-day limit, so nothing
            // is listed.
            List(form, "2024-01-01", "2024-07-15", BirinciTl);
            Assert.Empty(Lines(form));

            List(form, "2024-06-04", "2024-06-04", IkinciTl);
            // With no row selected, Save writes no voucher and every ErpFicheNo stays empty.
            Field<GridView>(form, "gridView").ClearSelection();
            Press(Field<Button>(form, "saveButton"));
            Assert.All(Lines(form), l => Assert.Equal("", l.ErpFicheNo));
            // Only the credit warnings: no question, no message.
            Assert.All(Dialogs.Texts, t => Assert.Contains("kontör", t));
        }
    }
}
