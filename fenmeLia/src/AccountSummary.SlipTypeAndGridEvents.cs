/*
 * Drives the account summary grid's slip-type changes, date validation, button state and grid
 * events. ChangeSlipType opens a dialog and collects the selected rows that have no ERP voucher
 * number and are not paired. It hands those rows to a per-type method, then applies the matched
 * slip settings rule and currency values to each changed row and puts the user's filter back. Cell
 * edits recompute a row's status through GetSummaryStatusText, statuses decide whether the save
 * button is enabled, and the selection decides whether the slip-type button is. Scrolling to the
 * last loaded row appends further movements in pages of 100.
 */
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using welriDor.Common;
using welriDor.Common.Models;
using welriDor.Common.Models.Enums;
using welriDor.Common.Utility;
using fenmeLia.Process;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using NAF.Plugin.UI;

namespace fenmeLia
{
    public partial class AccountSummary : LogoBaseForm
    {
        /// <summary>
        /// accountSummaries and indexNumbers are parallel lists: counter pairs the i-th summary
        /// with the i-th row handle, so both must have the same length and order, as ChangeSlipType
        /// builds them. The bank-side code is matched from the account's own IBAN, number and
        /// currency, and the counter-side code from the receiver's IBAN and number with the same
        /// currency.
        /// </summary>
        private void ChangeSlipTypeToPerDiem(List<Models.DorlevelAccountSummaryData> accountSummaries, List<int> indexNumbers, TransactionVoucherType voucherType)
        {
            int counter = 0;

            foreach (var item in accountSummaries)
            {
                // Yevmiye fişine çevrilirken AccountingCode atanacak.
                item.HasVoucherTypeChanged = true;
                // Setting HasVoucherTypeChanged is what lets the settings loop in ChangeSlipType
                // process this row after the switch.
                item.VoucherType = (int)voucherType;
                item.ErpBankAccountingCode = ProcessHelper.GetMatchedAccountingCode(item.AccountIban, item.AccountNumber, item.AccountCurrency);
                item.AccountingCode = ProcessHelper.GetMatchedAccountingCode(item.ReceiverIban, item.ReceiverAccountNo, item.AccountCurrency);

                // Both codes are needed for a registrable row: for example, a matched
                // AccountingCode with an empty ErpBankAccountingCode still gives
                // MissingInformation.
                if (string.IsNullOrEmpty(item.AccountingCode) || string.IsNullOrEmpty(item.ErpBankAccountingCode))
                    gridView.SetRowCellValue(indexNumbers[counter], "Status", DataStatus.MissingInformation.GetDescription());
                else
                    gridView.SetRowCellValue(indexNumbers[counter], "Status", DataStatus.Registrable.GetDescription());

                gridView.SetRowCellValue(indexNumbers[counter], "VoucherType", item.VoucherType);
                gridView.SetRowCellValue(indexNumbers[counter], "ProjectCode", item.ProjectCode);
                gridView.SetRowCellValue(indexNumbers[counter], "ErpBankAccountingCode", item.ErpBankAccountingCode);
                gridView.SetRowCellValue(indexNumbers[counter], "AccountingCode", item.AccountingCode);
                // These cells belong to other slip types and are cleared so values from the
                // previous type do not stay on the row.
                gridView.SetRowCellValue(indexNumbers[counter], "ErpBankCode", string.Empty);
                gridView.SetRowCellValue(indexNumbers[counter], "ErpSafeDepositCode", string.Empty);
                gridView.SetRowCellValue(indexNumbers[counter], "ErpCustomerCode", string.Empty);
                gridView.SetRowCellValue(indexNumbers[counter], "ErpCreditCardNo", string.Empty);
                gridView.SetRowCellValue(indexNumbers[counter], "DekontNo", string.Empty);
                gridView.SetRowCellValue(indexNumbers[counter], "ErpCheckBillNo", string.Empty);

                gridView.RefreshRow(indexNumbers[counter]);
                counter++;
            }
        }

        /// <summary>
        /// The argument only preselects the type in the dialog. The switch below uses the dialog's
        /// SlipType, while the clearing check inside the settings loop compares this argument.
        /// </summary>
        private void ChangeSlipType(TransactionVoucherType voucherType = TransactionVoucherType.HavaleEft)
        {
            ChangeSlipTypeViewModel changeSlipTypeVM = ChangeSlipTypeForm.Show(voucherType);

            // Any dialog result other than Yes leaves the grid unchanged.
            if (changeSlipTypeVM.DialogResult == DialogResult.Yes)
            {
                // The current filter text is kept so it can be put back once every row has been
                // updated.
                string activeFilterString = gridView.ActiveFilterString;
                gridView.ClearColumnsFilter(); //Fiş türü değiştirildikten sonra kayıtlar kaybolmasın diye.

                List<Models.DorlevelAccountSummaryData> accountSummaries = new List<Models.DorlevelAccountSummaryData>();
                List<int> indexNumbers = new List<int>();

                // GetSelectedRows gives row handles, which are stored as they are and used for
                // every later cell write.
                foreach (var item in gridView.GetSelectedRows())
                {
                    Models.DorlevelAccountSummaryData accountSummary = (Models.DorlevelAccountSummaryData)gridView.GetRow(item);

                    // A credit card voucher is never applied to "A" rows. They are skipped whenever
                    // credit card is the type picked in the dialog, whichever button opened it.
                    if (accountSummary.DebitOrCredit == "A" && changeSlipTypeVM.SlipType == TransactionVoucherType.CreditCard)
                        continue;

                    // Rows that already carry an ERP voucher number or are paired never enter
                    // either list, so no later step touches them.
                    if (!string.IsNullOrEmpty(gridView.GetRowCellValue(item, "ErpFicheNo").ToString()) ||
                        gridView.GetRowCellValue(item, "Status").ToString() == DataStatus.Paired.GetDescription())
                        continue;

                    // Both lists grow together, which keeps each summary at the same index as its
                    // row handle.
                    accountSummaries.Add(accountSummary);
                    indexNumbers.Add(item);
                }

                // A SlipType with no case here runs no per-type method, and its rows reach the
                // loop below with whatever HasVoucherTypeChanged they already had.
                switch (changeSlipTypeVM.SlipType)
                {
                    case TransactionVoucherType.HavaleEft:
                        ChangeSlipTypeToRemittalOrEft(accountSummaries, indexNumbers);
                        break;
                    case TransactionVoucherType.Transfer:
                        ChangeSlipTypeToVirement(accountSummaries, indexNumbers);
                        break;
                    case TransactionVoucherType.Other:
                        ChangeSlipTypeToBank(accountSummaries, indexNumbers);
                        break;
                    case TransactionVoucherType.Check:
                        ChangeSlipTypeToCheckBill(accountSummaries, indexNumbers, TransactionVoucherType.Check);
                        break;
                    case TransactionVoucherType.Bill:
                        ChangeSlipTypeToCheckBill(accountSummaries, indexNumbers, TransactionVoucherType.Bill);
                        break;
                    case TransactionVoucherType.CreditCard:
                        ChangeSlipTypeToCreditCard(accountSummaries, indexNumbers, TransactionVoucherType.CreditCard);
                        break;
                    case TransactionVoucherType.SafeDeposit:
                        ChangeSlipTypeToSafeDeposit(accountSummaries, indexNumbers, TransactionVoucherType.SafeDeposit);
                        break;

                    case TransactionVoucherType.PerDiem:
                        ChangeSlipTypeToPerDiem(accountSummaries, indexNumbers, TransactionVoucherType.PerDiem);
                        break;
                }
                // counter is raised for every account, changed or not, so indexNumbers[counter]
                // always points at the row of the current account.
                int counter = 0;

                foreach (Models.DorlevelAccountSummaryData account in accountSummaries)
                {
                    if (account.HasVoucherTypeChanged)
                    {
                        // Every value starts empty except the accounting, bank and customer codes,
                        // which start from the row. A matching rule replaces them below.
                        string plasiyerCode = string.Empty;
                        string projectCode = string.Empty;
                        string referenceCode = string.Empty;
                        string accountingCode = account.AccountingCode;
                        string dekontSeriNo = string.Empty;
                        string creditCardNo = string.Empty;
                        string safeDepositCode = string.Empty;
                        string bankCode = account.ErpBankCode;
                        string customerCode = account.ErpCustomerCode;
                        string generalExplanation = string.Empty;
                        string cariBankaAciklama = string.Empty;
                        string yevmiyeAciklama = string.Empty;
                        // This firm-level flag is only consulted when no slip settings rule
                        // matches the account.
                        bool isEftPlasiyerCode = _firmSettings.NotificationSettings.IsEftPlasiyerCode;
                        string cariCurrentReportCode = string.Empty;
                        string cariCurrentReportCode2 = string.Empty;


                        // The rule is looked up with the dialog's type and written to the
                        // TransactionSlipSettings cell even when it is null.
                        SlipSettings setting = ProcessHelper.GetRuleSettings(_firmSettings.SlipSettings, account, changeSlipTypeVM.SlipType);
                        gridView.SetRowCellValue(indexNumbers[counter], "TransactionSlipSettings", setting);

                        // With a rule, every local takes the rule's value, empty ones included, so
                        // an empty rule field blanks the matching cell below. Bank and customer
                        // codes are the exception, because empty values there fall back to the
                        // row's values when written.
                        if (setting != null)
                        {
                            account.TransactionSlipSettings = setting;
                            projectCode = setting.ProjectCode;
                            referenceCode = setting.AccountingReferenceCode;
                            accountingCode = setting.AccountingCode;
                            dekontSeriNo = setting.ReceiptSerialNo;
                            creditCardNo = setting.CreditCardNo;
                            safeDepositCode = setting.SafeDepositCard;
                            bankCode = setting.ErpBankCode;
                            customerCode = setting.ErpCustomerCode;
                            generalExplanation = setting.Description;
                            cariBankaAciklama = setting.CustomerOrBankDescription;
                            yevmiyeAciklama = setting.PerDiemDescription;
                            cariCurrentReportCode = setting.CariReportCodeOne;
                            cariCurrentReportCode2 = setting.CariReportCodeTwo;

                            // The rule can ask for the plasiyer code to come from the current
                            // account, which works only when a customer code is present. Otherwise
                            // the rule's own fixed code is used.
                            if (setting.IsPlasiyerCodeFromCurrentAccount && !string.IsNullOrEmpty(customerCode))
                            {
                                plasiyerCode = ProcessHelper.GetPlasiyerCodeFromCurrentAccount(customerCode);
                            }
                            else
                            {
                                plasiyerCode = setting.PlasiyerCode;
                            }

                            // For these three types a single destination is kept, in the order
                            // customer, bank, accounting code. For example, a rule with customer
                            // "C1" and bank "B1" clears the bank and accounting codes and keeps
                            // "C1".
                            if (voucherType == TransactionVoucherType.HavaleEft || voucherType == TransactionVoucherType.Other ||
                                                    voucherType == TransactionVoucherType.CreditCard)
                            {
                                if (!string.IsNullOrEmpty(setting.ErpCustomerCode))
                                {
                                    bankCode = string.Empty;
                                    accountingCode = string.Empty;
                                }
                                else if (!string.IsNullOrEmpty(setting.ErpBankCode))
                                {
                                    customerCode = string.Empty;
                                    accountingCode = string.Empty;
                                }
                                else if (!string.IsNullOrEmpty(setting.AccountingCode))
                                {
                                    customerCode = string.Empty;
                                    bankCode = string.Empty;
                                }
                            }
                        }
                        else
                        {
                            // Without a rule, the same order applies to the row's own codes. For
                            // example, an empty customer code, bank "B1" and accounting "600"
                            // leave only "B1", so the AccountingCode cell is written empty.
                            if (!string.IsNullOrEmpty(customerCode))
                            {
                                bankCode = string.Empty;
                                accountingCode = string.Empty;
                            }
                            else if (!string.IsNullOrEmpty(bankCode))
                            {
                                customerCode = string.Empty;
                                accountingCode = string.Empty;
                            }
                            else if (!string.IsNullOrEmpty(accountingCode))
                            {
                                customerCode = string.Empty;
                                bankCode = string.Empty;
                            }

                            // Without a rule, a plasiyer code is filled only when the firm flag is
                            // on and a customer code survived. Otherwise the cell is emptied.
                            if (isEftPlasiyerCode && !string.IsNullOrEmpty(customerCode))
                                plasiyerCode = ProcessHelper.GetPlasiyerCodeFromCurrentAccount(customerCode);
                            else
                                plasiyerCode = "";
                        }

                        // These writes overwrite the cells unconditionally, so any value the rule
                        // left empty replaces what the row held before.
                        gridView.SetRowCellValue(indexNumbers[counter], "AccountingCode", accountingCode);
                        gridView.SetRowCellValue(indexNumbers[counter], "PlasiyerCode", plasiyerCode);
                        gridView.SetRowCellValue(indexNumbers[counter], "MuhRefCode", referenceCode);
                        gridView.SetRowCellValue(indexNumbers[counter], "ProjectCode", projectCode);
                        gridView.SetRowCellValue(indexNumbers[counter], "DekontSeriNo", dekontSeriNo);
                        gridView.SetRowCellValue(indexNumbers[counter], "ErpCreditCardNo", creditCardNo);
                        gridView.SetRowCellValue(indexNumbers[counter], "ErpSafeDepositCode", safeDepositCode);
                        gridView.SetRowCellValue(indexNumbers[counter], "GeneralExplanation", generalExplanation);
                        gridView.SetRowCellValue(indexNumbers[counter], "CariBankaAciklama", cariBankaAciklama);
                        gridView.SetRowCellValue(indexNumbers[counter], "YevmiyeAciklama", yevmiyeAciklama);
                        gridView.SetRowCellValue(indexNumbers[counter], "CurrentReportCode", cariCurrentReportCode);
                        gridView.SetRowCellValue(indexNumbers[counter], "CurrentReportCode2", cariCurrentReportCode2);

                        // The cells are redrawn one by one after their values are set, so the grid
                        // shows the new values straight away.
                        gridView.RefreshRowCell(indexNumbers[counter], gridView.Columns["PlasiyerCode"]);
                        gridView.RefreshRowCell(indexNumbers[counter], gridView.Columns["MuhRefCode"]);
                        gridView.RefreshRowCell(indexNumbers[counter], gridView.Columns["ProjectCode"]);
                        gridView.RefreshRowCell(indexNumbers[counter], gridView.Columns["AccountingCode"]);
                        gridView.RefreshRowCell(indexNumbers[counter], gridView.Columns["ErpCreditCardNo"]);
                        gridView.RefreshRowCell(indexNumbers[counter], gridView.Columns["ErpSafeDepositCode"]);
                        gridView.RefreshRowCell(indexNumbers[counter], gridView.Columns["GeneralExplanation"]);
                        gridView.RefreshRowCell(indexNumbers[counter], gridView.Columns["CariBankaAciklama"]);
                        gridView.RefreshRowCell(indexNumbers[counter], gridView.Columns["YevmiyeAciklama"]);
                        gridView.RefreshRowCell(indexNumbers[counter], gridView.Columns["DekontSeriNo"]);
                        gridView.RefreshRowCell(indexNumbers[counter], gridView.Columns["CurrentReportCode"]);
                        gridView.RefreshRowCell(indexNumbers[counter], gridView.Columns["CurrentReportCode2"]);

                        //Eğer settings üzerinden boş değer geldiyse önceki verisini değiştirme.
                        gridView.SetRowCellValue(indexNumbers[counter], "ErpBankCode", string.IsNullOrEmpty(bankCode) ? account.ErpBankCode : bankCode);
                        // Because of the fallback, a bank or customer code cleared by the
                        // one-destination order above does not empty its cell; the cell gets
                        // account's value instead.
                        gridView.SetRowCellValue(indexNumbers[counter], "ErpCustomerCode", string.IsNullOrEmpty(customerCode) ? account.ErpCustomerCode : customerCode);
                        gridView.RefreshRowCell(indexNumbers[counter], gridView.Columns["ErpBankCode"]);
                        gridView.RefreshRowCell(indexNumbers[counter], gridView.Columns["ErpCustomerCode"]);
                        gridView.RefreshRowCell(indexNumbers[counter], gridView.Columns["TransactionSlipSettings"]);


                        // Currency values are read from the grid row only after the codes and
                        // settings above are written, so they reflect this change.
                        CurrencyKeys currencyValue = GetCurrencyValuesFromRow((Models.DorlevelAccountSummaryData)gridView.GetRow(indexNumbers[counter]));

                        gridView.SetRowCellValue(indexNumbers[counter], "OppositeCurr", currencyValue.OppositeCurrencyName);
                        gridView.SetRowCellValue(indexNumbers[counter], "OppositeCurrType", currencyValue.OppositeCurrencyType);
                        gridView.SetRowCellValue(indexNumbers[counter], "OppositeCurrAmount", currencyValue.OppositeCurrencyAmount);
                        gridView.SetRowCellValue(indexNumbers[counter], "OppositeCurrencyCanChange", currencyValue.OppositeCurrencyCanChange);

                        gridView.RefreshRowCell(indexNumbers[counter], gridView.Columns["OppositeCurr"]);
                        gridView.RefreshRowCell(indexNumbers[counter], gridView.Columns["OppositeCurrType"]);
                        gridView.RefreshRowCell(indexNumbers[counter], gridView.Columns["OppositeCurrAmount"]);
                        gridView.RefreshRowCell(indexNumbers[counter], gridView.Columns["OppositeCurrencyCanChange"]);

                        //Eğer currency value 0'sa, bankanın kuru atanacak.
                        if (currencyValue.CurrencyType != CurrencySelectionType.Bank)
                        {
                            // With the Bank selection type the existing CurrencyRate cell is left
                            // as it is. Any other type writes the computed rate.
                            gridView.SetRowCellValue(indexNumbers[counter], "CurrencyRate", currencyValue.CurrencyAmount);
                            gridView.RefreshRowCell(indexNumbers[counter], gridView.Columns["CurrencyRate"]);
                        }
                    }

                    counter++;
                }

                // The scan runs from handle 0 until the first invalid handle while the filter is
                // still cleared, so rows the user's filter would hide also count. One PerDiem row
                // is enough to show the bank accounting code column.
                int rowCount = 0;
                bool isPerDiem = false;

                while (gridView.IsValidRowHandle(rowCount))
                {
                    if (Convert.ToInt32(gridView.GetRowCellValue(rowCount, "VoucherType")) == (int)TransactionVoucherType.PerDiem)
                    {
                        isPerDiem = true;
                    }

                    rowCount++;
                }

                if (isPerDiem)
                {
                    colBankAccountingCode.Visible = true;
                }
                else
                    colBankAccountingCode.Visible = false;

                // Both counts are compared with the total. Example: with 3 rows, all "B" makes
                // allDebitForCreditCard true, and all "A" makes allCreditForCreditCard true.
                // Because "A" rows were skipped for credit card, only the first case normally
                // applies. With 0 rows, 0 == 0, so allDebitForCreditCard is true and the success
                // message is shown.
                var allDebitForCreditCard = accountSummaries.FindAll(x => changeSlipTypeVM.SlipType == TransactionVoucherType.CreditCard && x.DebitOrCredit == "B").Count == accountSummaries.Count;
                var allCreditForCreditCard = accountSummaries.FindAll(x => changeSlipTypeVM.SlipType == TransactionVoucherType.CreditCard && x.DebitOrCredit == "A").Count == accountSummaries.Count;
                string message = string.Empty;

                // Any type other than credit card, or a credit card change where every collected
                // row is "B", gets the full success message. A list made only of "A" rows gets an
                // empty message, and a mix names only the "Borç" rows.
                if (changeSlipTypeVM.SlipType != TransactionVoucherType.CreditCard || allDebitForCreditCard)
                    message = "Seçilen kayıtların fiş türü başarıyla değiştirilmiştir.";
                else if (allCreditForCreditCard)
                    message = string.Empty;
                else
                    message = "\"Borç\" durumunda olan kayıtların fiş türü başarıyla değiştirilmiştir.";


                //Filtreler kaldırıldığı için activeFilterString tekrar atanır.
                gridView.ActiveFilterString = activeFilterString;

                // The message is shown even when it is empty.
                InfoMessage.Show(message);
            }
        }

        /// <summary>
        /// One IsNotBlank rule object is shared by both date editors on the first provider, so an
        /// empty start or end date fails as Critical.
        /// </summary>
        private void SetInitialDateValidation()
        {
            var requiredDatesRule = new ConditionValidationRule();
            requiredDatesRule.ConditionOperator = ConditionOperator.IsNotBlank;
            requiredDatesRule.ErrorText = "Başlangıç ve bitiş tarihi girişi zorunludur.";
            requiredDatesRule.ErrorType = ErrorType.Critical;
            dxValidationProvider1.SetValidationRule(dtStart, requiredDatesRule);
            dxValidationProvider1.SetValidationRule(dtEnd, requiredDatesRule);
        }

        /// <summary>
        /// The rule on dtEnd is rebuilt from the current dates on each call, so it has to run after
        /// a date changes and before ValidateDateRangeRule. Only the error text depends on the
        /// span. For example, a span of 181 days exceeds 180 and gets the six-month text, while
        /// exactly 180 days gets an empty text.
        /// </summary>
        private void SetDateRangeValidationRule()
        {
            TimeSpan difference = dtEnd.DateTime - dtStart.DateTime;
            DateRangeValidationRule endValidationRule = new DateRangeValidationRule();
            if ((difference.TotalDays) > 180)
            {
                endValidationRule.ErrorText = "Başlangıç - bitiş tarih aralığı 6 aydan fazla seçilemez";
                endValidationRule.Value1 = dtStart.DateTime;
                endValidationRule.Value2 = dtEnd.DateTime;
                dxValidationProvider3.SetValidationRule(dtEnd, endValidationRule);
            }
            else
            {
                endValidationRule.ErrorText = "";
                endValidationRule.Value1 = dtStart.DateTime;
                endValidationRule.Value2 = dtEnd.DateTime;
                dxValidationProvider3.SetValidationRule(dtEnd, endValidationRule);
            }
        }

        /// <summary>
        /// The &amp;&amp; chain stops at the first provider that fails, so later providers are not
        /// validated in that call.
        /// </summary>
        private bool ValidateDateRangeRule()
        {
            if (dxValidationProvider1.Validate() &&
                dxValidationProvider2.Validate() &&
                dxValidationProvider3.Validate())
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returns an SQL condition fragment built only from constant text. For HavaleEft, "A"
        /// gives TRCODE 3 and any other value, null included, gives 4. Types without a case get an
        /// empty string, which adds no condition.
        /// </summary>
        private static string GetWhereCondition(int voucherType, string debitOrCredit)
        {
            switch ((TransactionVoucherType)voucherType)
            {
                case TransactionVoucherType.HavaleEft:
                    if (debitOrCredit == "A")
                        return "AND TRCODE = 3";
                    else
                        return "AND TRCODE = 4";
                case TransactionVoucherType.Transfer:
                    return "AND TRCODE = 2";
                case TransactionVoucherType.Other:
                    return "AND TRCODE = 1";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Selects every Registrable row from fromRowHandle to the end. Existing selections are not
        /// cleared. A null status is skipped.
        /// </summary>
        private void SelectRegistrableData(int fromRowHandle)
        {
            for (int i = fromRowHandle; i < gridView.DataRowCount; i++)
            {
                if (gridView.GetRowCellValue(i, "Status")?.ToString() == DataStatus.Registrable.GetDescription())
                {
                    gridView.SelectRow(i);
                }
            }
        }

        /// <summary>
        /// Save is enabled as soon as one selected row is Registrable, and the loop stops there.
        /// With no selection, or no registrable row among the selected ones, it is disabled.
        /// </summary>
        private void EnableSaveButton()
        {
            bool enabled = false;
            foreach (var item in gridView.GetSelectedRows())
            {
                if (gridView.GetRowCellValue(item, "Status").ToString() == DataStatus.Registrable.GetDescription())
                {
                    enabled = true;
                    break;
                }
            }
            saveButton.Enabled = enabled;
        }

        /// <summary>
        /// The slip-type button follows the selection count alone. Row statuses are not checked
        /// here.
        /// </summary>
        private void EnableButtonIfSomethingSelected()
        {
            bool enabled = false;
            if (gridView.SelectedRowsCount > 0)
                enabled = true;

            changeSlipTypeButton.Enabled = enabled;
        }

        private void GridView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // Negative handles, such as group rows and the new-item row, have no data row to
            // recompute.
            if (e.RowHandle < 0) return;

            // Only these code fields change a row's status. Status and MissingField, which are
            // written below, are not in the list, so writing them does not start another
            // recompute.
            if (e.Column.FieldName == "ErpBankCode" || e.Column.FieldName == "ErpCustomerCode" || e.Column.FieldName == "ErpCheckBillNo" || e.Column.FieldName == "AccountingCode" ||
                e.Column.FieldName == "ErpCreditCardNo" || e.Column.FieldName == "ErpSafeDepositCode" || e.Column.FieldName == "ProjectCode" || e.Column.FieldName == "PlasiyerCode" ||
                e.Column.FieldName == "MuhRefCode" || e.Column.FieldName == "ErpBankAccountingCode" || e.Column.FieldName == "DekontSeriNo")
            {
                string missing = "";
                Models.DorlevelAccountSummaryData summaryData = (Models.DorlevelAccountSummaryData)gridView.GetRow(e.RowHandle);
                // GetSummaryStatusText returns the status text and, through its out parameter, the
                // text stored in MissingField.
                gridView.SetRowCellValue(e.RowHandle, "Status", GetSummaryStatusText(out missing, summaryData));
                gridView.SetRowCellValue(e.RowHandle, "MissingField", missing);
                EnableSaveButton();
            }
        }

        private void GridView_Click(object sender, EventArgs e)
        {
            // IsHeaderClicked is true whenever the view is not in its default state at the moment
            // of the click.
            if (!gridView.IsDefaultState)
                IsHeaderClicked = true;
            else
                IsHeaderClicked = false;
        }

        private void GridView_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Lines already in the ERP, or marked not to be transferred, are not edited.
            var row = (Models.DorlevelAccountSummaryData)gridView.GetFocusedRow();
            // A null focused row also cancels the editor.
            e.Cancel = row == null || !string.IsNullOrEmpty(row.ErpFicheNo) || row.IsNonTransferable;
        }

        private void gridView_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            // A rate or an opposite amount typed by hand must be a positive number.
            var fieldName = gridView.FocusedColumn?.FieldName;
            // An empty value passes. "0", "-2" or text that does not parse are rejected. Parsing
            // follows the current culture.
            if ((fieldName == "CurrencyRate" || fieldName == "OppositeCurrAmount") && !string.IsNullOrEmpty(e.Value?.ToString())
                && (!double.TryParse(e.Value.ToString(), out double number) || number <= 0))
            {
                e.Valid = false;
                e.ErrorText = "Lütfen sıfırdan büyük bir sayı giriniz.";
            }
        }

        private void GridView_TopRowChanged(object sender, EventArgs e)
        {
            // Scrolling down to the last loaded line loads the next 100 movements, up to 5000.
            if (_bankAccountTransactionResponse == null || LoadedRows >= _bankAccountTransactionResponse.Count || LoadedRows + 100 > 5000) return;
            // GetGridCellInfo gives null while the last row's date cell is not displayed, so a
            // page is added only once the user has scrolled to the end.
            if (((DevExpress.XtraGrid.Views.Grid.ViewInfo.GridViewInfo)gridView.GetViewInfo()).GetGridCellInfo(gridView.RowCount - 1, colDate) == null) return;
            // The next page starts right after the rows already loaded and takes at most 100
            // movements.
            BindDataToTable(_bankAccountTransactionResponse.Skip(LoadedRows).Take(100).ToList());
        }

        private void GridAccountSummary_DataSourceChanged(object sender, EventArgs e)
        {
            // A new list changes the selection, so the buttons follow it.
            EnableButtonIfSomethingSelected();
            EnableSaveButton();
        }

        private void ChcShowBalanceColumn_CheckedChanged(object sender, EventArgs e)
        {
            // The balance column is simply shown or hidden to match the check box.
            colStringBalance.Visible = chcShowBalanceColumn.Checked;
        }

        private void bankSelectorComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The account list follows the chosen bank; a typed text such as "Seçiniz" picks none.
            if (bankSelectorComboBox.SelectedIndex < 0) return;
            // Only accounts whose BankName equals the selected bank are listed, and each one
            // appears by its IBAN.
            accountSelectorComboBox.DataSource = _accountInformationList.Where(x => x.BankName == bankSelectorComboBox.SelectedItem.ToString()).Select(y => y.Iban).ToList();
        }

        private void SetTransactionNonTransferableMenuItem_Click(object sender, EventArgs e)
        {
            // Status 3 in the type table marks a line not to be transferred; BindDataToTable reads it back.
            foreach (var rowIndex in gridView.GetSelectedRows())
            {
                var row = (Models.DorlevelAccountSummaryData)gridView.GetRow(rowIndex);
                ProcessHelper.VoucherTypeTable.InsertTable(row.UniqueId, row.VoucherType, (int)DataStatus.NonTransferable);
                // The flag on the row object is what GridView_ShowingEditor checks, so these rows
                // can no longer be edited.
                row.IsNonTransferable = true;
                gridView.SetRowCellValue(rowIndex, "Status", DataStatus.NonTransferable.GetDescription());
                // MissingField is cleared because a row that will not be transferred has nothing
                // to complete.
                gridView.SetRowCellValue(rowIndex, "MissingField", "");
            }
            EnableSaveButton();
        }

        private void SetTransactionTransferableMenuItem_Click(object sender, EventArgs e)
        {
            foreach (var rowIndex in gridView.GetSelectedRows())
            {
                var row = (Models.DorlevelAccountSummaryData)gridView.GetRow(rowIndex);
                // Rows that are not flagged are left alone, so no type table record is written for
                // them.
                if (!row.IsNonTransferable) continue;
                // Writing Unknown replaces the NonTransferable record, so later bindings treat the
                // row as transferable again.
                ProcessHelper.VoucherTypeTable.InsertTable(row.UniqueId, row.VoucherType, (int)DataStatus.Unknown);
                row.IsNonTransferable = false;
                // As BindDataToTable: a line with an ERP voucher is paired, any other is checked again.
                string missing = "";
                // missing is filled only when GetSummaryStatusText runs. For a paired row it stays
                // empty.
                gridView.SetRowCellValue(rowIndex, "Status", !string.IsNullOrEmpty(row.ErpFicheNo) ? DataStatus.Paired.GetDescription() : GetSummaryStatusText(out missing, row));
                gridView.SetRowCellValue(rowIndex, "MissingField", missing);
            }
            // Statuses may have changed for several rows, so the save button is checked again.
            EnableSaveButton();
        }
    }
}
