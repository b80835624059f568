/*
 * Drives the account statement screen through its grid tools as a user would. Each test opens the
 * screen with OpenStatement or OpenAccountSummary and List, ticks or focuses lines, and presses a
 * button, menu item or cell button. It then reads the lines back from the grid view. Any dialog
 * the action opens is answered by Dialogs, so answers are queued before the action; the timer
 * gives the head of the queue to the next modal form it finds. Private helpers reach the form's
 * controls by field name, find grid rows by UniqueId and read the lookup requests the plug-in host
 * recorded. WithoutCurrencySettings points the cloud service at a second server for one run and
 * restores its address and token afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DocumentFormat.OpenXml.Packaging;
using fenmeLia.Models;
using fenmeLia.Tests.ProcessLayer;
using LPlugin;
using PdfSharp.Pdf.IO;
using welriDor.Common.Models;
using welriDor.Common.Models.Enums;
using welriDor.Common.Services;
using welriDor.Common.Utility;
using Xunit;
using static fenmeLia.Tests.Vouchers.Vouchers;

namespace fenmeLia.Tests.Screens
{
    /// <summary>
    /// The statement screen's tools on the lines of an ING account (ing-1 to ing-4 of the cloud
    /// stand-in, September 2024, ing-5, October 2024, and ing-6, November 2024) and of a USD account (scrb-1 to scrb-4,
    /// December 2024): each test lists them as the user does and works on its own lines.
    /// </summary>
    [Collection("CloudService")]
    public class AccountSummaryToolsTests : ScreenTest
    {
        /// <summary>
        /// The first element is handed to AccountInformation as the account's parameters, the
        /// second as its bank name; OpenAccountSummary and List both take the pair in this form.
        /// </summary>
        private static readonly string[] IngTl = { "TR320009900000000099001122;TL;0777-99001122;bnk-ing;idm;tenant-1;acc-ing-tl;0099;false", "ING BANK" };
        private static readonly string[] BirinciUsd = { "TR580001000000000012345679;USD;0001-12345679;bnk-birinci;idm;tenant-1;acc-bir-usd;0001;false", "BIRINCI BANKA" };
        /// <summary>
        /// The host records each request the screen sends it; tests read Requests.Last() to check
        /// the action type, mode and content sent.
        /// </summary>
        private readonly LogoPluginHost _host;

        public AccountSummaryToolsTests(ProcessFixture fixture)
        {
            _host = fixture.Host;
        }

        [Fact]
        public void S5_the_voucher_type_button_asks_the_type_and_retypes_the_selected_line()
        {
            var form = OpenStatement();
            Assert.Equal("R01", Row(form, "ing-1").MuhRefCode);
            Select(form, "ing-1");
            // Two answers are queued before the button is pressed: the type dialog gets Other and
            // "Evet", and the result message that follows gets OK, so Texts.Last holds that
            // message.
            Dialogs.Then(d =>
            {
                Dialogs.Controls(d).OfType<ComboBox>().Single().SelectedItem = TransactionVoucherType.Other.GetDescription();
                Dialogs.Button(d, b => b.Text == "Evet").PerformClick();
            }).Press(DialogResult.OK);

            // Only the selected ing-1 is retyped; ing-3 keeps its HavaleEft type, as checked
            // below.
            Press(Field<Button>(form, "changeSlipTypeButton"));

            var row = Row(form, "ing-1");
            Assert.Equal((int)TransactionVoucherType.Other, row.VoucherType);
            // Retyping to Other fills the line's bank code and empties its accounting reference
            // and project codes.
            Assert.Equal("BH-TL-02", row.ErpBankCode);
            Assert.Equal("", row.MuhRefCode);
            Assert.Equal("", row.ProjectCode);
            Assert.Equal(TransactionVoucherType.HavaleEft.Int(), Row(form, "ing-3").VoucherType);
            Assert.Contains("başarıyla", Dialogs.Texts.Last());
        }

        [Fact]
        public void S5_credit_card_picked_in_the_buttons_dialog_leaves_the_credit_lines_as_they_are()
        {
            var form = OpenStatement();
            Select(form, "ing-1");
            // ing-1 is first made an Other line with series "DK", so the later credit card pick
            // can be checked against a line that already has its own values.
            Dialogs.Then(d => PickSlipType(d, TransactionVoucherType.Other)).Press(DialogResult.OK);
            Press(Field<Button>(form, "changeSlipTypeButton"));
            PressEditorButton(form, "ing-1", "DekontSeriNo");
            Assert.Equal("DK", Row(form, "ing-1").DekontSeriNo);

            // Both lines are ticked with ing-1 focused. After CreditCard is picked, ing-4 takes
            // the new type, while ing-1 keeps Other and "DK".
            Select(form, "ing-1", "ing-4");
            Dialogs.Then(d => PickSlipType(d, TransactionVoucherType.CreditCard)).Press(DialogResult.OK);
            Press(Field<Button>(form, "changeSlipTypeButton"));

            Assert.Equal((TransactionVoucherType.Other.Int(), "DK"), (Row(form, "ing-1").VoucherType, Row(form, "ing-1").DekontSeriNo));
            Assert.Equal(TransactionVoucherType.CreditCard.Int(), Row(form, "ing-4").VoucherType);
        }

        [Fact]
        public void S6_the_code_cells_buttons_fill_the_cell_from_the_hosts_lookup()
        {
            var form = OpenStatement();

            // With no kind given, the first button that is not Delete is pressed, which opens the
            // host's lookup. Filling the customer code empties the bank code, and the next step
            // shows the reverse.
            PressEditorButton(form, "ing-1", "ErpCustomerCode");
            Assert.Equal("CARIANA", LastLookUpView());
            Assert.Equal("120.01.001", Row(form, "ing-1").ErpCustomerCode);
            Assert.Equal("", Row(form, "ing-1").ErpBankCode);

            PressEditorButton(form, "ing-1", "ErpBankCode");
            Assert.Equal("BH-TL-01", Row(form, "ing-1").ErpBankCode);
            Assert.Equal("", Row(form, "ing-1").ErpCustomerCode);

            // The Delete button empties the cell, and the line's status falls back to
            // MissingInformation.
            PressEditorButton(form, "ing-1", "MuhRefCode", ButtonPredefines.Delete);
            Assert.Equal("", Row(form, "ing-1").MuhRefCode);
            Assert.Equal(DataStatus.MissingInformation.GetDescription(), Row(form, "ing-1").Status);
        }

        [Fact]
        public void S6_the_card_series_accounting_cash_box_and_bank_accounting_cells_follow_the_type_picked_from_the_menu()
        {
            var form = OpenStatement();
            Select(form, "ing-4");
            // The confirmation is answered with "Evet" and the message after it with OK; both
            // answers are queued before the menu item opens them.
            Dialogs.Press("Evet").Press(DialogResult.OK);
            Pick(form, "creditCardSlipMenuItem");
            Assert.Equal(TransactionVoucherType.CreditCard.Int(), Row(form, "ing-4").VoucherType);

            PressEditorButton(form, "ing-4", "ErpCreditCardNo");
            PressEditorButton(form, "ing-4", "DekontSeriNo");
            PressEditorButton(form, "ing-4", "AccountingCode");
            PressEditorButton(form, "ing-4", "ErpSafeDepositCode");
            var row = Row(form, "ing-4");
            // The safe deposit code can be null, so it is read with ?? "". On a credit card line
            // it stays empty even after its button is pressed.
            Assert.Equal(("KK01", "DK", "102", "", ""), (row.ErpCreditCardNo, row.DekontSeriNo, row.AccountingCode, row.ErpCustomerCode, row.ErpSafeDepositCode ?? ""));

            Dialogs.Press("Evet").Press(DialogResult.OK);
            Pick(form, "safeDepositSlipMenuItem");
            PressEditorButton(form, "ing-4", "ErpSafeDepositCode");
            Assert.Equal("KASA01", Row(form, "ing-4").ErpSafeDepositCode);

            Dialogs.Press("Evet").Press(DialogResult.OK);
            Pick(form, "perDiemSlipMenuItem");
            // The bank accounting column is checked once the per-diem type is picked. Its Delete
            // button and then its lookup button show that the cell can be emptied and filled
            // again.
            Assert.True(Field<DevExpress.XtraGrid.Columns.GridColumn>(form, "colBankAccountingCode").Visible);
            PressEditorButton(form, "ing-4", "ErpBankAccountingCode", ButtonPredefines.Delete);
            Assert.Equal("", Row(form, "ing-4").ErpBankAccountingCode);
            PressEditorButton(form, "ing-4", "ErpBankAccountingCode");
            Assert.Equal("102", Row(form, "ing-4").ErpBankAccountingCode);
        }

        [Fact]
        public void S6_the_cheque_cell_takes_the_cheques_picked_when_their_currency_and_amount_are_the_lines()
        {
            var form = OpenStatement();
            Assert.Equal("", Row(form, "ing-2").ErpCheckBillNo ?? "");

            // The first two cheques are refused, MC0303 for its currency and MC0302 for its
            // amount. Each refusal is a message answered with OK, and the cell stays empty.
            Dialogs.Then(d => PickCheque(d, c => c.CheckBillNo == "MC0303")).Press(DialogResult.OK);
            PressEditorButton(form, "ing-2", "ErpCheckBillNo");
            Assert.Contains("para birimi", Dialogs.Texts.Last());

            Dialogs.Then(d => PickCheque(d, c => c.CheckBillNo == "MC0302")).Press(DialogResult.OK);
            PressEditorButton(form, "ing-2", "ErpCheckBillNo");
            Assert.Contains("tutarı", Dialogs.Texts.Last());
            Assert.Equal("", Row(form, "ing-2").ErpCheckBillNo ?? "");

            // No OK is queued here because the fitting cheque opens no message. Taking it also
            // brings the cheque's project code, PRJ01, onto the line.
            Dialogs.Then(d => PickCheque(d, c => c.CheckBillNo == "MC0301"));
            PressEditorButton(form, "ing-2", "ErpCheckBillNo");
            Assert.Equal("MC0301", Row(form, "ing-2").ErpCheckBillNo);
            Assert.Equal("PRJ01", Row(form, "ing-2").ProjectCode);
        }

        [Fact]
        public void S6_the_opposite_currency_cell_of_a_customer_with_no_fixed_currency_takes_the_currency_picked_and_its_amount()
        {
            // October lists only ing-5, a line whose customer has no fixed currency, so its
            // opposite currency can change.
            var form = OpenAccountSummary(IngTl, IngTl);
            List(form, "2024-10-01", "2024-10-31", IngTl);
            Assert.Equal(("120.03.001", "TL", true), (Row(form, "ing-5").ErpCustomerCode, Row(form, "ing-5").OppositeCurr, Row(form, "ing-5").OppositeCurrencyCanChange));

            // The button opens the EHOKUR lookup. The row it returns sets the type to 1, the
            // currency to USD and the amount to 31.804.
            PressEditorButton(form, "ing-5", "OppositeCurr");

            Assert.Equal("EHOKUR", LastLookUpView());
            var row = Row(form, "ing-5");
            Assert.Equal((1, "USD", (double?)31.804), (row.OppositeCurrType, row.OppositeCurr, row.OppositeCurrAmount));
        }

        [Fact]
        public void S6_a_firm_without_currency_settings_still_gets_the_rate_of_a_foreign_currency_line_when_listing()
        {
            // The screen is opened inside the run, so it loads its firm data from the server
            // started without currency settings.
            WithoutCurrencySettings(() =>
            {
                var form = OpenAccountSummary(BirinciUsd, BirinciUsd);
                List(form, "2024-12-01", "2024-12-31", BirinciUsd);

                // Rounded to no decimals, as the screen's start does for such a firm: the day's rate of a new line, and
                // that of a saved one, 12,900 TL for 400 USD.
                Assert.Equal(((double?)32, (double?)32), (Row(form, "scrb-3").CurrencyRate, Row(form, "scrb-4").CurrencyRate));
            });
        }

        [Fact]
        public void S6_a_customer_picked_by_hand_gets_the_lines_receiver_account_on_its_card_when_the_line_is_saved()
        {
            var form = OpenAccountSummary(IngTl, IngTl);
            List(form, "2024-11-01", "2024-11-30", IngTl);
            // The customer code is filled by hand through the lookup before the save. The save's
            // question is then answered with Yes and its closing message with OK.
            PressEditorButton(form, "ing-6", "ErpCustomerCode");
            Select(form, "ing-6");
            Dialogs.Press(DialogResult.Yes).Press(DialogResult.OK);
            Press(Field<Button>(form, "saveButton"));

            Assert.Equal(DataStatus.Paired.GetDescription(), Row(form, "ing-6").Status);
            // Rows reads the database: the receiver account's IBAN must give exactly one bank card
            // row under the customer code picked from the lookup.
            Assert.Equal(new[] { "1|120.01.001|0046|0321|77708008|H|0" }, Rows("SELECT ISLETME_KODU, CARIKODU, BANKAKODU, SUBEKODU, BANKAHESNO, DEFAULTMU, YEDEK3 " +
                "FROM TBLCABNKSABIT WHERE IBANNO = @p0", "TR270004600000000077708008"));
        }

        [Fact]
        public void S7_a_code_applied_to_all_fills_the_selected_lines_of_the_types_that_take_it()
        {
            var form = OpenStatement();
            // The focused line is the cheque line, which takes no customer code: its salesperson stays.
            var chequePlasiyer = Row(form, "ing-2").PlasiyerCode;
            // ing-2 is listed first so that it is the focused line, while ing-1 and ing-4 are only
            // ticked.
            Select(form, "ing-2", "ing-1", "ing-4");

            // No answer is queued, so the closing message is shut with its cancel, no or OK
            // button, and its text still lands in Texts.
            Pick(form, "setAllCustomerCodeMenuItem");

            Assert.Equal("120.01.001", Row(form, "ing-1").ErpCustomerCode);
            Assert.Equal("", Row(form, "ing-1").ErpBankCode);
            Assert.Equal("120.01.001", Row(form, "ing-4").ErpCustomerCode);
            Assert.True(string.IsNullOrEmpty(Row(form, "ing-2").ErpCustomerCode));
            Assert.Equal(chequePlasiyer, Row(form, "ing-2").PlasiyerCode);
            Assert.Contains("tanımlama", Dialogs.Texts.Last());
        }

        [Fact]
        public void S8_a_saved_line_opens_its_erp_voucher_to_view_and_to_change()
        {
            var form = OpenStatement();
            // Only the save's question is queued an answer (Yes); any later message is closed by
            // Dialogs' fallback. The save gives the line an ERP voucher number, which the checks
            // below rely on.
            Select(form, "ing-3");
            Dialogs.Press(DialogResult.Yes);
            Press(Field<Button>(form, "saveButton"));
            var ficheNo = Row(form, "ing-3").ErpFicheNo;
            Assert.False(string.IsNullOrEmpty(ficheNo));

            // Each menu item sends the host an openForm request: the first in view mode, the
            // second in edit mode. Both carry the same content, holding the bank code and the
            // voucher number.
            Pick(form, "ficInceleToolStripMenuItem");
            var view = _host.Requests.Last();
            Pick(form, "fisDegistirToolStripMenuItem");
            var change = _host.Requests.Last();

            Assert.Equal(("openForm", "view"), ((string)view["actType"], (string)view["mode"]));
            Assert.Equal(("openForm", "edit"), ((string)change["actType"], (string)change["mode"]));
            Assert.Contains("\"BH-TL-05\",\"" + ficheNo + "\"", (string)view["content"]);
            Assert.Equal((string)view["content"], (string)change["content"]);
        }

        [Fact]
        public void S8_saved_lines_whose_bank_voucher_or_cheque_lines_are_missing_are_listed_as_saved()
        {
            // The December listing of the USD account holds scrb-1 and scrb-2, saved lines that
            // still show their voucher numbers; scrb-2 has USD and no rate.
            var form = OpenAccountSummary(BirinciUsd, BirinciUsd);
            List(form, "2024-12-01", "2024-12-31", BirinciUsd);

            Assert.Equal(("SCRB1", "TL"), (Row(form, "scrb-1").ErpFicheNo, Row(form, "scrb-1").OppositeCurr));
            Assert.Equal(("SCRB2", "USD", (double?)null), (Row(form, "scrb-2").ErpFicheNo, Row(form, "scrb-2").OppositeCurr, Row(form, "scrb-2").CurrencyRate));
        }

        [Fact]
        public void S9_the_receipt_of_a_line_is_merged_into_one_pdf_under_temp_and_a_line_without_one_is_told_so()
        {
            // The receipt is written under the temp folder's welriDor directory and named after
            // the line's UniqueId. It is deleted first, so File.Exists proves this run wrote it.
            var file = Path.Combine(Path.GetTempPath(), "welriDor", "Dekont-ing-1.pdf");
            File.Delete(file);
            var form = OpenStatement();
            Select(form, "ing-1");

            Pick(form, "viewDekontPdfMenuItem");

            Assert.True(File.Exists(file));
            // The merged file for ing-1 must hold three pages.
            using (var pdf = PdfReader.Open(file, PdfDocumentOpenMode.Import))
                Assert.Equal(3, pdf.PageCount);

            // ing-2 has no receipt, so the menu item shows a message, answered with the OK queued
            // here.
            Select(form, "ing-2");
            Dialogs.Press(DialogResult.OK);
            Pick(form, "viewDekontPdfMenuItem");
            Assert.Contains("Dekont görüntüleme sağlanamamaktadır", Dialogs.Texts.Last());
        }

        [Fact]
        public void S10_a_line_marked_not_to_be_transferred_stays_so_over_a_reopen_until_taken_back()
        {
            var form = OpenStatement();
            Select(form, "ing-4");
            // No dialog is queued for marking. Closing and reopening the form shows that the
            // status is kept, and taking the mark back turns the line Registrable.
            Pick(form, "setTransactionNonTransferableMenuItem");
            Assert.Equal(DataStatus.NonTransferable.GetDescription(), Row(form, "ing-4").Status);
            form.Close();

            form = OpenStatement();
            Assert.Equal(DataStatus.NonTransferable.GetDescription(), Row(form, "ing-4").Status);
            Select(form, "ing-4");
            Pick(form, "setTransactionTransferableMenuItem");
            Assert.Equal(DataStatus.Registrable.GetDescription(), Row(form, "ing-4").Status);
            form.Close();

            form = OpenStatement();
            Assert.Equal(DataStatus.Registrable.GetDescription(), Row(form, "ing-4").Status);
        }

        [Fact]
        public void S11_the_list_is_saved_as_a_pdf_and_an_xlsx_file_that_open()
        {
            // Both export tests use these fixed temp names and delete them first, so the checks
            // read only this run's files.
            var pdf = Path.Combine(Path.GetTempPath(), "hesap-ozeti-test.pdf");
            var xlsx = Path.Combine(Path.GetTempPath(), "hesap-ozeti-test.xlsx");
            File.Delete(pdf);
            File.Delete(xlsx);
            var form = OpenStatement();

            // Each answer types the path into the save dialog, which the export button opens.
            Dialogs.Then(d => SaveAs(d, pdf));
            Press(Field<Button>(form, "saveAsPdfButton"));
            Dialogs.Then(d => SaveAs(d, xlsx));
            Press(Field<Button>(form, "saveAsExcelButton"));

            // A PDF file starts with "%PDF", so the first four characters show the export wrote a
            // PDF; opening it with PdfReader then checks that it parses.
            Assert.Equal("%PDF", new string(File.ReadAllText(pdf).Take(4).ToArray()));
            using (var document = PdfReader.Open(pdf, PdfDocumentOpenMode.Import))
                Assert.True(document.PageCount >= 1);
            using (var document = SpreadsheetDocument.Open(xlsx, false))
            {
                // The description may sit in the sheet or in the shared string table. That part
                // may be absent, hence ?. on it.
                var text = document.WorkbookPart.WorksheetParts.Single().Worksheet.InnerText + document.WorkbookPart.SharedStringTablePart?.SharedStringTable.InnerText;
                Assert.Contains("ORNEK GIDA HAVALE", text);
            }
        }

        [Fact]
        public void S11_the_xlsx_has_the_amount_and_currency_and_each_export_heads_with_the_dates_listed()
        {
            var pdf = Path.Combine(Path.GetTempPath(), "hesap-ozeti-test.pdf");
            var xlsx = Path.Combine(Path.GetTempPath(), "hesap-ozeti-test.xlsx");
            File.Delete(pdf);
            File.Delete(xlsx);
            var form = OpenStatement();
            var headers = new List<string>();
            // PrintInitialize runs on each export, so headers.Last is the page header of the
            // latest export.
            View(form).PrintInitialize += (s, e) => headers.Add(View(form).OptionsPrint.RtfPageHeader);

            Dialogs.Then(d => SaveAs(d, xlsx));
            Press(Field<Button>(form, "saveAsExcelButton"));
            using (var document = SpreadsheetDocument.Open(xlsx, false))
            {
                // Single fails the test unless exactly one row holds the description. That row's
                // cells must also hold the amount as "900,00" and the currency "TL".
                var line = document.WorkbookPart.WorksheetParts.Single().Worksheet.Descendants<DocumentFormat.OpenXml.Spreadsheet.Row>()
                    .Select(r => r.Elements<DocumentFormat.OpenXml.Spreadsheet.Cell>().Select(c => c.InnerText).ToList()).Single(r => r.Contains("ORNEK GIDA HAVALE"));
                Assert.Contains("900,00", line);
                Assert.Contains("TL", line);
            }
            // The dates are formatted with the current culture's short date (":d"), the same
            // format the header is expected to use.
            Assert.Contains($"{new DateTime(2024, 9, 1):d} - {new DateTime(2024, 9, 30):d}", headers.Last());

            List(form, "2024-10-01", "2024-10-31", IngTl);
            Dialogs.Then(d => SaveAs(d, pdf));
            Press(Field<Button>(form, "saveAsPdfButton"));
            Assert.Contains($"{new DateTime(2024, 10, 1):d} - {new DateTime(2024, 10, 31):d}", headers.Last());
        }

        [Fact]
        public void S11_a_pdf_that_cannot_be_written_leaves_the_list_as_it_was()
        {
            // The locked file's width and listing are checked after a failed export.
            var pdf = Path.Combine(Path.GetTempPath(), "hesap-ozeti-locked.pdf");
            var form = OpenStatement();
            var width = View(form).Columns["Description"].Width;

            // FileShare.None keeps the file open exclusively while the export runs, so writing it
            // fails.
            using (new FileStream(pdf, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
            {
                // The file is there, so the save dialog asks to replace it: the name is given after this answer ends.
                Dialogs.Then(d => d.BeginInvoke((Action)(() => SaveAs(d, pdf)))).Press(DialogResult.OK);
                Press(Field<Button>(form, "saveAsPdfButton"));
            }

            // The Description column's width is unchanged after the failure, and listing still
            // works: October shows only ing-5.
            Assert.Equal(width, View(form).Columns["Description"].Width);
            List(form, "2024-10-01", "2024-10-31", IngTl);
            Assert.Equal(new[] { "ing-5" }, Lines(form).Select(l => l.UniqueId));
        }

        [Fact]
        public void S12_f9_opens_the_menu_ctrl_c_copies_the_cell_the_balance_column_shows_and_the_grouping_is_kept()
        {
            var form = OpenStatement();
            var view = View(form);
            // The menu the grid control itself carries is the one F9 is expected to open.
            var menu = Field<GridControl>(form, "grdAccountSummary").ContextMenuStrip;
            view.FocusedRowHandle = Line(form, "ing-3");
            view.FocusedColumn = view.Columns["Description"];

            // Key calls OnKeyUp, and Pump lets the menu show before Visible is read.
            Key(form, Keys.F9, up: true);
            Pump();
            Assert.True(menu.Visible);
            menu.Close();

            // Ctrl+C is sent as a key down to the grid's Grid control. It copies the focused cell,
            // ing-3's Description.
            Key(Field<GridControl>(form, "grdAccountSummary").Grid, Keys.Control | Keys.C, up: false);
            Assert.Equal("ORNEK GIDA HAVALE", Clipboard.GetText());

            Assert.False(Field<DevExpress.XtraGrid.Columns.GridColumn>(form, "colStringBalance").Visible);
            Field<CheckBox>(form, "chcShowBalanceColumn").Checked = true;
            Assert.True(Field<DevExpress.XtraGrid.Columns.GridColumn>(form, "colStringBalance").Visible);

            var grouping = Field<ComboBoxEdit>(form, "comboAsGrouping");
            var kept = grouping.SelectedIndex;
            // 1 - kept flips between the first two items, for example 0 becomes 1, so the reopened
            // form must show the other value.
            grouping.SelectedIndex = 1 - kept;
            form.Close();
            Pump();
            // The reopened form reads the kept grouping. finally puts the old index back and
            // closes the form, so later tests start from the same grouping.
            form = OpenAccountSummary(IngTl, IngTl);
            try
            {
                Assert.Equal(1 - kept, Field<ComboBoxEdit>(form, "comboAsGrouping").SelectedIndex);
            }
            finally
            {
                Field<ComboBoxEdit>(form, "comboAsGrouping").SelectedIndex = kept;
                form.Close();
                Pump();
            }
        }

        /// <summary>Opens the ING account's statement and lists September 2024, as the user does.</summary>
        private AccountSummary OpenStatement()
        {
            var form = OpenAccountSummary(IngTl, IngTl);
            List(form, "2024-09-01", "2024-09-30", IngTl);
            // The listing is checked here, so every test that starts from this screen knows the
            // September lines are shown.
            Assert.Contains("ing-1", Lines(form).Select(l => l.UniqueId));
            return form;
        }

        private static GridView View(AccountSummary form) => Field<GridView>(form, "gridView");

        /// <summary>
        /// Scans row handles 0 to RowCount - 1 for the UniqueId. First throws when no line matches,
        /// which fails the test.
        /// </summary>
        private static int Line(AccountSummary form, string id) =>
            Enumerable.Range(0, View(form).RowCount).First(h => ((DorlevelAccountSummaryData)View(form).GetRow(h)).UniqueId == id);

        private static DorlevelAccountSummaryData Row(AccountSummary form, string id) => (DorlevelAccountSummaryData)View(form).GetRow(Line(form, id));

        /// <summary>Ticks the lines' check boxes, the first one focused.</summary>
        private static void Select(AccountSummary form, params string[] ids)
        {
            var view = View(form);
            // Earlier ticks are cleared first. ids must hold at least one id, since ids[0] is
            // focused.
            view.ClearSelection();
            foreach (var id in ids)
                view.SelectRow(Line(form, id));
            view.FocusedRowHandle = Line(form, ids[0]);
            Pump();
        }

        /// <summary>Clicks the line's cell, which opens its button editor, and presses the editor's button of that kind (else its lookup button).</summary>
        private static void PressEditorButton(AccountSummary form, string id, string field, ButtonPredefines? kind = null)
        {
            var view = View(form);
            view.FocusedRowHandle = Line(form, id);
            view.FocusedColumn = view.Columns[field];
            // ShowEditor opens the focused cell's editor. The cast fails if that column's editor
            // is not a ButtonEdit.
            view.ShowEditor();
            var editor = (ButtonEdit)view.ActiveEditor;
            // The editor's buttons are Button controls whose Tag is the EditorButton, whose Kind
            // is compared with the one asked for. With kind null, the first button that is not
            // Delete is chosen.
            editor.Controls.OfType<Button>().First(b => kind == null ? ((EditorButton)b.Tag).Kind != ButtonPredefines.Delete : ((EditorButton)b.Tag).Kind == kind).PerformClick();
            Pump();
            // CloseEditor runs after the pump, so the value set by the button's action is posted
            // to the row.
            view.CloseEditor();
        }

        private string LastLookUpView() =>
            (string)Newtonsoft.Json.Linq.JObject.Parse((string)_host.Requests.Last(r => (string)r["actType"] == "openLookUp")["NetLookUp"])["ViewName"];

        /// <summary>In the cheque picker, ticks the first cheque that fits and presses "Seç".</summary>
        private static void PickCheque(Form picker, Func<CheckBillModel, bool> fits)
        {
            var view = Field<GridView>(picker, "gridView");
            // First fails the test when no cheque fits. The row is ticked by selecting it, then
            // "Seç" hands the ticked ones back.
            view.SelectRow(Enumerable.Range(0, view.RowCount).First(h => fits((CheckBillModel)view.GetRow(h))));
            Dialogs.Button(picker, b => b.Text == "Seç").PerformClick();
        }

        /// <summary>In the voucher type dialog, picks the type and presses "Evet".</summary>
        private static void PickSlipType(Form dialog, TransactionVoucherType type)
        {
            Dialogs.Controls(dialog).OfType<ComboBox>().Single().SelectedItem = type.GetDescription();
            Dialogs.Button(dialog, b => b.Text == "Evet").PerformClick();
        }

        /// <summary>Types the file's path in the save dialog and presses its save button.</summary>
        private static void SaveAs(Form dialog, string path)
        {
            // The file name box is the first ComboBox with DropDown style. The save button's text
            // is compared with its "&" removed.
            var name = Dialogs.Controls(dialog).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown);
            name.Text = path;
            Dialogs.Button(dialog, b => b.Text.Replace("&", "") == "Save").PerformClick();
        }

        /// <summary>
        /// Runs the screen against a second cloud stand-in whose firm has no currency settings (the
        /// shipped data, its currency settings renamed away), signed in as the program does.
        /// </summary>
        private static void WithoutCurrencySettings(Action run)
        {
            var dir = Path.GetDirectoryName(typeof(AccountSummaryToolsTests).Assembly.Location);
            var data = Path.Combine(Path.GetTempPath(), "CloudData-no-currency-settings.json");
            // The data is a copy of CloudData.json from beside the test assembly, with its
            // "currencySettings" key renamed so the firm has none.
            File.WriteAllText(data, File.ReadAllText(Path.Combine(dir, "CloudData.json")).Replace("\"currencySettings\"", "\"noCurrencySettings\""));
            // The service's address and token are saved, because this run changes them and finally
            // restores both.
            var (api, idmToken) = (FintechEhoCloudService.ConnectionApi, FintechEhoCloudService.IdmToken);
            var (server, address) = Services.CloudServiceFixture.Start(data);
            try
            {
                FintechEhoCloudService.ConnectionApi = address;
                // The sign-in must give a null result before the run starts.
                Assert.Null(FintechEhoCloudService.UserMatch(new AuthUserModel { UserName = "muhasebe", Password = "gizli" }).Result);
                run();
            }
            finally
            {
                (FintechEhoCloudService.ConnectionApi, FintechEhoCloudService.IdmToken) = (api, idmToken);
                // The server is killed and awaited so the next test does not meet it still
                // running.
                server.Kill();
                server.WaitForExit();
            }
        }

        /// <summary>A key pressed on a control, as the window system hands it on.</summary>
        private static void Key(Control control, Keys keys, bool up)
        {
            // Calls the control's protected OnKeyUp or OnKeyDown through reflection, raising its
            // key handlers without a real key press.
            var method = typeof(Control).GetMethod(up ? "OnKeyUp" : "OnKeyDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            method.Invoke(control, new object[] { new KeyEventArgs(keys) });
        }
    }
}
