/*
 * These members belong to a form that edits a grid of bank transaction rows before they are turned
 * into ERP slips. BeforeSave checks one row and returns the first failing message, or an empty
 * string when the row passes. Context-menu handlers write codes into the selected grid rows
 * through gridView. Each handler filters rows by their VoucherType cell and often clears competing
 * codes, so a row keeps one counterparty. Other handlers open a row's ERP slip, merge and open
 * receipt PDFs fetched from a cloud service, or pass a new voucher type to ChangeSlipType. All of
 * them share gridView and the column visibility flags, and the PDF handler also uses _accountInfo
 * and _refreshDashboard.
 */
namespace fenmeLia
{
    using DevExpress.XtraGrid.Views.Grid;
    using welriDor.Common;
    using welriDor.Common.Models;
    using welriDor.Common.Models.Enums;
    using welriDor.Common.Services;
    using fenmeLia.Models;
    using fenmeLia.Process;
    using NAF.Plugin.UI;
    using PdfSharp.Pdf;
    using PdfSharp.Pdf.IO;
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;

        public partial class AccountSummary : NAF.Plugin.UI.LogoBaseForm
        {
        /// <summary>
        /// Returns the first failing message, so the order of the checks decides what the user
        /// sees. For example, an Other row with an empty DekontSeriNo and no customer, bank or
        /// accounting code gets the Dekont Seri No message, because the chain returns before the
        /// final combined check runs. A row that passes every check gets string.Empty.
        /// </summary>
        private string BeforeSave(DorlevelAccountSummaryData accountSummaryItem)
        {
            // This runs before any type-specific check, so a row without a bank account code fails
            // whatever its voucher type. The message includes the IBAN so the user can find the
            // account record.
            if (string.IsNullOrEmpty(accountSummaryItem.NetHesCode))
                return "Banka Hesap Kodu bulunamadı. Banka Hesap Kayıtlarında " + accountSummaryItem.AccountIban + " iban nolu hesabı kontrol ediniz.";

            // Check and Bill skip the column-based checks for project, accounting reference
            // and salesperson codes. A visible column makes its code mandatory for every other
            // type.
            if (accountSummaryItem.VoucherType != (int)TransactionVoucherType.Check && accountSummaryItem.VoucherType != (int)TransactionVoucherType.Bill)
            {
                // Column visibility stands in for whether the project, accounting or salesperson
                // feature is on. A hidden column makes the code optional.
                if(colProjectCode.Visible && string.IsNullOrEmpty(accountSummaryItem.ProjectCode))
                    return "Proje uygulaması açık olduğundan, her kayıt için proje kodu seçimi zorunludur!";
                if (colMuhRefCode.Visible && string.IsNullOrEmpty(accountSummaryItem.MuhRefCode))
                    return "Muhasebe uygulaması açık olduğundan, her kayıt için muhasebe referans kodu seçimi zorunludur!";
                // PerDiem is also exempt from the salesperson requirement, even when the
                // salesperson column is visible.
                if (colPlasiyerCode.Visible && string.IsNullOrEmpty(accountSummaryItem.PlasiyerCode) && accountSummaryItem.VoucherType != (int)TransactionVoucherType.PerDiem)
                    return "Plasiyer uygulaması açık olduğundan, her kayıt için plasiyer kodu seçimi zorunludur!";
            }

            // This is an else-if chain, so only the first branch whose type and condition both
            // match can return. For PerDiem, a missing bank accounting code is reported before a
            // missing accounting code.
            if (accountSummaryItem.VoucherType == (int)TransactionVoucherType.HavaleEft && string.IsNullOrEmpty(accountSummaryItem.ErpCustomerCode) && string.IsNullOrEmpty(accountSummaryItem.ErpBankCode))
                return "ERP Cari Hesap bilgisi veya ERP Banka Kodu bilgisi zorunludur.";

            else if (accountSummaryItem.VoucherType == (int)TransactionVoucherType.Transfer && string.IsNullOrEmpty(accountSummaryItem.ErpBankCode))
                return "ERP Banka Kodu bilgisi zorunludur.";

            else if (accountSummaryItem.VoucherType == (int)TransactionVoucherType.PerDiem && string.IsNullOrEmpty(accountSummaryItem.ErpBankAccountingCode))
                return "Banka Muhasebe Kodu bilgisi zorunludur.";

            else if (accountSummaryItem.VoucherType == (int)TransactionVoucherType.PerDiem && string.IsNullOrEmpty(accountSummaryItem.AccountingCode))
                return "ERP Muhasebe Kodu bilgisi zorunludur.";

            else if ((accountSummaryItem.VoucherType == (int)TransactionVoucherType.Other || accountSummaryItem.VoucherType == (int)TransactionVoucherType.Check || accountSummaryItem.VoucherType == (int)TransactionVoucherType.Bill || accountSummaryItem.VoucherType == (int)TransactionVoucherType.CreditCard) && string.IsNullOrEmpty(accountSummaryItem.DekontSeriNo))
                return "Dekont Seri No bilgisi zorunludur. Lütfen Online Hesap Özeti Uygulaması -> Kural Tanımları ekranından doldurunuz.";

            else if ((accountSummaryItem.VoucherType == (int)TransactionVoucherType.Check || accountSummaryItem.VoucherType == (int)TransactionVoucherType.Bill) && string.IsNullOrEmpty(accountSummaryItem.ErpCheckBillNo))
                return "ERP Çek/Senet No bilgisi zorunludur.";

            else if (accountSummaryItem.VoucherType == (int)TransactionVoucherType.CreditCard)
            {
                // CreditCard takes its requirements from the row's slip settings instead of column
                // visibility. When the settings are null or a setting is empty, that code is not
                // required.
                if (!string.IsNullOrEmpty(accountSummaryItem.TransactionSlipSettings?.AccountingReferenceCode) && string.IsNullOrEmpty(accountSummaryItem?.MuhRefCode))
                    return "Muhasebe uygulaması açık olduğundan, her kayıt için muhasebe referans kodu seçimi zorunludur!";
                // These three checks each return on the first gap. A CreditCard row whose settings
                // require all three codes but which has none of them gets only the accounting
                // reference message.
                if (!string.IsNullOrEmpty(accountSummaryItem.TransactionSlipSettings?.PlasiyerCode) && string.IsNullOrEmpty(accountSummaryItem?.PlasiyerCode))
                    return "Plasiyer uygulaması açık olduğundan, her kayıt için plasiyer kodu seçimi zorunludur!.";
                // Once a CreditCard row passes these checks, it still falls through to the
                // combined customer, bank or accounting check below the chain.
                if (!string.IsNullOrEmpty(accountSummaryItem.TransactionSlipSettings?.ProjectCode) && string.IsNullOrEmpty(accountSummaryItem?.ProjectCode))
                    return "Proje uygulaması açık olduğundan, her kayıt için proje kodu seçimi zorunludur!";
            }

            // This check sits outside the chain and runs for Other and CreditCard. It passes if at least
            // one of the customer, bank or accounting codes is filled.
            if ((accountSummaryItem.VoucherType == (int)TransactionVoucherType.Other || accountSummaryItem.VoucherType == (int)TransactionVoucherType.CreditCard) && string.IsNullOrEmpty(accountSummaryItem.ErpCustomerCode) && string.IsNullOrEmpty(accountSummaryItem.ErpBankCode) && string.IsNullOrEmpty(accountSummaryItem.AccountingCode))
                return "ERP Cari Hesap Kodu, ERP Banka Kodu, ERP Muhasebe Kodu alanlarından birini seçmek zorunludur.";


            // An empty string means every check above passed for this row.
            return string.Empty;
        }

        /// <summary>
        /// Fills the bank, customer, salesperson, project and reference code cells of one grid row
        /// from the check or bill entries stored for the transaction's UniqueId. The voucher type
        /// and direction are first reduced to a checkType from 1 to 4. Odd values (1 and 3) mean
        /// the credit side, even values (2 and 4) the debit side. For example, a Bill with "Alacak"
        /// gives 3, and a Check with "B" gives 2.
        /// </summary>
        private void SetCheckBillColumns(string uniqueId, int selectedIndex, string debitOrCredit, int voucherType)
        {
            // Any voucher type other than Check or Bill keeps 1, so it is looked up and filled as
            // a credit-side check.
            var checkType = 1;
            if (voucherType == (int)TransactionVoucherType.Check)
            {
                // Credit is recognised in three spellings: "Credit", "Alacak" and "A". Any other
                // value, including null, counts as the debit side and gives 2.
                checkType = (debitOrCredit == "Credit" || debitOrCredit == "Alacak" || debitOrCredit == "A")
                    ? 1
                    : 2;
            }
            if (voucherType == (int)TransactionVoucherType.Bill)
            {
                checkType = (debitOrCredit == "Credit" || debitOrCredit == "Alacak" || debitOrCredit == "A")
                    ? 3
                    : 4;
            }
            // The returned entries supply every cell value written below. If no entries come back,
            // each joined string is empty, and each of these cells is set to an empty string.
            var checkBillList = ProcessHelper.GetCheckBillDekontFromTable(uniqueId, checkType);

            // Credit-side rows take VirmanHesapKodu and debit-side rows take BankaKodu. Duplicates
            // are removed before joining with ";". For example, three entries with codes X, X and
            // Y give "X;Y", so one cell can hold several codes.
            gridView.SetRowCellValue(selectedIndex, "ErpBankCode",
                (checkType == 1 || checkType == 3)
                    ? string.Join(";", checkBillList.Select(s => s.VirmanHesapKodu).Distinct().ToList())
                    : string.Join(";", checkBillList.Select(s => s.BankaKodu).Distinct().ToList()));
            // The customer cell follows the same side split: BorcCariKodu for credit-side rows and
            // ScVerilenK for debit-side rows.
            gridView.SetRowCellValue(selectedIndex, "ErpCustomerCode",
                (checkType == 1 || checkType == 3)
                    ? string.Join(";", checkBillList.Select(s => s.BorcCariKodu).Distinct().ToList())
                    : string.Join(";", checkBillList.Select(s => s.ScVerilenK).Distinct().ToList()));
            // The salesperson, project and reference codes do not depend on the side. They are
            // always the distinct values of the entries joined with ";".
            gridView.SetRowCellValue(selectedIndex, "PlasiyerCode", string.Join(";", checkBillList.Select(s => s.PlasiyerCode).Distinct().ToList()));
            gridView.SetRowCellValue(selectedIndex, "ProjectCode", string.Join(";", checkBillList.Select(s => s.ProjectCode).Distinct().ToList()));
            gridView.SetRowCellValue(selectedIndex, "MuhRefCode", string.Join(";", checkBillList.Select(s => s.MuhRefCode).Distinct().ToList()));
        }

        /// <summary>
        /// Opens the ERP slip of the focused row with false as the second argument, where
        /// fisDegistirToolStripMenuItem_Click passes true. Rows with no ErpFicheNo have no slip
        /// yet, so the handler does nothing for them.
        /// </summary>
        private void ficInceleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var row = (DorlevelAccountSummaryData)gridView.GetRow(gridView.FocusedRowHandle);
            if (!string.IsNullOrEmpty(row.ErpFicheNo))
            {
                ProcessHelper.OpenErpSlip(row, false);
            }
        }

        /// <summary>
        /// Same as ficInceleToolStripMenuItem_Click except that it passes true to OpenErpSlip.
        /// </summary>
        private void fisDegistirToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var row = (DorlevelAccountSummaryData)gridView.GetRow(gridView.FocusedRowHandle);
            if (!string.IsNullOrEmpty(row.ErpFicheNo))
            {
                ProcessHelper.OpenErpSlip(row, true);
            }
        }
        /// <summary>
        /// Asks for one customer code and writes it into every selected row of a type that accepts
        /// it. An empty result, such as a cancelled lookup, changes nothing and shows no message.
        /// </summary>
        private void setAllCustomerCodeMenuItem_Click(object sender, EventArgs e)
        {
            var customerCode = ProcessHelper.GetErpCustomerCodeFromLookUp();
            if (!string.IsNullOrEmpty(customerCode))
            {
                foreach (var rowIndex in gridView.GetSelectedRows())
                {
                    // Convert.ToInt32 accepts any convertible cell value here, unlike the unboxing
                    // casts in the accounting, reference and salesperson handlers.
                    var dataVoucherType = Convert.ToInt32(gridView.GetRowCellValue(rowIndex, "VoucherType"));
                    DorlevelAccountSummaryData row = (DorlevelAccountSummaryData)gridView.GetRow(rowIndex);
                    // Only HavaleEft, Other and CreditCard take a customer code. Setting it clears
                    // the bank and accounting codes, so the row keeps a single counterparty, and
                    // marks the code as entered by hand.
                    if (dataVoucherType == (int)TransactionVoucherType.HavaleEft || dataVoucherType == (int)TransactionVoucherType.Other || dataVoucherType == (int)TransactionVoucherType.CreditCard)
                    {
                        gridView.SetRowCellValue(rowIndex, "ErpCustomerCode", customerCode);
                        gridView.SetRowCellValue(rowIndex, "CustomerCodeManual", true);
                        gridView.SetRowCellValue(rowIndex, "ErpBankCode", "");
                        gridView.SetRowCellValue(rowIndex, "AccountingCode", "");
                        // The four opposite-currency cells are all filled from this single result
                        // for the row.
                        var currencyValues = GetCurrencyValuesFromRow(row);
                        gridView.SetRowCellValue(rowIndex, "ErpCustomerCode", customerCode);
                        gridView.SetRowCellValue(rowIndex, "OppositeCurrType", currencyValues.OppositeCurrencyType);
                        gridView.SetRowCellValue(rowIndex, "OppositeCurr", currencyValues.OppositeCurrencyName);
                        gridView.SetRowCellValue(rowIndex, "OppositeCurrAmount", currencyValues.OppositeCurrencyAmount);
                        gridView.SetRowCellValue(rowIndex, "OppositeCurrencyCanChange", currencyValues.OppositeCurrencyCanChange);
                        // The salesperson code follows the customer. If the salesperson column is
                        // visible and the row has slip settings, IsPlasiyerCodeFromCurrentAccount
                        // chooses between the customer account's code and the fixed code in the
                        // settings. If the column is hidden or the settings are null, the code
                        // always comes from the customer account.
                        if (colPlasiyerCode.Visible && row.TransactionSlipSettings != null)
                        {
                            if (row.TransactionSlipSettings.IsPlasiyerCodeFromCurrentAccount)
                            {
                                gridView.SetRowCellValue(rowIndex, "PlasiyerCode", ProcessHelper.GetPlasiyerCodeFromCurrentAccount(customerCode));
                            }
                            else
                            {
                                gridView.SetRowCellValue(rowIndex, "PlasiyerCode", row.TransactionSlipSettings.PlasiyerCode);
                            }
                        }
                        else
                        {
                            gridView.SetRowCellValue(rowIndex, "PlasiyerCode", ProcessHelper.GetPlasiyerCodeFromCurrentAccount(customerCode));
                        }
                    }
                }

                // The confirmation appears whenever a code was chosen, even if no selected row had
                // a matching voucher type.
                InfoMessage.Show("Seçilen kayıtlar için tanımlama işlemi yapılmıştır.");
            }
        }

        /// <summary>
        /// Writes one chosen project code into the selected rows. Unlike the customer and bank
        /// handlers, it clears no other code and sets no manual flag.
        /// </summary>
        private void setAllProjectCodeMenuItem_Click(object sender, EventArgs e)
        {
            var projectCode = ProcessHelper.GetProjectCodeFromLookUp();
            if (!string.IsNullOrEmpty(projectCode))
            {
                foreach (var rowIndex in gridView.GetSelectedRows())
                {
                    var dataVoucherType = Convert.ToInt32(gridView.GetRowCellValue(rowIndex, "VoucherType"));
                    // The project code applies to every type except Check and Bill, the same types
                    // exempted in BeforeSave.
                    if (dataVoucherType != (int)TransactionVoucherType.Check && dataVoucherType != (int)TransactionVoucherType.Bill)
                    {
                        gridView.SetRowCellValue(rowIndex, "ProjectCode", projectCode);
                    }
                }

                InfoMessage.Show("Seçilen kayıtlar için tanımlama işlemi yapılmıştır.");
            }
        }

        private void setAllBankCodeForHavaleEftMenuItem_Click(object sender, EventArgs e)
        {
            // The focused row supplies NetHesCode for the lookup, so it must exist before the
            // lookup runs.
            var row = (DorlevelAccountSummaryData)gridView.GetFocusedRow();
            // The second argument, the voucher type, picks the lookup variant: HavaleEft here,
            // Transfer, Other and CreditCard below. The account code comes from the focused row but
            // applies to every selected row of the matching type.
            var bankCode = ProcessHelper.GetErpBankCodeFromLookUp(row.NetHesCode, (int)TransactionVoucherType.HavaleEft);
            // An empty result leaves every row unchanged and skips the confirmation that
            // SetAllBankCode would show.
            if (!string.IsNullOrEmpty(bankCode))
            {
                SetAllBankCode(bankCode, TransactionVoucherType.HavaleEft);
            }
        }

        /// <summary>
        /// Same as the HavaleEft handler, but it looks up and applies the code for Transfer rows.
        /// </summary>
        private void setAllBankCodeForVirmanMenuItem_Click(object sender, EventArgs e)
        {
            var row = (DorlevelAccountSummaryData)gridView.GetFocusedRow();
            var bankCode = ProcessHelper.GetErpBankCodeFromLookUp(row.NetHesCode, (int)TransactionVoucherType.Transfer);
            if (!string.IsNullOrEmpty(bankCode))
            {
                SetAllBankCode(bankCode, TransactionVoucherType.Transfer);
            }
        }

        /// <summary>
        /// Same pattern for Other rows.
        /// </summary>
        private void setAllBankCodeForOtherMenuItem_Click(object sender, EventArgs e)
        {
            var row = (DorlevelAccountSummaryData)gridView.GetFocusedRow();
            var bankCode = ProcessHelper.GetErpBankCodeFromLookUp(row.NetHesCode, (int)TransactionVoucherType.Other);
            if (!string.IsNullOrEmpty(bankCode))
            {
                SetAllBankCode(bankCode, TransactionVoucherType.Other);
            }
        }
        
        /// <summary>
        /// Same pattern for CreditCard rows.
        /// </summary>
        private void setAllBankCodeForCreditCardMenuItem_Click(object sender, EventArgs e)
        {
            var row = (DorlevelAccountSummaryData)gridView.GetFocusedRow();
            var bankCode = ProcessHelper.GetErpBankCodeFromLookUp(row.NetHesCode, (int)TransactionVoucherType.CreditCard);
            if (!string.IsNullOrEmpty(bankCode))
            {
                SetAllBankCode(bankCode, TransactionVoucherType.CreditCard);
            }
        }

        /// <summary>
        /// Shared by the four bank-code handlers. Only selected rows whose VoucherType equals
        /// transactionVoucherType are changed. Setting the bank code marks it as manual and clears
        /// the customer and accounting codes, which mirrors the customer-code handler. The
        /// opposite-currency cells are then refilled for each changed row.
        /// </summary>
        private void SetAllBankCode(string erpBankCode, TransactionVoucherType transactionVoucherType)
        {
            foreach (var rowIndex in gridView.GetSelectedRows())
            {
                var dataVoucherType = Convert.ToInt32(gridView.GetRowCellValue(rowIndex, "VoucherType"));
                if (dataVoucherType == (int)transactionVoucherType)
                {
                    gridView.SetRowCellValue(rowIndex, "ErpBankCode", erpBankCode);
                    gridView.SetRowCellValue(rowIndex, "BankCodeManual", true);
                    gridView.SetRowCellValue(rowIndex, "ErpCustomerCode", "");
                    gridView.SetRowCellValue(rowIndex, "AccountingCode", "");
                    DorlevelAccountSummaryData row = (DorlevelAccountSummaryData)gridView.GetRow(rowIndex);
                    var currencyValues = GetCurrencyValuesFromRow(row);
                    gridView.SetRowCellValue(rowIndex, "OppositeCurrType", currencyValues.OppositeCurrencyType);
                    gridView.SetRowCellValue(rowIndex, "OppositeCurr", currencyValues.OppositeCurrencyName);
                    gridView.SetRowCellValue(rowIndex, "OppositeCurrAmount", currencyValues.OppositeCurrencyAmount);
                    gridView.SetRowCellValue(rowIndex, "OppositeCurrencyCanChange", currencyValues.OppositeCurrencyCanChange);
                }
            }
            InfoMessage.Show("Seçilen kayıtlar için tanımlama işlemi yapılmıştır.");
        }

        /// <summary>
        /// Writes one accounting code into the selected rows that accept it. Unlike the customer
        /// and bank handlers, it sets no manual flag.
        /// </summary>
        private void setAllAccountingCodeMenuItem_Click(object sender, EventArgs e)
        {
            var accountingCode = ProcessHelper.GetErpAccountingCodeFromLookUp();
            if (!string.IsNullOrEmpty(accountingCode))
            {
                foreach (var rowIndex in gridView.GetSelectedRows())
                {
                    // This is an unboxing cast, so the cell must hold an int. For Other,
                    // CreditCard and PerDiem, the accounting code replaces the customer and bank codes.
                    var dataVoucherType = (int) gridView.GetRowCellValue(rowIndex, "VoucherType");
                    if (dataVoucherType == (int)TransactionVoucherType.Other || dataVoucherType == (int)TransactionVoucherType.CreditCard || dataVoucherType == (int)TransactionVoucherType.PerDiem)
                    {
                        gridView.SetRowCellValue(rowIndex, "AccountingCode", accountingCode);
                        gridView.SetRowCellValue(rowIndex, "ErpCustomerCode", "");
                        gridView.SetRowCellValue(rowIndex, "ErpBankCode", "");
                    }
                }
                InfoMessage.Show("Seçilen kayıtlar için tanımlama işlemi yapılmıştır.");
            }
        }

        private void setAllAccountingRefCodeMenuItem_Click(object sender, EventArgs e)
        {
            // The reference code comes from its own lookup. An empty result skips the loop and the
            // confirmation.
            var accountingRefCode = ProcessHelper.GetMuhRefCodeFromLookUp();
            if (!string.IsNullOrEmpty(accountingRefCode))
            {
                foreach (var rowIndex in gridView.GetSelectedRows())
                {
                    var dataVoucherType = (int)gridView.GetRowCellValue(rowIndex, "VoucherType");
                    // The accounting reference code applies to HavaleEft, Transfer, Other,
                    // CreditCard, SafeDeposit and PerDiem.
                    if (dataVoucherType == (int)TransactionVoucherType.Other || dataVoucherType == (int)TransactionVoucherType.Transfer || dataVoucherType == (int)TransactionVoucherType.HavaleEft || dataVoucherType == (int)TransactionVoucherType.CreditCard ||dataVoucherType == (int)TransactionVoucherType.SafeDeposit ||dataVoucherType == (int)TransactionVoucherType.PerDiem)
                    {
                        gridView.SetRowCellValue(rowIndex, "MuhRefCode", accountingRefCode);
                    }
                }
                InfoMessage.Show("Seçilen kayıtlar için tanımlama işlemi yapılmıştır.");
            }
        }

        private void setAllPlasiyerCodeMenuItem_Click(object sender, EventArgs e)
        {
            // An empty lookup result leaves every row unchanged. Unlike the customer handler, this
            // handler writes the chosen code as it is and does not derive it from the customer
            // account.
            var plasiyerCode = ProcessHelper.GetPlasiyerCodeFromLookUp();
            if (!string.IsNullOrEmpty(plasiyerCode))
            {
                foreach (var rowIndex in gridView.GetSelectedRows())
                {
                    var dataVoucherType = (int)gridView.GetRowCellValue(rowIndex, "VoucherType");
                    // The salesperson code applies to the same types as the accounting reference
                    // code, except PerDiem.
                    if (dataVoucherType == (int)TransactionVoucherType.Other || dataVoucherType == (int)TransactionVoucherType.Transfer || dataVoucherType == (int)TransactionVoucherType.HavaleEft || dataVoucherType == (int)TransactionVoucherType.CreditCard ||dataVoucherType == (int)TransactionVoucherType.SafeDeposit)
                    {
                        gridView.SetRowCellValue(rowIndex, "PlasiyerCode", plasiyerCode);
                    }
                }
                InfoMessage.Show("Seçilen kayıtlar için tanımlama işlemi yapılmıştır.");
            }
        }

        /// <summary>
        /// Fetches the receipt for the focused row, merges every returned PDF part into one file in
        /// a temp folder, and opens that file with the shell. Banks other than ING, HSBC and
        /// Denizbank get a message instead.
        /// </summary>
        private void ViewDekontPdfMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                 var row = (DorlevelAccountSummaryData)gridView.GetRow(gridView.FocusedRowHandle);
                 // AccountBankCode must parse as an EhoBanks name. If it does not, the exception
                 // ends up in the catch below.
                 var bankId = (EhoBanks)Enum.Parse(typeof(EhoBanks), row.AccountBankCode);
                 // Only these three banks are handled. Any other parsed bank ends here with an
                 // informational message and no service call.
                 if (bankId != EhoBanks.IngBank && bankId != EhoBanks.HsbcBank && bankId != EhoBanks.Denizbank)
                 {
                     InfoMessage.Show("Seçtiğiniz banka pdf olarak dekont vermemektedir.");
                     return;
                 }

                 var documentId = string.Empty;
                 // ING and HSBC receipts are requested by the transaction's UniqueId. Denizbank
                 // receipts are requested by the bank's own receipt number, BankDekontNo.
                 switch (bankId)
                 {
                     case EhoBanks.IngBank:
                     case EhoBanks.HsbcBank:
                         documentId = row.UniqueId;
                         break;
                     case EhoBanks.Denizbank:
                         documentId = row.BankDekontNo;
                         break;
                     default:
                         documentId = row.UniqueId;
                         break;
                 }

                 // BankId is taken from the row's AccountBankId, not from the bankId parsed above.
                 // The tokens come from the shared _accountInfo.
                 var request = new TransactionDocumentPdfRequest
                 {
                     AccountId = row.AccountId,
                     DocumentNumber = documentId,
                     IdmToken = _accountInfo.IdmToken,
                     TenantId = _accountInfo.TenantId,
                     BankId = row.AccountBankId
                 };

                 // .Result waits synchronously for the task. If the task faults, the exception is
                 // raised wrapped in an AggregateException and is handled by the catch block.
                 var documentResponse = FintechEhoCloudService.GetTransactionDocumentPdf(request).Result;
                 // This exact error string is handled apart from other errors. It triggers the
                 // dashboard refresh callback and closes this form instead of showing a message.
                 if (documentResponse.ErrorMessage == "IdmError")
                 {
                     _refreshDashboard.Invoke();
                     Close();
                     return;
                 }

                 if (!string.IsNullOrEmpty(documentResponse?.ErrorMessage))
                 {
                     InfoMessage.Show("Dekont görüntüleme sağlanamamaktadır. Hata: " + documentResponse.ErrorMessage);
                     return;
                 }

                 // A response with no payload, or with an empty array of parts, is reported as
                 // temporarily unavailable.
                 if (documentResponse?.Response == null || documentResponse.Response.ByteData?.Length == 0)
                 {
                     InfoMessage.Show("Dekont görüntüleme sağlanamamaktadır. Lütfen daha sonra tekrar deneyiniz.");
                     return;
                 }

                 // Files go into a fixed subfolder of the user's temp path, which is created on
                 // first use.
                 var tempDir = Path.GetTempPath() + "welriDor";
                 if (!Directory.Exists(tempDir)) Directory.CreateDirectory(tempDir);

                 // Each call prunes the folder. Any file in it whose creation time is more than
                 // ten days before now is deleted, whether or not it is a receipt. For example, a
                 // file created eleven days ago is removed and one created nine days ago is kept.
                 var files = Directory.GetFiles(tempDir);
                 foreach (var file in files)
                 {
                     var fileInfo = new FileInfo(file);
                     if (fileInfo.CreationTime < DateTime.Now.AddDays(-10)) fileInfo.Delete();
                 }

                 // Dots and spaces in UniqueId become hyphens. For example, "12.34 5" gives
                 // "Dekont-12-34-5.pdf", so opening the same row again reuses the same path.
                 var filePath = tempDir + "/Dekont-" + row.UniqueId.Replace(".","-").Replace(" ","-") + ".pdf";
                 // ByteData holds several PDF byte arrays. Each one is opened in Import mode,
                 // which PdfSharp needs before its pages can be added to another document, and its
                 // pages are appended in order.
                 PdfDocument outPdf = new PdfDocument();
                 for (int i = 0; i < documentResponse.Response.ByteData.Length; i++)
                 {
                     using (var ms = new MemoryStream(documentResponse.Response.ByteData[i]))
                     {
                         var pdf = PdfReader.Open(ms, PdfDocumentOpenMode.Import);
                         foreach (var page in pdf.Pages)
                         {
                             outPdf.AddPage(page);
                         }
                     }
                 }
                 outPdf.Save(filePath);
                 // With UseShellExecute set, the saved file opens in whatever application the
                 // system associates with PDF files.
                 System.Diagnostics.Process.Start(new ProcessStartInfo
                 {
                     FileName = filePath,
                     UseShellExecute = true
                 });
            }
            catch (Exception ex) {
                // Any failure, including a parse, service or file error, is logged under this
                // method's name, and the user is told the receipt cannot be shown.
                ProcessHelper.Log.Write(ex.Message, LogStatus.Error, "ViewDekontPdfMenuItem_Click");
                InfoMessage.Show("Dekont görüntüleme sağlanamamaktadır. Lütfen daha sonra tekrar deneyiniz.");
            }
        }

        /// <summary>
        /// This button and RemittalOrEftSlipMenuItem_Click both switch the focused slip type to
        /// HavaleEft. ChangeSlipType receives only the voucher type.
        /// </summary>
        private void ChangeSlipTypeButton_Click(object sender, EventArgs e)
        {
            ChangeSlipType(TransactionVoucherType.HavaleEft);
        }

        private void VirementSlipMenuItem_Click(object sender, EventArgs e)
        {
            ChangeSlipType(TransactionVoucherType.Transfer);
        }
        private void CreditCardSlipMenuItem_Click(object sender, EventArgs e)
        {
            ChangeSlipType(TransactionVoucherType.CreditCard);
        }

        private void RemittalOrEftSlipMenuItem_Click(object sender, EventArgs e)
        {
            ChangeSlipType(TransactionVoucherType.HavaleEft);
        }

        private void BankSlipMenuItem_Click(object sender, EventArgs e)
        {
            ChangeSlipType(TransactionVoucherType.Other);
        }

        /// <summary>
        /// Check and Bill are the types that BeforeSave exempts from the column-based project,
        /// reference and salesperson checks.
        /// </summary>
        private void CheckSlipMenuItem_Click(object sender, EventArgs e)
        {
            ChangeSlipType(TransactionVoucherType.Check);
        }

        private void BillSlipMenuItem_Click(object sender, EventArgs e)
        {
            ChangeSlipType(TransactionVoucherType.Bill);
        }

        private void SafeDepositSlipMenuItem_Click(object sender, EventArgs e)
        {
            ChangeSlipType(TransactionVoucherType.SafeDeposit);
        }

        /// <summary>
        /// PerDiem is the type that BeforeSave checks for both a bank accounting code and an
        /// accounting code.
        /// </summary>
        private void PerDiemSlipMenuItem_Click(object sender, EventArgs e)
        {
            ChangeSlipType(TransactionVoucherType.PerDiem);
        }
    }
}
