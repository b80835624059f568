/*
 * Re-evaluates and rewrites rows in the account summary grid when a slip's voucher type is judged
 * or changed. GetSummaryStatusText decides whether one row is Registrable or MissingInformation
 * and reports the fields it lacks. The ChangeSlipTypeTo… methods each take a set of row objects
 * and a parallel list of grid row handles. For each row they switch the voucher type, clear the
 * codes that belong to other slip types and look up new ERP codes through ProcessHelper. They then
 * push the row's values into gridView cell by cell and refresh that row.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using welriDor.Common.Models.Enums;
using welriDor.Common.Utility;
using fenmeLia.Models;
using fenmeLia.Process;
using NetOpenX50;
using Newtonsoft.Json;
using NAF.Plugin.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Web;
using System.Windows.Forms;

namespace fenmeLia
{
    public partial class AccountSummary : LogoBaseForm
    {
        #region Datagrid Function
        /// <summary>
        /// Returns the DataStatus description for a row and reports its missing fields through
        /// MissingField as a comma-joined list of property names. The result also depends on which
        /// of colProjectCode, colPlasiyerCode and colMuhRefCode are visible. The same row can
        /// therefore change status when those columns are shown or hidden.
        /// </summary>
        public string GetSummaryStatusText(out string MissingField, DorlevelAccountSummaryData dorlevelAccountSummaryData)
        {
            // Stays false for any voucher type that no case below handles. Such a row ends as
            // MissingInformation even when nothing is added to MissingField.
            var status = false;
            MissingField = "";

            // Non-transferable rows return early and skip every field check, so MissingField stays
            // empty for them.
            if (dorlevelAccountSummaryData.IsNonTransferable)
                return EnumHelper.GetDescription(DataStatus.NonTransferable);

            // The stored int is cast without a range check. A value outside the enum matches no
            // case and falls through to the shared checks with status false.
            var voucherType = (TransactionVoucherType)dorlevelAccountSummaryData.VoucherType;
            switch (voucherType)
            {
                case TransactionVoucherType.Transfer:
                    status = !string.IsNullOrEmpty(dorlevelAccountSummaryData.ErpBankCode);
                    if (string.IsNullOrEmpty(dorlevelAccountSummaryData.ErpBankCode))
                        MissingField = nameof(dorlevelAccountSummaryData.ErpBankCode);
                    break;
                // Either code is enough here. Missing names are recorded only when both are empty.
                // Example: ErpCustomerCode "C1" with an empty ErpBankCode gives status true and an
                // empty MissingField.
                case TransactionVoucherType.HavaleEft:
                    status = !string.IsNullOrEmpty(dorlevelAccountSummaryData.ErpCustomerCode) ||
                                   !string.IsNullOrEmpty(dorlevelAccountSummaryData.ErpBankCode);
                    if (!status)
                    {
                        if (string.IsNullOrEmpty(dorlevelAccountSummaryData.ErpCustomerCode))
                            MissingField = nameof(dorlevelAccountSummaryData.ErpCustomerCode);

                        if (string.IsNullOrEmpty(dorlevelAccountSummaryData.ErpBankCode))
                            MissingField += string.IsNullOrEmpty(MissingField) ? "ErpBankCode" : ",ErpBankCode";
                    }
                    break;
                // Both the check/bill number and the receipt series number are required. Example:
                // ErpCheckBillNo set but DekontSeriNo empty gives MissingField "DekontSeriNo".
                case TransactionVoucherType.Check:
                case TransactionVoucherType.Bill:
                    status = !string.IsNullOrEmpty(dorlevelAccountSummaryData.ErpCheckBillNo) && !string.IsNullOrEmpty(dorlevelAccountSummaryData.DekontSeriNo);

                    if (string.IsNullOrEmpty(dorlevelAccountSummaryData.ErpCheckBillNo))
                        MissingField = nameof(dorlevelAccountSummaryData.ErpCheckBillNo);
                    if (string.IsNullOrEmpty(dorlevelAccountSummaryData.DekontSeriNo))
                        MissingField += string.IsNullOrEmpty(MissingField) ? "DekontSeriNo" : ",DekontSeriNo";
                    break;
                case TransactionVoucherType.Other:
                case TransactionVoucherType.CreditCard:
                    // At least one of the three codes must be present. DekontSeriNo is required in
                    // addition.
                    var accountingCodeOrErpBankCodeOrErpCustomerCodeExist = !string.IsNullOrEmpty(dorlevelAccountSummaryData.AccountingCode) ||
                         !string.IsNullOrEmpty(dorlevelAccountSummaryData.ErpBankCode) ||
                         !string.IsNullOrEmpty(dorlevelAccountSummaryData.ErpCustomerCode);

                    var dekontSeriNoExist = !string.IsNullOrEmpty(dorlevelAccountSummaryData.DekontSeriNo);

                    status = accountingCodeOrErpBankCodeOrErpCustomerCodeExist && dekontSeriNoExist;

                    // The three code names are listed only when all of them are empty. If any one
                    // of them is present, none of the three is reported.
                    if (!accountingCodeOrErpBankCodeOrErpCustomerCodeExist)
                    {
                        if (string.IsNullOrEmpty(dorlevelAccountSummaryData.AccountingCode))
                            MissingField = nameof(dorlevelAccountSummaryData.AccountingCode);
                        if (string.IsNullOrEmpty(dorlevelAccountSummaryData.ErpCustomerCode))
                            MissingField += string.IsNullOrEmpty(MissingField) ? "ErpCustomerCode" : ",ErpCustomerCode";
                        if (string.IsNullOrEmpty(dorlevelAccountSummaryData.ErpBankCode))
                            MissingField += string.IsNullOrEmpty(MissingField) ? "ErpBankCode" : ",ErpBankCode";
                    }

                    if (!dekontSeriNoExist)
                    {
                        if (string.IsNullOrEmpty(dorlevelAccountSummaryData.DekontSeriNo))
                            MissingField += string.IsNullOrEmpty(MissingField) ? "DekontSeriNo" : ",DekontSeriNo";
                    }
                    break;
                case TransactionVoucherType.SafeDeposit:
                    status = !string.IsNullOrEmpty(dorlevelAccountSummaryData.ErpSafeDepositCode);

                    if (string.IsNullOrEmpty(dorlevelAccountSummaryData.ErpSafeDepositCode))
                        MissingField = nameof(dorlevelAccountSummaryData.ErpSafeDepositCode);
                    break;
                // A per-diem row needs both accounting codes. It appends with the same comma logic
                // as the other cases, although MissingField is still empty at this point.
                case TransactionVoucherType.PerDiem:
                    status = !string.IsNullOrEmpty(dorlevelAccountSummaryData.AccountingCode) && !string.IsNullOrEmpty(dorlevelAccountSummaryData.ErpBankAccountingCode);

                    if (string.IsNullOrEmpty(dorlevelAccountSummaryData.AccountingCode))
                        MissingField += string.IsNullOrEmpty(MissingField) ? "AccountingCode" : ",AccountingCode";
                    if (string.IsNullOrEmpty(dorlevelAccountSummaryData.ErpBankAccountingCode))
                        MissingField += string.IsNullOrEmpty(MissingField) ? "ErpBankAccountingCode" : ",ErpBankAccountingCode";
                    break;
            }

            // Check and bill slips skip the project, salesperson and reference-code requirements
            // entirely.
            if (voucherType != TransactionVoucherType.Check)
            {
                if (voucherType != TransactionVoucherType.Bill)
                {
                    // Each visible-but-empty column forces the row to MissingInformation even when
                    // the voucher-specific rule passed. These appends always add a leading comma.
                    // Example: a Transfer row with ErpBankCode set but no ProjectCode yields
                    // ",ProjectCode".
                    if (colProjectCode.Visible && string.IsNullOrEmpty(dorlevelAccountSummaryData.ProjectCode))
                    {
                        status = false;
                        MissingField += ",ProjectCode";
                    }

                    // Per-diem rows are exempt from the salesperson requirement even when that
                    // column is visible.
                    if (colPlasiyerCode.Visible && string.IsNullOrEmpty(dorlevelAccountSummaryData.PlasiyerCode) && voucherType != TransactionVoucherType.PerDiem)
                    {
                        status = false;
                        MissingField += ",PlasiyerCode";
                    }

                    if (colMuhRefCode.Visible && string.IsNullOrEmpty(dorlevelAccountSummaryData.MuhRefCode))
                    {
                        status = false;
                        MissingField += ",MuhRefCode";
                    }
                }
            }

            // Applies only to remittance/EFT and transfer rows whose opposite currency is set and
            // differs from the row currency. Such a row must carry an opposite-currency amount.
            if ((voucherType == TransactionVoucherType.HavaleEft || voucherType == TransactionVoucherType.Transfer) &&
                dorlevelAccountSummaryData.OppositeCurrType != 0 && !dorlevelAccountSummaryData.OppositeCurrAmount.HasValue &&
                dorlevelAccountSummaryData.OppositeCurr != dorlevelAccountSummaryData.Currency)
            {
                status = false;
                MissingField += ",OppositeCurrAmount";
            }

            // Any currency other than the exact string "TL" needs a non-zero rate. A null Currency
            // also counts as not "TL", and a rate of 0 is treated the same as no rate.
            if (dorlevelAccountSummaryData.Currency != "TL" && (!dorlevelAccountSummaryData.CurrencyRate.HasValue ||
                dorlevelAccountSummaryData.CurrencyRate.HasValue && dorlevelAccountSummaryData.CurrencyRate.Value == 0))
            {
                status = false;
                MissingField += ",CurrencyRate";
            }

            // Only the final status flag picks the description. MissingField is returned
            // separately and can be non-empty on a Registrable row only through the early voucher
            // cases that record names without failing.
            return status ? EnumHelper.GetDescription(DataStatus.Registrable) :
                            EnumHelper.GetDescription(DataStatus.MissingInformation);
        }

        /// <summary>
        /// Converts the given rows to remittance/EFT slips. indexNumbers must hold the grid row
        /// handle for each row in the same order, and needs at least as many entries as the
        /// enumeration, otherwise indexing throws.
        /// </summary>
        private void ChangeSlipTypeToRemittalOrEft(IEnumerable<DorlevelAccountSummaryData> accountSummaries, List<int> indexNumbers)
        {
            var i = 0;
            foreach (var account in accountSummaries)
            {
                account.HasVoucherTypeChanged = true;
                account.VoucherType = (int)TransactionVoucherType.HavaleEft;
                // Both codes are cleared first so that a failed lookup leaves them empty rather
                // than keeping values from the previous slip type.
                account.ErpBankCode = string.Empty;
                account.ErpCustomerCode = string.Empty;
                // Keeps an existing receipt number and only falls back to the bank's receipt
                // number when the row has none.
                account.DekontNo = string.IsNullOrEmpty(account.DekontNo) ? account.BankDekontNo : account.DekontNo;
                account.ErpCheckBillNo = string.Empty;

                var erpCustomerCode = ProcessHelper.GetMatchedCustomerCodeByIbanOrAccountNo(account.ReceiverIban, account.ReceiverAccountNo,
                    account.OppositeIdOrTaxNumber, account.Description, TransactionVoucherType.HavaleEft);

                var erpBankCode = ProcessHelper.GetMatchedBankCodeByIbanOrAccountNo(account.ReceiverIban, account.ReceiverAccountNo,
                    account.Currency, account.Description, TransactionVoucherType.HavaleEft, account.NetHesCode, account.NetBankCode);

                // Status is written directly from the lookup results. It does not go through
                // GetSummaryStatusText, so the project, currency-rate and opposite-amount rules
                // are not applied here.
                if (string.IsNullOrEmpty(erpCustomerCode) && string.IsNullOrEmpty(erpBankCode))
                {
                    gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.Status),
                                                         EnumHelper.GetDescription(DataStatus.MissingInformation));
                }
                else
                {
                    // When both lookups match, the customer code wins and the bank code is
                    // dropped. Example: customer "C1" and bank "B1" store C1 with an empty bank
                    // code.
                    if (!string.IsNullOrEmpty(erpBankCode) && !string.IsNullOrEmpty(erpCustomerCode))
                    {
                        erpBankCode = string.Empty;
                    }

                    account.ErpCustomerCode = erpCustomerCode;
                    account.ErpBankCode = erpBankCode;
                    gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.Status),
                                                         EnumHelper.GetDescription(DataStatus.Registrable));
                }
                // The grid cells are set from the already-updated object, and the fields of other
                // slip types are blanked. RefreshRow afterwards redraws the row with all the new
                // values.
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.VoucherType), account.VoucherType);
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.ErpBankCode), account.ErpBankCode);
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.ErpCustomerCode), account.ErpCustomerCode);
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.ErpCreditCardNo), string.Empty);
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.ErpSafeDepositCode), string.Empty);
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.DekontNo), account.DekontNo);
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.ErpCheckBillNo), account.ErpCheckBillNo);
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.ErpCheckBillNo), account.ErpCheckBillNo);
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.ErpBankAccountingCode), string.Empty);
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.AccountingCode), string.Empty);
                gridView.RefreshRow(indexNumbers[i]);
                // The counter advances once per row so that indexNumbers stays aligned with the
                // enumeration.
                i++;
            }
        }

        /// <summary>
        /// Converts the given rows to transfer slips. It uses the same parallel row/handle contract
        /// as the other slip-type changers.
        /// </summary>
        private void ChangeSlipTypeToVirement(IEnumerable<DorlevelAccountSummaryData> accountSummaries, List<int> indexNumbers)
        {
            var i = 0;
            foreach (var account in accountSummaries)
            {
                account.HasVoucherTypeChanged = true;
                account.VoucherType = (int)TransactionVoucherType.Transfer;
                // The customer code is cleared and never looked up, because a transfer row is
                // judged only by its bank code.
                account.ErpCustomerCode = string.Empty;
                account.ErpBankCode = string.Empty;
                account.DekontNo = string.IsNullOrEmpty(account.DekontNo) ? account.BankDekontNo : account.DekontNo;
                account.ErpCheckBillNo = string.Empty;

                // The bank is matched on the counterparty's IBAN or account number, together with
                // the row's currency and description.
                var erpBankCode = ProcessHelper.GetMatchedBankCodeByIbanOrAccountNo(account.ReceiverIban, account.ReceiverAccountNo,
                    account.Currency, account.Description, TransactionVoucherType.Transfer,
                    account.NetHesCode, account.NetBankCode);

                // An unmatched bank leaves ErpBankCode empty, and the row is marked
                // MissingInformation.
                if (string.IsNullOrEmpty(erpBankCode))
                {
                    gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.Status),
                                            EnumHelper.GetDescription(DataStatus.MissingInformation));
                }
                else
                {
                    account.ErpBankCode = erpBankCode;
                    gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.Status),
                                                             EnumHelper.GetDescription(DataStatus.Registrable));
                }
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.VoucherType), account.VoucherType);
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.ErpBankCode), account.ErpBankCode);
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.ErpCustomerCode), account.ErpCustomerCode);
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.ErpSafeDepositCode), string.Empty);
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.ErpCreditCardNo), string.Empty);
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.DekontNo), account.DekontNo);
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.ErpCheckBillNo), account.ErpCheckBillNo);
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.ErpBankAccountingCode), string.Empty);
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.AccountingCode), string.Empty);
                gridView.RefreshRow(indexNumbers[i]);
                i++;
            }
        }

        /// <summary>
        /// Converts the given rows to the Other voucher type, which this class shows as a bank
        /// slip. It uses the same parallel row/handle contract.
        /// </summary>
        private void ChangeSlipTypeToBank(IEnumerable<DorlevelAccountSummaryData> accountSummaries, List<int> indexNumbers)
        {
            var i = 0;
            foreach (var account in accountSummaries)
            {
                account.HasVoucherTypeChanged = true;
                account.VoucherType = (int)TransactionVoucherType.Other;
                account.ErpBankCode = string.Empty;
                account.ErpCustomerCode = string.Empty;
                account.DekontNo = string.IsNullOrEmpty(account.DekontNo) ? account.BankDekontNo : account.DekontNo;
                account.ErpCheckBillNo = string.Empty;

                // Both lookups always run, but only one result is stored: the customer code when
                // it matched, otherwise whatever the bank lookup returned, possibly empty.
                var erpCustomerCode = ProcessHelper.GetMatchedCustomerCodeByIbanOrAccountNo(account.ReceiverIban,
                    account.ReceiverAccountNo, account.OppositeIdOrTaxNumber, account.Description, TransactionVoucherType.Other);

                var erpBankCode = ProcessHelper.GetMatchedBankCodeByIbanOrAccountNo(account.ReceiverIban, account.ReceiverAccountNo,
                    account.Currency, account.Description, TransactionVoucherType.Other, account.NetHesCode, account.NetBankCode);
                if (!string.IsNullOrEmpty(erpCustomerCode))
                {
                    account.ErpCustomerCode = erpCustomerCode;
                }
                else
                {
                    account.ErpBankCode = erpBankCode;
                }
                // The codes are written to the grid before Status. The status below reads them
                // back from the updated object.
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.ErpCustomerCode), account.ErpCustomerCode);
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.ErpBankCode), account.ErpBankCode);
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.VoucherType), account.VoucherType);
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.ErpCreditCardNo), string.Empty);
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.ErpSafeDepositCode), string.Empty);
                // As for a remittance, the line is Incomplete when neither code matched.
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.Status),
                                        EnumHelper.GetDescription(string.IsNullOrEmpty(account.ErpCustomerCode) && string.IsNullOrEmpty(account.ErpBankCode) ?
                                        DataStatus.MissingInformation : DataStatus.Registrable));
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.DekontNo), account.DekontNo);
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.ErpCheckBillNo), account.ErpCheckBillNo);
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.ErpBankAccountingCode), string.Empty);
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.AccountingCode), string.Empty);
                gridView.RefreshRow(indexNumbers[i]);
                i++;
            }
        }

        /// <summary>
        /// Converts the given rows to check or bill slips and fills ErpCheckBillNo with the ERP
        /// documents found from each row's description. It does not write Status.
        /// </summary>
        private void ChangeSlipTypeToCheckBill(List<DorlevelAccountSummaryData> accountSummaries, List<int> indexNumbers, TransactionVoucherType voucherType)
        {
            var i = 0;
            foreach (var account in accountSummaries)
            {
                account.HasVoucherTypeChanged = true;
                account.VoucherType = (int)voucherType;

                // csMCEK is the default for any voucherType other than Check or Bill.
                var sType = TCekSenType.csMCEK;

                if (voucherType == TransactionVoucherType.Check)
                {
                    // Rows typed "Credit" or "Alacak" get the csM… kind, and every other Type gets
                    // the csB… kind. The comparison is exact and case-sensitive.
                    sType = (account.Type == "Credit" || account.Type == "Alacak") ? TCekSenType.csMCEK : TCekSenType.csBCEK;
                }

                if (voucherType == TransactionVoucherType.Bill)
                {
                    sType = (account.Type == "Credit" || account.Type == "Alacak") ? TCekSenType.csMSEN : TCekSenType.csBSEN;
                }

                // A null or empty result leaves checkBillNos empty.
                var checkBills = ProcessHelper.GetErpChecksByDescription(account.Description, sType);
                var checkBillNos = string.Empty;

                if (checkBills != null && checkBills.Count > 0)
                {
                    // Multiple matches are joined with semicolons. Example: matches "C001" and
                    // "C002" give "C001;C002".
                    checkBillNos = string.Join(";", checkBills.Select(s => s.CheckBillNo).ToList());

                }

                // The joined numbers go only to the grid cell. The account object's ErpCheckBillNo
                // is not assigned in this method.
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.ErpCheckBillNo), checkBillNos);
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.VoucherType), account.VoucherType);
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.ErpSafeDepositCode), string.Empty);
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.ErpBankCode), string.Empty);
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.ErpCustomerCode), string.Empty);
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.ErpCreditCardNo), string.Empty);
                // Check and bill slips carry no receipt number, so DekontNo is blanked in the grid
                // here.
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.DekontNo), string.Empty);
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.ErpBankAccountingCode), string.Empty);
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.AccountingCode), string.Empty);
                gridView.RefreshRow(indexNumbers[i]);
                i++;
            }
        }

        /// <summary>
        /// Converts the given rows to the supplied credit-card voucher type. Rows whose
        /// DebitOrCredit is "A" are left unchanged. It does not write Status.
        /// </summary>
        private void ChangeSlipTypeToCreditCard(List<DorlevelAccountSummaryData> accountSummaries, List<int> indexNumbers, TransactionVoucherType voucherType)
        {
            var i = 0;
            foreach (var account in accountSummaries)
            {
                // Skipped rows still advance the counter. Without this, every later row would
                // write to the wrong grid handle.
                if (account.DebitOrCredit == "A")
                {
                    i++;
                    continue;
                }

                account.HasVoucherTypeChanged = true;
                account.VoucherType = (int)voucherType;
                account.DekontNo = string.IsNullOrEmpty(account.DekontNo) ? account.BankDekontNo : account.DekontNo;
                account.ErpCheckBillNo = string.Empty;
                account.ErpBankCode = string.Empty;
                account.ErpCustomerCode = string.Empty;

                // Both matchers are called with TransactionVoucherType.Other, not with
                // voucherType. The customer code is preferred over the bank code, as in
                // ChangeSlipTypeToBank.
                var erpCustomerCode = ProcessHelper.GetMatchedCustomerCodeByIbanOrAccountNo(account.ReceiverIban,
                    account.ReceiverAccountNo, account.OppositeIdOrTaxNumber, account.Description, TransactionVoucherType.Other);

                var erpBankCode = ProcessHelper.GetMatchedBankCodeByIbanOrAccountNo(account.ReceiverIban, account.ReceiverAccountNo,
                    account.Currency, account.Description, TransactionVoucherType.Other, account.NetHesCode, account.NetBankCode);

                if (!string.IsNullOrEmpty(erpCustomerCode))
                {
                    account.ErpCustomerCode = erpCustomerCode;
                }
                else
                {
                    account.ErpBankCode = erpBankCode;
                }
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.VoucherType), account.VoucherType);
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.ErpSafeDepositCode), string.Empty);
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.ErpBankCode), account.ErpBankCode);
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.ErpCustomerCode), account.ErpCustomerCode);
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.ErpCreditCardNo), string.Empty);
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.DekontNo), account.DekontNo);
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.ErpCheckBillNo), account.ErpCheckBillNo);
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.ErpBankAccountingCode), string.Empty);
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.AccountingCode), string.Empty);
                gridView.RefreshRow(indexNumbers[i]);
                i++;
            }
        }

        /// <summary>
        /// Converts the given rows to the supplied safe-deposit voucher type. It uses the same
        /// parallel row/handle contract.
        /// </summary>
        private void ChangeSlipTypeToSafeDeposit(List<DorlevelAccountSummaryData> accountSummaries, List<int> indexNumbers, TransactionVoucherType voucherType)
        {
            var i = 0;
            foreach (var account in accountSummaries)
            {
                account.HasVoucherTypeChanged = true;
                account.VoucherType = (int)voucherType;

                // Unlike the other changers, this matches the bank on the row's own account IBAN,
                // number and currency, not on the counterparty's.
                account.ErpBankCode = ProcessHelper.GetMatchedBankCodeByIbanOrAccountNo(account.AccountIban, account.AccountNumber,
                    account.AccountCurrency, account.Description, TransactionVoucherType.SafeDeposit, account.NetHesCode, account.NetBankCode);


                account.ErpCheckBillNo = string.Empty;

                // The safe-deposit code is not looked up here. The status depends only on whether
                // the row already has one, mirroring the SafeDeposit rule in GetSummaryStatusText.
                if (string.IsNullOrEmpty(account.ErpSafeDepositCode))
                {
                    gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.Status),
                                            EnumHelper.GetDescription(DataStatus.MissingInformation));
                }
                else
                {
                    gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.Status),
                                            EnumHelper.GetDescription(DataStatus.Registrable));
                }
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.VoucherType), account.VoucherType);
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.ErpBankCode), account.ErpBankCode);
                // Writes back the row's existing safe-deposit code, so a code already on the row
                // survives the conversion.
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.ErpSafeDepositCode), account.ErpSafeDepositCode);
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.ErpCustomerCode), string.Empty);
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.ErpCreditCardNo), string.Empty);
                // DekontNo is blanked only in the grid cell. The account object's DekontNo is left
                // as it was.
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.DekontNo), string.Empty);
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.ErpCheckBillNo), account.ErpCheckBillNo);
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.ErpBankAccountingCode), string.Empty);
                gridView.SetRowCellValue(indexNumbers[i], nameof(DorlevelAccountSummaryData.AccountingCode), string.Empty);
                gridView.RefreshRow(indexNumbers[i]);
                i++;
            }
        }
        #endregion
    }
}
