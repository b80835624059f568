/*
 * These members of the account summary form react to the lookup buttons in the grid cells and to
 * the grid's context menu, working on the focused DorlevelAccountSummaryData row. Each button
 * handler reads the row's VoucherType and, for most handlers, its ErpFicheNo to decide whether the
 * cell may change. It then opens a ProcessHelper lookup or a dialog, writes the picked code back
 * with SetFocusedRowCellValue and calls CloseEditor so the grid commits the edit. Choosing a
 * customer, bank or cheque/note also refreshes the four opposite currency cells from
 * GetCurrencyValuesFromRow. GetCurrencyValue fetches a dated exchange rate from the cached
 * _exchanges list, the TCMB service or the ERP, depending on the firm settings.
 */
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using welriDor.Common.Models;
using welriDor.Common.Models.Enums;
using welriDor.Common.Services;
using welriDor.Common.Utility;
using fenmeLia.Models;
using fenmeLia.Process;
using NAF.Plugin.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using System;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Windows.Forms;
using GridColumn = DevExpress.XtraGrid.Columns.GridColumn;
using Timer = System.Windows.Forms.Timer;
using System.Windows.Forms.VisualStyles;
using Control = System.Windows.Forms.Control;
using DevExpress.XtraGrid.Columns;
using Microsoft.Web.WebView2.Core;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace fenmeLia
{
    public partial class AccountSummary : LogoBaseForm
    {
        /// <summary>
        /// Returns the rate for the given Dorlevel currency on the given date, or null for the local
        /// currency. The source comes from the firm's CurrencyGetOption and defaults to "MB" when
        /// it is empty. The out parameter reports which source applies, and it is always assigned
        /// on every path.
        /// </summary>
        public double? GetCurrencyValue(DateTime date, int dovizTipi, out UserCurrencyResourceType oppositeCurrencyResourceType)
        {
            // A null settings object, a null option or an empty option all fall back to "MB". Any
            // other value besides "MB" or "ERP" reaches the last branch, which returns 0.
            string currencyGetOption = !string.IsNullOrEmpty(_firmSettings.CurrencySettings?.CurrencyGetOption) ? _firmSettings.CurrencySettings?.CurrencyGetOption : "MB";
            // This is -1 when there are no currency settings, and it is used only by the ERP
            // branch.
            int currencyErpType = _firmSettings.CurrencySettings != null ? _firmSettings.CurrencySettings.CurrencyERPType : -1;
            // The Dorlevel currency code is mapped to a sequence number before the name lookup.
            // First throws if the number has no entry in DorlevelCurrencyTypes.
            int _dorlevelSiraNo = ProcessHelper.GetCurrencyNumberFromDorlevelNumber(dovizTipi);
            string _currName = Constant.DorlevelCurrencyTypes.First(p => p.Key == _dorlevelSiraNo).Value;
            // A TL or TRY name means the local currency. The method returns null because no
            // opposite rate applies, and it reports ERP as the source.
            if(_currName == "TL" || _currName == "TRY")
            {
                oppositeCurrencyResourceType = UserCurrencyResourceType.ERP;
                return null;
            }
            else if (currencyGetOption == "MB")
            {
                oppositeCurrencyResourceType = UserCurrencyResourceType.MB;
                // Cached rates are tried first. An entry matches on currency name and calendar
                // day; time of day is ignored on both sides.
                if (_exchanges != null && _exchanges.Count > 0)
                {
                    var exchange = _exchanges.Where(p => p.Currency == _currName && Convert.ToDateTime(p.Date).Date == date.Date).FirstOrDefault();
                    // The rate is rounded to CurrencyDecimal places, or to 0 when the settings are
                    // missing. For example, 32.45678 with 2 decimals gives 32.46.
                    if(exchange != null)
                        return Math.Round(Convert.ToDouble(exchange.ExchangeRate), _firmSettings.CurrencySettings?.CurrencyDecimal ?? 0);
                }
                // The TCMB service is used only when the cache is empty or has no entry for that
                // currency and day.
                var tcmbResult = FintechEhoCloudService.GetExchangeRateFromTCMB(_currName, date);
                // On "IdmError" the dashboard is refreshed and the form is closed, but execution
                // still continues to the rounded return below.
                if(tcmbResult.ErrorMessage == "IdmError")
                {
                    _refreshDashboard();
                    Close();
                }
                return Math.Round(tcmbResult.ExchangeRate, _firmSettings.CurrencySettings?.CurrencyDecimal ?? 0);
            }
            else if (currencyGetOption == "ERP")
            {
                oppositeCurrencyResourceType = UserCurrencyResourceType.ERP;
                var exchangeRate = ProcessHelper.GetCurrencyValueFromERP(dovizTipi, date, currencyErpType);
                // CurrencySettings is dereferenced without a null check here. This branch is only
                // reached when the option "ERP" was read from non-null settings.
                return Math.Round(Convert.ToDouble(exchangeRate), _firmSettings.CurrencySettings.CurrencyDecimal);
            }
            else
            {
                // For an unrecognised option the source is reported as MB and the value is 0, not
                // null.
                oppositeCurrencyResourceType = UserCurrencyResourceType.MB;
                return 0;
            }
        }

        /// <summary>
        /// The customer code cell's lookup button. It clears or assigns the ERP current account
        /// code for a line not yet transferred.
        /// </summary>
        private void GetErpCustomerCodeRepoItemButtonEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // The row object is read first because the delete branch restores PlasiyerCode from
            // its slip settings.
            DorlevelAccountSummaryData dorlevelAccountSummaryData = (DorlevelAccountSummaryData)gridView.GetRow(gridView.FocusedRowHandle);
            // Rows that already have an ERP slip number are locked against customer code changes.
            if (!string.IsNullOrEmpty(gridView.GetFocusedRowCellValue("ErpFicheNo")?.ToString())) { return; }
            // Delete empties the customer code, the opposite currency cells and both report codes.
            // It puts PlasiyerCode back to the slip settings default, which is null when there are
            // no settings.
            if (e.Button.Kind == ButtonPredefines.Delete)
            {
                gridView.SetFocusedRowCellValue("ErpCustomerCode", string.Empty);
                gridView.SetFocusedRowCellValue("PlasiyerCode", dorlevelAccountSummaryData.TransactionSlipSettings?.PlasiyerCode);
                gridView.SetFocusedRowCellValue("OppositeCurrAmount", string.Empty);
                gridView.SetFocusedRowCellValue("OppositeCurr", string.Empty);
                gridView.SetFocusedRowCellValue("CurrentReportCode", string.Empty);
                gridView.SetFocusedRowCellValue("CurrentReportCode2", string.Empty);
            }
            else
            {
                int voucherType = Convert.ToInt32(gridView.GetFocusedRowCellValue("VoucherType"));
                // Only HavaleEft, Other and CreditCard lines take a customer code. Other types
                // skip the lookup and only close the editor.
                if (voucherType == TransactionVoucherType.HavaleEft.Int() || 
                    voucherType == TransactionVoucherType.Other.Int() ||
                    voucherType == TransactionVoucherType.CreditCard.Int()) 
                { 
                    string _erpCustomerCode = ProcessHelper.GetErpCustomerCodeFromLookUp();
                    if (!String.IsNullOrEmpty(_erpCustomerCode))
                    {
                        // A customer code excludes a bank code and an accounting code, so both are
                        // emptied. CustomerCodeManual records that the code was picked by hand.
                        gridView.SetFocusedRowCellValue("ErpCustomerCode", _erpCustomerCode);
                        gridView.SetFocusedRowCellValue("CustomerCodeManual", true);
                        gridView.SetFocusedRowCellValue("ErpBankCode", "");
                        gridView.SetFocusedRowCellValue("AccountingCode", "");
                        // The sales rep code is first taken from the chosen current account. The
                        // block below replaces it with the slip settings value when the column is
                        // visible and the settings say not to take it from the account.
                        gridView.SetFocusedRowCellValue("PlasiyerCode", ProcessHelper.GetPlasiyerCodeFromCurrentAccount(_erpCustomerCode));

                        if (colPlasiyerCode.Visible && dorlevelAccountSummaryData.TransactionSlipSettings != null)
                        {
                            if (!dorlevelAccountSummaryData.TransactionSlipSettings.IsPlasiyerCodeFromCurrentAccount)
                            {
                                gridView.SetFocusedRowCellValue("PlasiyerCode", dorlevelAccountSummaryData.TransactionSlipSettings.PlasiyerCode);
                            }
                        }
                        // After the account changes, the opposite currency type, name, amount and
                        // changeability flag are recomputed from the row and written together.
                        var currencyKeys = GetCurrencyValuesFromRow(dorlevelAccountSummaryData);

                        gridView.SetFocusedRowCellValue("OppositeCurrType", currencyKeys.OppositeCurrencyType);
                        gridView.SetFocusedRowCellValue("OppositeCurr", currencyKeys.OppositeCurrencyName);
                        gridView.SetFocusedRowCellValue("OppositeCurrAmount", currencyKeys.OppositeCurrencyAmount);
                        gridView.SetFocusedRowCellValue("OppositeCurrencyCanChange", currencyKeys.OppositeCurrencyCanChange);
                    }
                }
                gridView.CloseEditor();
            }
        }

        /// <summary>
        /// The bank code cell's lookup button. It follows the customer code handler, but it also
        /// accepts Transfer lines.
        /// </summary>
        private void GetErpBankCodeRepoItemButtonEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            var row = (DorlevelAccountSummaryData)gridView.GetFocusedRow();
            var voucherType = Convert.ToInt32(gridView.GetFocusedRowCellValue("VoucherType"));

            // Rows already transferred, and SafeDeposit and PerDiem, cannot take a bank code.
            if (!string.IsNullOrEmpty(row.ErpFicheNo) || voucherType == (int)TransactionVoucherType.SafeDeposit || voucherType == (int)TransactionVoucherType.PerDiem)
            {
                gridView.CloseEditor();
                return;
            }

            // Delete empties only the bank code and returns before CloseEditor. Unlike the
            // customer code delete, the currency cells are left as they are.
            if (e.Button.Kind == ButtonPredefines.Delete)
            {
                gridView.SetFocusedRowCellValue("ErpBankCode", string.Empty);
                return;
            }
                               
            if (voucherType == TransactionVoucherType.Transfer.Int() ||
                voucherType == TransactionVoucherType.HavaleEft.Int() ||
                voucherType == TransactionVoucherType.Other.Int() ||
                voucherType == TransactionVoucherType.CreditCard.Int())
            {
                // The bank lookup is narrowed by the line's NetHesCode and its voucher type.
                string _erpBankCode = ProcessHelper.GetErpBankCodeFromLookUp(row.NetHesCode, voucherType);
                if (!String.IsNullOrEmpty(_erpBankCode))
                {
                    // A bank code excludes the customer code, the accounting code and both report
                    // codes, so all four are emptied. BankCodeManual marks the manual choice.
                    gridView.SetFocusedRowCellValue("ErpBankCode", _erpBankCode);
                    gridView.SetFocusedRowCellValue("BankCodeManual", true);
                    gridView.SetFocusedRowCellValue("ErpCustomerCode", "");
                    gridView.SetFocusedRowCellValue("AccountingCode", "");
                    gridView.SetFocusedRowCellValue("CurrentReportCode", "");
                    gridView.SetFocusedRowCellValue("CurrentReportCode2", "");
                    var currencyKeys = GetCurrencyValuesFromRow(row);

                    gridView.SetFocusedRowCellValue("OppositeCurrType", currencyKeys.OppositeCurrencyType);
                    gridView.SetFocusedRowCellValue("OppositeCurr", currencyKeys.OppositeCurrencyName);
                    gridView.SetFocusedRowCellValue("OppositeCurrAmount", currencyKeys.OppositeCurrencyAmount);
                    gridView.SetFocusedRowCellValue("OppositeCurrencyCanChange", currencyKeys.OppositeCurrencyCanChange);
                }
            }
            gridView.CloseEditor();
        }

        /// <summary>
        /// Cheque and note lines are skipped because their project code comes from the selected
        /// cheques/notes in the check bill handler.
        /// </summary>
        private void GetProjectCodeRepoItemButtonEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            var voucherType = Convert.ToInt32(gridView.GetFocusedRowCellValue("VoucherType"));
            if (voucherType == TransactionVoucherType.Check.Int() || voucherType == TransactionVoucherType.Bill.Int()) return;
            if (e.Button.Kind == ButtonPredefines.Delete)
            {
                gridView.SetFocusedRowCellValue("ProjectCode", string.Empty);
            }
            else
            {
                // An empty lookup result, for example when the lookup is cancelled, leaves the
                // existing project code unchanged.
                string _projectCode = ProcessHelper.GetProjectCodeFromLookUp();
                if (!string.IsNullOrEmpty(_projectCode))
                {
                    gridView.SetFocusedRowCellValue("ProjectCode", _projectCode);
                }
                gridView.CloseEditor();
            }
        }

        /// <summary>
        /// The accounting reference code follows the same pattern as the project code. Cheque and
        /// note lines are skipped, delete empties the cell and an empty lookup result keeps the old
        /// value.
        /// </summary>
        private void GetMuhRefCodeRepoItemButtonEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            var voucherType = Convert.ToInt32(gridView.GetFocusedRowCellValue("VoucherType"));
            if (voucherType == TransactionVoucherType.Check.Int() || voucherType == TransactionVoucherType.Bill.Int()) return;

            if (e.Button.Kind == ButtonPredefines.Delete)
            {
                gridView.SetFocusedRowCellValue("MuhRefCode", string.Empty);
            }
            else
            {
                string muhRefCode = ProcessHelper.GetMuhRefCodeFromLookUp();
                if (!string.IsNullOrEmpty(muhRefCode))
                {
                    gridView.SetFocusedRowCellValue("MuhRefCode", muhRefCode);
                }
                gridView.CloseEditor();
            }
        }

        /// <summary>
        /// The sales rep code button works the same way, with PerDiem lines also excluded.
        /// </summary>
        private void GetPlasiyerCodeRepoItemButtonEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            var voucherType = Convert.ToInt32(gridView.GetFocusedRowCellValue("VoucherType"));
            // Journal voucher (PerDiem) rows are excluded here in addition to cheques and promissory notes.
            if (voucherType == TransactionVoucherType.Check.Int() || voucherType == TransactionVoucherType.Bill.Int() || voucherType == TransactionVoucherType.PerDiem.Int()) return;
            if (e.Button.Kind == ButtonPredefines.Delete)
            {
                gridView.SetFocusedRowCellValue("PlasiyerCode", string.Empty);
            }
            else
            {
                string plasiyerCode = ProcessHelper.GetPlasiyerCodeFromLookUp();
                if (!string.IsNullOrEmpty(plasiyerCode))
                {
                    gridView.SetFocusedRowCellValue("PlasiyerCode", plasiyerCode);
                }
                gridView.CloseEditor();
            }
        }


        /// <summary>
        /// The cheque/note number button applies only to Check and Bill lines. It opens a selection
        /// dialog and copies the chosen documents' numbers and codes onto the line.
        /// </summary>
        private void GetErpCheckBillNoRepoItemButtonEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            var row = (DorlevelAccountSummaryData)gridView.GetRow(gridView.FocusedRowHandle);
            if (row.VoucherType != TransactionVoucherType.Check.Int() && row.VoucherType != TransactionVoucherType.Bill.Int()) return;
            // Delete empties the document numbers and the three codes copied from them, and sets
            // the status back to Registrable.
            if (e.Button.Kind == ButtonPredefines.Delete)
            {
                gridView.SetFocusedRowCellValue("ErpCheckBillNo", string.Empty);
                gridView.SetFocusedRowCellValue("ProjectCode", string.Empty);
                gridView.SetFocusedRowCellValue("PlasiyerCode", string.Empty);
                gridView.SetFocusedRowCellValue("MuhRefCode", string.Empty);
                gridView.SetFocusedRowCellValue("Status", DataStatus.Registrable.GetDescription());
            }
            else
            {
                var accountCurrency = row.AccountCurrency;

                // The dialog is modal. selectedCheckBills is read after it closes and may be empty
                // if nothing was chosen.
                var checkBillForm = new CheckBillForm(row.Type, (TransactionVoucherType)row.VoucherType);
                checkBillForm.ShowDialog();
                foreach (var item in checkBillForm.selectedCheckBills)
                {
                    // TRY and YTL are folded into TL on the documents and on the account currency.
                    // This lets the comparisons below treat the three names as one currency.
                    item.Currency = item.Currency == "TRY" || item.Currency == "YTL" ? "TL" : item.Currency;
                    item.DovCinsi = item.DovCinsi == "TRY" || item.DovCinsi == "YTL" ? "TL" : item.DovCinsi;
                }
                accountCurrency = accountCurrency == "TRY" || accountCurrency == "YTL" ? "TL" : accountCurrency;
                // If any chosen document's DovCinsi differs from the line's currency, the whole
                // selection is rejected and nothing is written.
                if (checkBillForm.selectedCheckBills.Exists(x => x.DovCinsi != accountCurrency))
                {
                    InfoMessage.Show("Hareket para birimi ile Çek/Senet para birimi uyuşmamaktadır.");
                    checkBillForm.Dispose();
                }
                else
                {
                    if (row.TransactionSlipSettings?.IsCheckBillControlEnable ?? false)
                    {
                        // Each document contributes Amount when its Currency equals the account
                        // currency, and DovTutar otherwise. For example, two TL notes of 1000 and
                        // 500 give 1500, which matches a line Amount of -1500 because the absolute
                        // value is compared.
                        var totalAmount = checkBillForm.selectedCheckBills.Select(x => accountCurrency == x.Currency ? x.Amount : x.DovTutar).Sum();
                        // An empty selection passes this check and is then ignored by the block
                        // below.
                        if(totalAmount !=Math.Abs(row.Amount) &&  checkBillForm.selectedCheckBills.Count > 0)
                        {
                            InfoMessage.Show("Hareket tutarı ile Çek/Senet tutarı uyuşmamaktadır.");
                            checkBillForm.Dispose();
                            return;
                        }
                    }
                
                    if (checkBillForm.selectedCheckBills.Count > 0)
                    {
                        // Numbers are joined with ";" in selection order, duplicates included. The
                        // codes are de-duplicated, so three documents with projects P1, P1 and P2
                        // give "P1;P2".
                        var checkBillNos = string.Join(";", checkBillForm.selectedCheckBills.Select(s => s.CheckBillNo));
                        var projectCode = string.Join(";", checkBillForm.selectedCheckBills.Select(s => s.ProjectCode).Distinct().ToList());
                        var plasiyerCode = string.Join(";", checkBillForm.selectedCheckBills.Select(s => s.PlasiyerCode).Distinct().ToList());
                        var muhRefCode = string.Join(";", checkBillForm.selectedCheckBills.Select(s => s.MuhRefCode).Distinct().ToList());
                        gridView.SetFocusedRowCellValue("ErpCheckBillNo", checkBillNos);
                        gridView.SetFocusedRowCellValue("ProjectCode", projectCode);
                        gridView.SetFocusedRowCellValue("PlasiyerCode", plasiyerCode);
                        gridView.SetFocusedRowCellValue("MuhRefCode", muhRefCode);
                        var currencyKeys = GetCurrencyValuesFromRow(row);

                        gridView.SetFocusedRowCellValue("OppositeCurrType", currencyKeys.OppositeCurrencyType);
                        gridView.SetFocusedRowCellValue("OppositeCurr", currencyKeys.OppositeCurrencyName);
                        gridView.SetFocusedRowCellValue("OppositeCurrAmount", currencyKeys.OppositeCurrencyAmount);
                        gridView.SetFocusedRowCellValue("OppositeCurrencyCanChange", currencyKeys.OppositeCurrencyCanChange);
                    }
                    // The dialog is disposed on every exit path of this branch: the mismatch
                    // message, the amount message and the normal path.
                    checkBillForm.Dispose();
                    gridView.CloseEditor();
                }               
            }
        }

        /// <summary>
        /// The opposite currency cell's button works only when the row allows the opposite currency
        /// to change. Delete does nothing here.
        /// </summary>
        private void getOppositeCurrencyRepoItemButtonEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            var row = (DorlevelAccountSummaryData)gridView.GetRow(gridView.FocusedRowHandle);
            if (!row.OppositeCurrencyCanChange) return;
            if (e.Button.Kind == ButtonPredefines.Delete)
                return;
            string dorlevelDovizTuru = ProcessHelper.GetErpCurrencyFromLookUp();

            int dorlevelCurrencyType = 0;
            // A lookup result that is not numeric, such as an empty string, leaves the cells
            // untouched and only closes the editor.
            if (Int32.TryParse(dorlevelDovizTuru, out dorlevelCurrencyType))
            {
                int _dorlevelSiraNo = ProcessHelper.GetCurrencyNumberFromDorlevelNumber(dorlevelCurrencyType);
                // First throws when the mapped sequence number has no entry in
                // DorlevelCurrencyTypes.
                string _currName = Constant.DorlevelCurrencyTypes.First(p => p.Key == _dorlevelSiraNo).Value;
                gridView.SetFocusedRowCellValue("OppositeCurrType", dorlevelDovizTuru);
                gridView.SetFocusedRowCellValue("OppositeCurr", _currName);
                // A rate is fetched only when the row's currency differs from its opposite
                // currency and the opposite currency is not local. Otherwise the opposite amount
                // is emptied.
                if (row.Currency != row.OppositeCurr && row.OppositeCurr != "TL" && row.OppositeCurr != "TRY")
                {
                    var amount = GetCurrencyValue(row.Date, dorlevelCurrencyType, out var oppositeCurrencyResourceType);
                    gridView.SetFocusedRowCellValue("OppositeCurrAmount", amount);
                }
                else gridView.SetFocusedRowCellValue("OppositeCurrAmount", "");
            }

            gridView.CloseEditor();
        }
        /// <summary>
        /// Opens the lookup of a code cell on the focused line when the line is not yet in the ERP
        /// and its voucher type takes that code; the delete button empties the cell. Returns the
        /// picked code, empty when nothing was picked.
        /// </summary>
        private string SetFocusedCodeFromLookUp(ButtonPressedEventArgs e, string fieldName, Func<string> lookUp, params TransactionVoucherType[] voucherTypes)
        {
            var row = (DorlevelAccountSummaryData)gridView.GetFocusedRow();
            string code = string.Empty;
            // Nothing changes if the line already has an ERP slip number or its voucher type is
            // not among those passed. An empty voucherTypes list never matches.
            if (string.IsNullOrEmpty(row.ErpFicheNo) && voucherTypes.Any(t => t.Int() == row.VoucherType))
            {
                if (e.Button.Kind == ButtonPredefines.Delete)
                    gridView.SetFocusedRowCellValue(fieldName, string.Empty);
                else
                {
                    code = lookUp();
                    if (!string.IsNullOrEmpty(code))
                        gridView.SetFocusedRowCellValue(fieldName, code);
                }
            }
            // The editor is closed on every path. Delete returns an empty string, just as a
            // cancelled lookup does.
            gridView.CloseEditor();
            return code;
        }

        /// <summary>
        /// The accounting code applies to Other, CreditCard and PerDiem lines. Delete returns
        /// empty, so the customer and bank codes are kept in that case.
        /// </summary>
        private void GetErpAccountingCodeRepoItemButtonEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // As with the bulk assign, an accounting code replaces the customer and bank codes.
            if (!string.IsNullOrEmpty(SetFocusedCodeFromLookUp(e, "AccountingCode", ProcessHelper.GetErpAccountingCodeFromLookUp, TransactionVoucherType.Other, TransactionVoucherType.CreditCard, TransactionVoucherType.PerDiem)))
            {
                gridView.SetFocusedRowCellValue("ErpCustomerCode", "");
                gridView.SetFocusedRowCellValue("ErpBankCode", "");
            }
        }

        /// <summary>
        /// The bank-side accounting code uses the same accounting lookup but applies only to
        /// PerDiem lines.
        /// </summary>
        private void GetBankAccountingCodeRepoItemButtonEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            SetFocusedCodeFromLookUp(e, "ErpBankAccountingCode", ProcessHelper.GetErpAccountingCodeFromLookUp, TransactionVoucherType.PerDiem);
        }

        /// <summary>
        /// The ERP credit card number applies only to CreditCard lines.
        /// </summary>
        private void getErpCreditCardNoRepoItemButtonEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            SetFocusedCodeFromLookUp(e, "ErpCreditCardNo", ProcessHelper.GetCreditCardNoFromLookUp, TransactionVoucherType.CreditCard);
        }

        private void GetDekontSeriNoRepoItemButtonEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // BeforeSave asks for the series of these voucher types.
            SetFocusedCodeFromLookUp(e, "DekontSeriNo", ProcessHelper.GetDekontSeriNoFromLookUp, TransactionVoucherType.Other, TransactionVoucherType.Check, TransactionVoucherType.Bill, TransactionVoucherType.CreditCard);
        }

        private void GetErpSafeDepositCodeRepoItemButtonEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // The cash boxes offered are those in the line's own currency.
            var row = (DorlevelAccountSummaryData)gridView.GetFocusedRow();
            // The lambda runs only when the lookup actually opens, so the currency is computed
            // only for eligible SafeDeposit lines.
            SetFocusedCodeFromLookUp(e, "ErpSafeDepositCode", () => ProcessHelper.GetSafeDepositCodeFromLookUp(GetCurrencyValuesFromRow(row).CurrencyType.ToString()), TransactionVoucherType.SafeDeposit);
        }

        /// <summary>
        /// Enables the context menu items for the current focus and selection before the menu
        /// opens.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            // Without a focused row the menu does not open at all.
            if (gridView.GetFocusedRow() == null)
            {
                e.Cancel = true;
            }
            else if(gridView.RowCount == 0)
            {
                fisDegistirToolStripMenuItem.Enabled = false;
                ficInceleToolStripMenuItem.Enabled = false;
                changeSlipTypeMenuItem.Enabled = false;
                viewDekontPdfMenuItem.Enabled = false;
                setTransactionNonTransferableMenuItem.Enabled = false;
                setTransactionTransferableMenuItem.Enabled = false;
                setAllCustomerCodeMenuItem.Enabled = false;
                setAllBankCodeMenuItem.Enabled = false;
                setAllProjectCodeMenuItem.Enabled = false;
                setAllAccountingRefCodeMenuItem.Enabled = false;
                setAllPlasiyerCodeMenuItem.Enabled = false;
                setAllBankCodeForTransferMenuItem.Enabled = false;
                setAllBankCodeForHavaleEftMenuItem.Enabled = false;
                setAllAccountingCodeMenuItem.Enabled = false;
                setAllBankCodeForCreditCardMenuItem.Enabled = false;
                setAllBankCodeForOtherMenuItem.Enabled = false;
            }
            else
            {
                bool isAllNonTransferable = true;
                bool isAllTransferable = true;
                // The slip type change needs at least one selected row. It may be disabled again
                // below.
                changeSlipTypeMenuItem.Enabled = gridView.SelectedRowsCount != 0;

                ficInceleToolStripMenuItem.Enabled = false;
                fisDegistirToolStripMenuItem.Enabled = false;
                // The ERP slip number drives the view and change slip items. If reading it fails,
                // for example because the cell is null, both items stay disabled.
                try
                {
                    ficInceleToolStripMenuItem.Enabled = !string.IsNullOrEmpty(gridView.GetFocusedRowCellValue("ErpFicheNo").ToString());
                    fisDegistirToolStripMenuItem.Enabled = !string.IsNullOrEmpty(gridView.GetFocusedRowCellValue("ErpFicheNo").ToString());
                }
                catch (Exception ex)
                { }
                var data = (DorlevelAccountSummaryData)gridView.GetFocusedRow();
                // The row's AccountBankCode must be an EhoBanks member name, since Enum.Parse
                // throws otherwise.
                var accountBank = (EhoBanks)Enum.Parse(typeof(EhoBanks), data.AccountBankCode);
                // The receipt PDF item is shown only for these three banks, and it is enabled only
                // when at most one row is selected.
                viewDekontPdfMenuItem.Visible = accountBank == EhoBanks.IngBank || accountBank == EhoBanks.HsbcBank || accountBank == EhoBanks.Denizbank;
                viewDekontPdfMenuItem.Enabled = gridView.SelectedRowsCount < 2;
                // All bulk assign items start disabled. The loop enables an item if at least one
                // selected row qualifies, so the result is the union over the selection.
                setAllBankCodeMenuItem.Enabled = false;
                setAllCustomerCodeMenuItem.Enabled = false;
                setAllBankCodeForTransferMenuItem.Enabled = false;
                setAllBankCodeForHavaleEftMenuItem.Enabled = false;
                setAllAccountingCodeMenuItem.Enabled = false;
                setAllProjectCodeMenuItem.Enabled = false;
                setAllBankCodeForCreditCardMenuItem.Enabled = false;
                setAllAccountingRefCodeMenuItem.Enabled = false;
                setAllPlasiyerCodeMenuItem.Enabled = false;
                setAllBankCodeForOtherMenuItem.Enabled = false;
                var selectedRow = new DorlevelAccountSummaryData();
                foreach (int rowIndex in gridView.GetSelectedRows())
                {
                    selectedRow = (DorlevelAccountSummaryData)gridView.GetRow(rowIndex);
                    // A non-transferable row clears isAllNonTransferable and any other row clears
                    // isAllTransferable. So isAllTransferable ends true only when every selected
                    // row is marked non-transferable.
                    if (selectedRow.IsNonTransferable)
                        isAllNonTransferable = false;
                    else isAllTransferable = false;
                    if (!selectedRow.IsNonTransferable && selectedRow.VoucherType == TransactionVoucherType.HavaleEft.Int())
                    {
                        setAllCustomerCodeMenuItem.Enabled = true;
                        setAllBankCodeMenuItem.Enabled = true;
                        setAllBankCodeForHavaleEftMenuItem.Enabled = true;
                        setAllAccountingRefCodeMenuItem.Enabled = true;
                        setAllPlasiyerCodeMenuItem.Enabled = true;
                    }
                    if (!selectedRow.IsNonTransferable && selectedRow.VoucherType == TransactionVoucherType.Transfer.Int())
                    {
                        setAllBankCodeMenuItem.Enabled = true;
                        setAllBankCodeForTransferMenuItem.Enabled = true;
                        setAllAccountingRefCodeMenuItem.Enabled = true;
                        setAllPlasiyerCodeMenuItem.Enabled = true;
                    }
                    if (!selectedRow.IsNonTransferable && (selectedRow.VoucherType == TransactionVoucherType.Other.Int() || selectedRow.VoucherType == TransactionVoucherType.CreditCard.Int() || selectedRow.VoucherType == TransactionVoucherType.PerDiem.Int()))
                    {
                        setAllAccountingCodeMenuItem.Enabled = true;
                        setAllAccountingRefCodeMenuItem.Enabled = true;
                    }
                    // The project code bulk item ignores the non-transferable flag and depends
                    // only on the line not being a cheque or note.
                    if (selectedRow.VoucherType != TransactionVoucherType.Check.Int() && selectedRow.VoucherType != TransactionVoucherType.Bill.Int())
                    {
                        setAllProjectCodeMenuItem.Enabled = true;
                    }
                    if (!selectedRow.IsNonTransferable && selectedRow.VoucherType == TransactionVoucherType.Other.Int())
                    {
                        setAllCustomerCodeMenuItem.Enabled = true;
                        setAllBankCodeMenuItem.Enabled = true;
                        setAllBankCodeForOtherMenuItem.Enabled = true;
                        setAllAccountingRefCodeMenuItem.Enabled = true;
                        setAllPlasiyerCodeMenuItem.Enabled = true;
                    }
                    if (!selectedRow.IsNonTransferable && selectedRow.VoucherType == TransactionVoucherType.CreditCard.Int())
                    {
                        setAllCustomerCodeMenuItem.Enabled = true;
                        setAllBankCodeMenuItem.Enabled = true;
                        setAllBankCodeForCreditCardMenuItem.Enabled = true;
                        setAllAccountingRefCodeMenuItem.Enabled = true;
                        setAllPlasiyerCodeMenuItem.Enabled = true;
                    }
                }
                // With no selection, neither transfer flag item can be used.
                if (gridView.GetSelectedRows().Length == 0)
                {
                    setTransactionNonTransferableMenuItem.Enabled = false;
                    setTransactionTransferableMenuItem.Enabled = false;
                }
                else if (isAllTransferable)
                {
                    setTransactionNonTransferableMenuItem.Enabled = false;
                    setTransactionTransferableMenuItem.Enabled = true;
                    changeSlipTypeMenuItem.Enabled = false;
                }
                else if (isAllNonTransferable)
                {
                    setTransactionNonTransferableMenuItem.Enabled = true;
                    setTransactionTransferableMenuItem.Enabled = false;
                }
                else
                {
                    setTransactionNonTransferableMenuItem.Enabled = true;
                    setTransactionTransferableMenuItem.Enabled = true;
                }
            }
        }
    }
}
