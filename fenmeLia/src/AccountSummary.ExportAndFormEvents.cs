/*
 * Handles the account summary grid's export to PDF and Excel, its keyboard shortcuts, its
 * selection tracking and status-based cell painting, and the form's load and close steps. It also
 * resolves the row and counter currencies and their rates for one transaction row. The export
 * handlers and the print setup all change the same gridView options, and those options stay set
 * after each call, so every export sets the column print flags it needs again. The load handler
 * fetches settings and transactions synchronously through `.Result` before binding them. The
 * cached italic font is shared by the paint handler and disposed in the close handler.
 */
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraPrinting;
using DevExpress.XtraSplashScreen;
using welriDor.Common.Models;
using welriDor.Common.Models.Enums;
using welriDor.Common.Services;
using welriDor.Common.Utility;
using fenmeLia.Models;
using fenmeLia.Process;
using NAF.Plugin.UI;
using NetOpenX50;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace fenmeLia
{
    public partial class AccountSummary : LogoBaseForm
    {
        #region Save Buttons

        /// <summary>
        /// Nothing happens when the dialog is cancelled or the chosen name is blank. The column
        /// print flags below are applied to the view itself and are not reset, so they also apply
        /// to a later Excel export, which clears some of them again.
        /// </summary>
        private void SaveAsPdfButton_Click(object sender, EventArgs e)
        {
            var sfd = new SaveFileDialog() { DefaultExt = "pdf", Filter = "Pdf files (*.pdf)|*.pdf" };

            var dr = sfd.ShowDialog();

            if (dr == DialogResult.OK && !string.IsNullOrWhiteSpace(sfd.FileName))
            {
                ProcessHelper.Log.Write("Exporting as pdf...", LogStatus.Info, "SaveAsPdfButton_Click");
                var allColumnWidthBackup = new Dictionary<GridColumn, int>();
                // Shows the row selector check box column in the exported output as well as on
                // screen.
                gridView.OptionsSelection.ShowCheckBoxSelectorInPrintExport = DefaultBoolean.True;
                // The page header is a template that holds the literal tokens "dtStart" and
                // "dtEnd". It is read from the form's resources each time, so every export gets
                // the dates shown at that moment.
                gridView.OptionsPrint.RtfPageHeader = new System.ComponentModel.ComponentResourceManager(typeof(AccountSummary)).GetString("gridView.OptionsPrint.RtfPageHeader")
                    .Replace("dtStart", dtStart.Text)
                    .Replace("dtEnd", dtEnd.Text);
                gridView.OptionsPrint.EnableAppearanceOddRow = true;
                // With both automatic widths turned off, the widths set by BestFitColumns reach
                // the PDF instead of being squeezed to fit the page.
                gridView.OptionsPrint.AutoWidth = false;
                gridView.OptionsView.ColumnAutoWidth = false;
                gridView.OptionsPrint.UsePrintStyles = true;
                // Each name here must match a field of a gridView column. These lines run before
                // the try, so a failure here is not logged by the catch below.
                gridView.Columns["CurrencyRate"].OptionsColumn.Printable = DefaultBoolean.True;
                gridView.Columns["StringBalance"].OptionsColumn.Printable = DefaultBoolean.True;
                gridView.Columns["ErpCreditCardNo"].OptionsColumn.Printable = DefaultBoolean.True;
                gridView.Columns["ErpCheckBillNo"].OptionsColumn.Printable = DefaultBoolean.True;
                gridView.Columns["AccountingCode"].OptionsColumn.Printable = DefaultBoolean.True;
                gridView.Columns["ErpSafeDepositCode"].OptionsColumn.Printable = DefaultBoolean.True;
                gridView.Columns["OppositeCurr"].OptionsColumn.Printable = DefaultBoolean.True;
                gridView.Columns["ProjectCode"].OptionsColumn.Printable = DefaultBoolean.True;
                gridView.Columns["MuhRefCode"].OptionsColumn.Printable = DefaultBoolean.True;
                gridView.Columns["OppositeCurrAmount"].OptionsColumn.Printable = DefaultBoolean.True;
                gridView.Columns["DekontNo"].OptionsColumn.Printable = DefaultBoolean.True;
                gridView.Columns["PlasiyerCode"].OptionsColumn.Printable = DefaultBoolean.True;
                gridView.Columns["GeneralExplanation"].OptionsColumn.Printable = DefaultBoolean.True;
                gridView.Columns["TransactionResult"].OptionsColumn.Printable = DefaultBoolean.True;
                gridView.Columns["ErpFicheNo"].OptionsColumn.Printable = DefaultBoolean.True;
                gridView.Columns["ErpBankCode"].OptionsColumn.Printable = DefaultBoolean.True;
                gridView.Columns["ErpCustomerCode"].OptionsColumn.Printable = DefaultBoolean.True;
                gridView.Columns["CariBankaAciklama"].OptionsColumn.Printable = DefaultBoolean.True;
                gridView.Columns["DekontSeriNo"].OptionsColumn.Printable = DefaultBoolean.True;
                gridView.Columns["YevmiyeAciklama"].OptionsColumn.Printable = DefaultBoolean.True;
                gridView.Columns["OppositeIdOrTaxNumber"].OptionsColumn.Printable = DefaultBoolean.True;
                gridView.Columns["ErpBankAccountingCode"].OptionsColumn.Printable = DefaultBoolean.True;
                gridView.Columns["Status"].OptionsColumn.Printable = DefaultBoolean.True;
                try
                {
                    // create a copy of all columns width
                    gridView.BeginDataUpdate();
                    // The widths are saved, keyed by the column object, before BestFitColumns
                    // changes them, so the finally block can put back each column's exact
                    // on-screen width.
                    foreach (GridColumn col in gridView.Columns)
                        allColumnWidthBackup[col] = col.Width;
                    gridView.BestFitColumns();
                    // Restoring the widths after the export keeps the on-screen layout from
                    // changing. BestFitColumns only resizes columns for the PDF. The restore and
                    // EndDataUpdate run also when ExportToPdf throws.
                    gridView.ExportToPdf(sfd.FileName);
                    // Success is logged only when ExportToPdf returns without throwing.
                    ProcessHelper.Log.Write("Export as pdf has completed.", LogStatus.Success, "SaveAsPdfButton_Click");
                }
                catch (Exception ex)
                {
                    // Only the exception message is logged. The user sees no message box, so a
                    // failed export shows nothing on screen.
                    ProcessHelper.Log.Write("Exception: " + ex.Message, LogStatus.Error, "SaveAsPdfButton_Click");
                }
                finally
                {
                    //retrieve backup width
                    foreach (var col in allColumnWidthBackup.Keys)
                        col.Width = allColumnWidthBackup[col];
                    allColumnWidthBackup.Clear();
                    // Pairs with the BeginDataUpdate at the start of the try and runs after the
                    // widths are restored.
                    gridView.EndDataUpdate();
                }
            }
        }

        /// <summary>
        /// Exports the grid to xlsx. The formatted StringAmount is paired with a raw ExportAmount
        /// and a Currency column, which are made visible only for the export. This keeps the amount
        /// usable as a number in the spreadsheet.
        /// </summary>
        private void SaveAsExcel_Click(object sender, EventArgs e)
        {
            ProcessHelper.Log.Write("Method çağrıldı.", LogStatus.Info, "SaveAsExcel_Click");
            var sfd = new SaveFileDialog() { DefaultExt = "xlsx", Filter = "Xlsx files (*.xlsx)|*.xlsx" };

            var dr = sfd.ShowDialog();

            if (dr == DialogResult.OK && !string.IsNullOrWhiteSpace(sfd.FileName))
            {
                ProcessHelper.Log.Write("Exporting as excel...", LogStatus.Info, "SaveAsExcel_Click");
                gridView.OptionsSelection.ShowCheckBoxSelectorInPrintExport = DefaultBoolean.True;
                gridView.OptionsPrint.RtfPageHeader = new System.ComponentModel.ComponentResourceManager(typeof(AccountSummary)).GetString("gridView.OptionsPrint.RtfPageHeader")
                    .Replace("dtStart", dtStart.Text)
                    .Replace("dtEnd", dtEnd.Text);
                gridView.OptionsPrint.EnableAppearanceOddRow = true;
                gridView.Columns["StringAmount"].OptionsColumn.Printable = DefaultBoolean.True;
                // The Excel export leaves out the display-only columns. ExportAmount and Currency
                // are printed: they are shown temporarily below in place of the formatted
                // StringAmount.
                gridView.Columns["ExportAmount"].OptionsColumn.Printable = DefaultBoolean.True;
                gridView.Columns["Currency"].OptionsColumn.Printable = DefaultBoolean.True;
                // These five columns are kept out of the Excel file. ErpBankCode, ErpCustomerCode
                // and Status may have been made printable by an earlier PDF export, so they are
                // turned off again here.
                gridView.Columns["ReceiverAccountIban"].OptionsColumn.Printable = DefaultBoolean.False;
                gridView.Columns["ErpBankCode"].OptionsColumn.Printable = DefaultBoolean.False;
                gridView.Columns["ErpCustomerCode"].OptionsColumn.Printable = DefaultBoolean.False;
                gridView.Columns["FicheType"].OptionsColumn.Printable = DefaultBoolean.False;
                gridView.Columns["Status"].OptionsColumn.Printable = DefaultBoolean.False;
                try
                {
                    // The visible indices are captured before any column moves so they can be
                    // restored afterwards. A hidden column reports -1. For example, when
                    // ExportAmount starts hidden, its restore sets Visible to false and then
                    // VisibleIndex to -1, so it stays hidden.
                    var stringAmountIndex = gridView.Columns["StringAmount"].VisibleIndex;
                    var exportAmountIndex = gridView.Columns["ExportAmount"].VisibleIndex;
                    var currencyStringIndex = gridView.Columns["Currency"].VisibleIndex;
                    // Inserting ExportAmount at StringAmount's index and Currency at the next
                    // index pushes StringAmount and the columns after it to the right. For
                    // example, with StringAmount at 3, ExportAmount takes 3, Currency takes 4 and
                    // StringAmount moves to 5.
                    gridView.Columns["ExportAmount"].VisibleIndex = stringAmountIndex;
                    gridView.Columns["ExportAmount"].Visible = true;
                    gridView.Columns["Currency"].VisibleIndex = stringAmountIndex + 1;
                    gridView.Columns["Currency"].Visible = true;
                    gridView.ExportToXlsx(sfd.FileName);
                    // The columns are restored in reverse order: Currency first, then
                    // ExportAmount.
                    gridView.Columns["Currency"].Visible = false;
                    gridView.Columns["Currency"].VisibleIndex = currencyStringIndex;
                    gridView.Columns["ExportAmount"].Visible = false;
                    gridView.Columns["ExportAmount"].VisibleIndex = exportAmountIndex;

                    ProcessHelper.Log.Write("Export as excel has completed.", LogStatus.Success, "SaveAsExcel_Click");
                }
                catch (Exception ex)
                {
                    ProcessHelper.Log.Write("Exception: " + ex.Message, LogStatus.Error, "SaveAsExcel_Click");
                }
            }
        }

        #endregion Save Buttons

        #region Keyboard

        /// <summary>
        /// Opens the grid's context menu from the keyboard with F9. A negative focused row handle
        /// means no data row is focused, for example a group row, so no menu is shown.
        /// </summary>
        private void AccountSummary_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.F9) return;
            if (gridView.FocusedRowHandle < 0) return;

            var gridViewInfo = (GridViewInfo)gridView.GetViewInfo();
            var focusedGridCellInfo = gridViewInfo.GetGridCellInfo(gridView.FocusedRowHandle, gridView.FocusedColumn);
            // When the view has no cell info for the focused cell, no menu is shown.
            if (focusedGridCellInfo == null) return;

            // The cell bounds are relative to the grid. Adding the form's Location shifts the
            // point only by the form's position, giving the point at the bottom-right corner of
            // the focused cell where the menu opens.
            var pt = new Point(focusedGridCellInfo.Bounds.Right, focusedGridCellInfo.Bounds.Bottom);
            pt.Offset(Location);

            // Requires the grid to have a ContextMenuStrip assigned.
            grdAccountSummary.ContextMenuStrip.Show(pt);
        }

        #endregion Keyboard

        private void GridView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A negative ControllerRow marks a change that is not tied to one row, such as select
            // all or clear. Status 2 is set when nothing is selected and 1 when everything is. In
            // any other case the status is left unchanged. With zero rows both tests hold, so the
            // status ends at 1.
            if (e.ControllerRow < 0)
            {
                if (gridView.SelectedRowsCount == 0)
                    SelectAllButtonStatus = 2;
                if (gridView.SelectedRowsCount == gridView.RowCount)
                    SelectAllButtonStatus = 1;
            }

            // A header click is honoured on alternate clicks. On the first change after a click
            // the counter goes from 0 to 1 and the selection is kept. On the next click the
            // counter returns to 0 and the selection is cleared. IsHeaderClicked is reset in both
            // branches, so when ClearSelection raises this event again, the second pass skips this
            // block.
            if (IsHeaderClicked)
            {
                if (headerSelectionChangeCount == 0)
                {
                    headerSelectionChangeCount++;
                    IsHeaderClicked = false;
                }
                else
                {
                    headerSelectionChangeCount--;
                    IsHeaderClicked = false;
                    gridView.ClearSelection();
                }
            }
            // The button states are recomputed after every selection change, including the
            // clearing done just above.
            EnableButtonIfSomethingSelected();
            EnableSaveButton();
        }

        // The italic font of saved and not-transferred rows, made on the first paint that needs it.
        private Font _italicFont;

        /// <summary>
        /// Styles each data cell by the row's Status text, which is compared with the DataStatus
        /// descriptions. Negative handles, such as group rows, are skipped. When Status is null, it
        /// matches no branch and the cell keeps its default look.
        /// </summary>
        private void GridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (e.RowHandle < 0) return;
            var _status = gridView.GetRowCellValue(e.RowHandle, "Status")?.ToString();
            if (_status == EnumHelper.GetDescription(DataStatus.Paired))
            {
                // Paired rows are removed from the selection each time one of their cells is
                // painted, so they cannot stay selected even after a select all.
                gridView.UnselectRow(e.RowHandle);
                e.Appearance.ForeColor = Color.Gray;
                // One italic font is created the first time it is needed and reused for the Paired
                // and NonTransferable rows. It is disposed when the form closes.
                e.Appearance.Font = _italicFont ?? (_italicFont = new Font(grdAccountSummary.Font, FontStyle.Italic));
            }
            else if (_status == EnumHelper.GetDescription(DataStatus.MissingInformation))
            {
                e.Appearance.ForeColor = Color.Red;
                // MissingField holds field names separated by commas. A cell gets a red frame when
                // its column's FieldName equals one of the entries exactly. For example,
                // "ErpBankCode,ProjectCode" frames those two columns, but "ErpBankCode,
                // ProjectCode" frames only the first, because the second entry keeps its leading
                // space.
                var missingFields = gridView.GetRowCellValue(e.RowHandle, "MissingField").ToString();
                var missingFieldList = missingFields.Split(',');

                if (missingFieldList.Contains(e.Column.FieldName))
                {
                    // A new pen is created and disposed for each framed cell.
                    using (var p = new Pen(Brushes.Red))
                    {
                        e.Cache.DrawRectangle(p, e.Bounds);
                    }
                }
            }
            else if (_status == EnumHelper.GetDescription(DataStatus.NonTransferable))
            {
                e.Appearance.ForeColor = Color.Gray;
                e.Appearance.Font = _italicFont ?? (_italicFont = new Font(grdAccountSummary.Font, FontStyle.Italic));
            }
        }

        /// <summary>
        /// Sets up the printed page for print and export: no margins, landscape A4, and the content
        /// scaled to fit one page wide.
        /// </summary>
        private void GridView_PrintInitialize(object sender, PrintInitializeEventArgs e)
        {
            var ps = e.PrintingSystem as PrintingSystemBase;
            ps.Document.AutoFitToPagesWidth = 1;

            ps.PageSettings.TopMargin = 0;
            ps.PageSettings.LeftMargin = 0;
            ps.PageSettings.RightMargin = 0;
            ps.PageSettings.BottomMargin = 0;

            ps.PageSettings.Landscape = true;
            ps.PageSettings.PaperKind = PaperKind.A4;
        }

        /// <summary>
        /// Shows a wait form and sets the app domain's default thread culture to tr-TR. It then
        /// loads the firm settings and, when both a bank and an account are chosen, the
        /// transactions. Every exit path closes the wait form before returning or showing a
        /// message.
        /// </summary>
        private void AccountSummary_Load(object sender, EventArgs e)
        {
            try
            {
                SplashScreenManager.ShowForm(this, typeof(WaitingForm), true, true, false);

                var cultureTr = CultureInfo.CreateSpecificCulture("tr-TR");
                CultureInfo.DefaultThreadCurrentCulture = cultureTr;

                var dbSettings = FintechEhoCloudService.GetAllSettings().Result;
                // An "IdmError" ends the load: the wait form is closed, the dashboard is refreshed
                // and this form closes.
                if (dbSettings.ErrorMessage == "IdmError")
                { SplashScreenManager.CloseForm(false); _refreshDashboard(); Close(); return; }
                _firmSettings = dbSettings.FirmSettings;
                // When the firm has no currency settings or no get option, a fallback of "MB" with
                // ERP type -1 is used, so later currency code always finds CurrencySettings set.
                if (_firmSettings.CurrencySettings == null || string.IsNullOrEmpty(_firmSettings.CurrencySettings.CurrencyGetOption))
                {
                    _firmSettings.CurrencySettings = new CurrencySettings
                    {
                        CurrencyGetOption = "MB",
                        CurrencyERPType = -1
                    };
                }

                SetInitialDateValidation();

                // An empty list is bound first, so the grid has a data source even when no
                // transactions are fetched.
                LoadedRows = 0;
                LoadedItems = new List<DorlevelAccountSummaryData>();
                grdAccountSummary.DataSource = LoadedItems;
                // Hands the same settings object to the static ProcessHelper for its later calls.
                ProcessHelper.FirmSettings = _firmSettings;

                dtStart.DateTime = Convert.ToDateTime(_bankAccountTransactionRequest.StartDate);
                dtEnd.DateTime = Convert.ToDateTime(_bankAccountTransactionRequest.EndDate);

                // The bank list shows each bank name once. The account list shows only the IBANs
                // of the current account's bank.
                bankSelectorComboBox.DataSource = _accountInformationList.Select(y => y.BankName).Distinct().ToList();
                accountSelectorComboBox.DataSource = _accountInformationList.Where(x => x.BankName == _accountInfo.BankName).Select(y => y.Iban).ToList();

                // An id of "0" means nothing is chosen, so the placeholder text is shown instead
                // of a name.
                bankSelectorComboBox.Text = _accountInfo.BankId == "0" ? "Seçiniz" : _accountInfo.BankName;
                accountSelectorComboBox.Text = _accountInfo.AccountId == "0" ? "Seçiniz" : _accountInfo.Iban;

                _bankAccountTransactionRequest.IsAllTime = false;
                // Transactions are fetched only when both a bank and an account are chosen.
                // Otherwise the wait form is closed and the grid stays empty.
                if (_bankAccountTransactionRequest.BankId != "0" && _bankAccountTransactionRequest.AccountId != "0")
                {
                    var composedResponse = FintechEhoCloudService.GetBankAccountTransactions(_bankAccountTransactionRequest).Result;
                    if (composedResponse?.ErrorMessage == "IdmError")
                    { SplashScreenManager.CloseForm(false); _refreshDashboard(); Close(); return; }
                    _bankAccountTransactionResponse = composedResponse?.Transactions;
                    if (_bankAccountTransactionResponse != null && _bankAccountTransactionResponse.Count > 0)
                    {
                        // The exchange rates are fetched for the span from the earliest to the
                        // latest transaction time. The count check is needed because Min and Max
                        // throw on an empty list.
                        _exchanges = FintechEhoCloudService.GetExchanges(
                        _bankAccountTransactionResponse.Min(p => p.Time),
                        _bankAccountTransactionResponse.Max(p => p.Time));
                    }

                    // A null transaction list means the call failed and a message is shown. An
                    // empty list is not treated as a failure and binds zero rows.
                    if (_bankAccountTransactionResponse == null)
                    {
                        SplashScreenManager.CloseForm(false);
                        InfoMessage.Show("İşleminizi gerçekleştiremiyoruz. Lütfen daha sonra tekrar deneyiniz. ");
                        return;
                    }

                    // Only the first 100 transactions are bound at load.
                    BindDataToTable(_bankAccountTransactionResponse.Take(100).ToList());
                    SplashScreenManager.CloseForm(false);

                    // composedResponse is non-null here, because its Transactions passed the null
                    // check above. The flag is set before the message is shown, so while it stays
                    // true the limited-credit warning is not repeated.
                    if (composedResponse.IsLimitedCustomer && !isLimitedCreditWarning)
                    {
                        isLimitedCreditWarning = true;
                        InfoMessage.Show("Hesabınızda yer alan kontör bakiyesi tükendiği ve kontör bitiş tarihi üzerinden 30 gün geçmesine rağmen kontör yüklemesi yapılmadığı için hesabınıza dair güncel hesap hareketleri alınamamaktadır.\r\njalriLio Sipariş Portalı üzerinden (siparis.example) kontör yükleyerek hesabınızdaki kısıtı kaldırabilirsiniz.");
                    }
                }
                else
                {
                    SplashScreenManager.CloseForm(false);
                }
            }
            catch (Exception ex)
            {
                // The stack trace is logged, not the exception message.
                ProcessHelper.Log.Write(ex.StackTrace, LogStatus.Error, "AccountSummary_Load");
                SplashScreenManager.CloseForm(false);
                InfoMessage.Show("İşleminizi gerçekleştiremiyoruz. Lütfen bizimle iletişime geçiniz. ");
            }
        }

        /// <summary>
        /// Saves the screen settings, disposes the cached italic font and then disposes the form.
        /// </summary>
        private void AccountSummary_FormClosed(object sender, FormClosedEventArgs e)
        {
            SaveTransactionsScreenSettings();
            _italicFont?.Dispose();
            Dispose();
        }

        /// <summary>
        /// Ctrl+C copies only the focused cell's text. When that text is null or empty, a single
        /// space is copied instead, because Clipboard.SetText throws on a null or empty string. The
        /// key is marked handled in both cases, so the grid's own copy does not run.
        /// </summary>
        public void GridView_KeyDown(object sender, KeyEventArgs e)
        {
            // CTRL+C pressed
            if (e.Control && e.KeyCode == Keys.C)
            {
                var str = gridView.FocusedValue?.ToString();
                if (gridView.FocusedValue != null && !string.IsNullOrEmpty(str))
                {
                    Clipboard.SetText(str);
                    e.Handled = true;
                }
                else
                {
                    Clipboard.SetText(" ");
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Builds the currency keys for one row. The counter currency comes from the first
        /// non-empty code, checked in this order: safe deposit, bank, customer, cheque or note,
        /// credit card. When every code is empty, OppositeCurrencyType keeps its initial value from
        /// CurrencyKeys. The rates are then read for the row's date through GetCurrencyValue.
        /// </summary>
        public CurrencyKeys GetCurrencyValuesFromRow(DorlevelAccountSummaryData dorlevelAccountSummaryData)
        {
            var result = new CurrencyKeys();
            // First throws if the row's currency is not in DorlevelCurrencyTypes. The same is true
            // for the counter currency further down.
            short _currencyType = Constant.DorlevelCurrencyTypes.First(p => p.Value == dorlevelAccountSummaryData.Currency).Key;
            // The table key is converted with GetDorlevelCurrencyNumber. The counter currency goes
            // the other way with GetCurrencyNumberFromDorlevelNumber before its name is looked up,
            // so the two numbering schemes must stay consistent.
            result.CurrencyType = ProcessHelper.GetDorlevelCurrencyNumber(_currencyType);

            if (!string.IsNullOrEmpty(dorlevelAccountSummaryData.ErpSafeDepositCode))
            {
                //safedeposit
                result.OppositeCurrencyType = ProcessHelper.GetSafeDepositCurrencyType(dorlevelAccountSummaryData.ErpSafeDepositCode);
            }
            else if (!string.IsNullOrEmpty(dorlevelAccountSummaryData.ErpBankCode))
            {
                //bank hesap no
                var bank = ProcessHelper.GetBnkHesSabitDetailFromBankCode(dorlevelAccountSummaryData.ErpBankCode);
                result.OppositeCurrencyType = bank.DovizTipi;
            }
            else if (!string.IsNullOrEmpty(dorlevelAccountSummaryData.ErpCustomerCode))
            {
                //cari hesap no
                var cariDetail = ProcessHelper.GetCariSabitDetailByCariCode(dorlevelAccountSummaryData.ErpCustomerCode);
                result.OppositeCurrencyType = cariDetail.DovizTipi;
                // A customer account flagged "E" whose DovizTipi is 0 is marked as having a
                // counter currency that can change.
                if (cariDetail.DovizliMi == "E" && cariDetail.DovizTipi == 0)
                {
                    result.OppositeCurrencyCanChange = true;
                }
            }
            else if (!string.IsNullOrEmpty(dorlevelAccountSummaryData.ErpCheckBillNo))
            {
                //çek senet no
                var checkBillModel = new CheckBillModel();
                // Only the first entry separated by ';' is looked up. For example, "A1;B2" looks
                // up "A1".
                string[] erpBillCheckNoSourceList = dorlevelAccountSummaryData.ErpCheckBillNo.Split(';');

                // Check selects cheques and anything else selects notes. "A" chooses the
                // customer-side type (csMCEK or csMSEN), and otherwise the own-side type (csBCEK
                // or csBSEN) is used.
                if (dorlevelAccountSummaryData.VoucherType == (int)TransactionVoucherType.Check)
                {
                    if (dorlevelAccountSummaryData.DebitOrCredit == "A")
                        checkBillModel = ProcessHelper.GetCheckBillFromTable(TCekSenType.csMCEK, erpBillCheckNoSourceList[0]);
                    else
                        checkBillModel = ProcessHelper.GetCheckBillFromTable(TCekSenType.csBCEK, erpBillCheckNoSourceList[0]);
                }
                else
                {
                    if (dorlevelAccountSummaryData.DebitOrCredit == "A")
                        checkBillModel = ProcessHelper.GetCheckBillFromTable(TCekSenType.csMSEN, erpBillCheckNoSourceList[0]);
                    else
                        checkBillModel = ProcessHelper.GetCheckBillFromTable(TCekSenType.csBSEN, erpBillCheckNoSourceList[0]);
                }
                // With no record, or a DOVTIP of 0, the counter currency type is left unchanged.
                if (checkBillModel != null && checkBillModel.DOVTIP != 0)
                    result.OppositeCurrencyType = checkBillModel.DOVTIP;
            }
            else if (!string.IsNullOrEmpty(dorlevelAccountSummaryData.ErpCreditCardNo))
            {
                //kredi kartı no
                result.OppositeCurrencyType = ProcessHelper.GetCreditCardDovizTipi(dorlevelAccountSummaryData.ErpCreditCardNo);
            }

            // The counter currency's name lookup uses First, so it throws when the converted
            // number has no entry in DorlevelCurrencyTypes.
            var _OppositeCurrSiraNo = ProcessHelper.GetCurrencyNumberFromDorlevelNumber(result.OppositeCurrencyType);
            result.OppositeCurrencyName = Constant.DorlevelCurrencyTypes.First(p => p.Key == _OppositeCurrSiraNo).Value;
            // For a row currency type of 0, no rate is fetched and CurrencyAmount keeps its
            // initial value.
            if (result.CurrencyType != 0)
            {
                result.CurrencyAmount = GetCurrencyValue(dorlevelAccountSummaryData.Date, result.CurrencyType, out UserCurrencyResourceType userCurrencyResourceType);
                result.userCurrencyResourceType = userCurrencyResourceType;
            }
            // The counter currency rate is fetched only when that currency is non-zero, differs
            // from the row's currency, and the voucher type is HavaleEft, Transfer, Other or
            // CreditCard. When it is fetched, its resource type replaces the one set for the row's
            // currency.
            if (result.OppositeCurrencyType != 0 && result.CurrencyType != result.OppositeCurrencyType)
            {
                // For example, a HavaleEft row whose counter account uses a different, non-zero
                // currency gets both rates. Its resource type is the one from this second call.
                if (dorlevelAccountSummaryData.VoucherType == (int)TransactionVoucherType.Transfer ||
                    dorlevelAccountSummaryData.VoucherType == (int)TransactionVoucherType.HavaleEft ||
                    dorlevelAccountSummaryData.VoucherType == (int)TransactionVoucherType.Other ||
                    dorlevelAccountSummaryData.VoucherType == (int)TransactionVoucherType.CreditCard)
                {
                    result.OppositeCurrencyAmount = GetCurrencyValue(dorlevelAccountSummaryData.Date, result.OppositeCurrencyType, out UserCurrencyResourceType userCurrencyResourceType);
                    result.userCurrencyResourceType = userCurrencyResourceType;
                }
            }

            return result;
        }
    }
}
