/*
 * Loads bank account transactions for the chosen bank and account from the cloud service into the
 * grid, and turns selected grid rows into ERP vouchers. GetDataButton_Click validates the
 * selection, fills the shared _bankAccountTransactionRequest, fetches transactions, exchange rates
 * and firm settings, and binds the first 100 rows. SaveButton_Click keeps only selected rows in
 * the registrable status, can merge groupable rows into one voucher per group, and passes the rest
 * to FisOlustur, which creates one voucher per row by voucher type. Both paths run BeforeSave
 * before a voucher is created and AfterSave after it succeeds. AfterSave records the paired
 * status, reads back the ERP voucher numbers and writes results into the grid row whose handle is
 * kept in SelectedIndex, while the fields dialogVirmanNo and specialAccountsForClose carry
 * per-save state back to SaveButton_Click.
 */
using NAF.Plugin;
using NAF.Plugin.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Printing;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using welriDor.Common;
using welriDor.Common.Models;
using System.Net.Http;
using welriDor.Common.Services;
using DevExpress.XtraSplashScreen;
using fenmeLia.Process;
using welriDor.Common.Models.Enums;
using fenmeLia.Models;
using fenmeLia.VeldaTia;
using System.Data;
using System.Data.SqlTypes;
using welriDor.Common.Utility;
using fenmeLia.VeldaTia.Enums;
using PdfSharp.Pdf;
using System.Globalization;

namespace fenmeLia
{
    public partial class AccountSummary : LogoBaseForm
    {
        /// <summary>
        /// Runs on the UI thread and waits on the service calls through .Result, so the form stays
        /// behind the waiting splash until they return. Any exception, including First finding no
        /// matching account, ends in the catch block, which logs it and shows a generic message.
        /// </summary>
        private void GetDataButton_Click(object sender, EventArgs e)
        {
            try
            {
                // A bank selector still showing "Seçiniz" counts as no choice: focus moves there
                // and no request is made.
                if (bankSelectorComboBox.Text == "Seçiniz")
                {
                    bankSelectorComboBox.Focus();
                    return;
                }

                // The date range rule is installed before it is checked; an invalid range stops
                // the fetch before any service call.
                SetDateRangeValidationRule();
                if (!ValidateDateRangeRule())
                    return;

                // First throws when no account has both the chosen IBAN and the chosen bank name,
                // and that lands in the catch block.
                _accountInfo = _accountInformationList.First(x => x.Iban == accountSelectorComboBox.Text && x.BankName == bankSelectorComboBox.Text);

                // The ERP lookup runs only when neither the bank code nor the account id is "0".
                if (_accountInfo.BankCode != "0" && _accountInfo.AccountId != "0")
                {
                    var isAccountExist = ProcessHelper.ControlAccountNo(_accountInfo.AccountNo, _accountInfo.Currency);
                    var isIbanExist = ProcessHelper.ControlIban(_accountInfo.Iban, _accountInfo.Currency);

                    // Stops only when both lookups fail; a match on either the account number or
                    // the IBAN is enough to go on.
                    if (isIbanExist == isAccountExist && isIbanExist == false)
                    {
                        InfoMessage.Show("Seçmiş olduğunuz hesaba ait IBAN veya Hesap Numarası tanımı ERP banka hesapları arasında bulunamamıştır. Banka hesap kartlarını kontrolü sonrasında işleminize devam edebilirsiniz.");
                        return;
                    }
                }

                // The bank name and IBAN columns are shown only when the matched account has a "0"
                // account id or bank code, and are then both placed at visible index 2.
                colAccountBankName.Visible = colAccountIban.Visible = _accountInfo.AccountId == "0"
                    || _accountInfo.BankCode == "0" ? true
                    : false;

                if (colAccountBankName.Visible)
                    colAccountBankName.VisibleIndex = colAccountIban.VisibleIndex = 2;

                SplashScreenManager.ShowForm(this, typeof(WaitingForm), true, true, false);

                // The id list is rebuilt on every click, so entries from an earlier fetch do not
                // carry over in the shared request object.
                _bankAccountTransactionRequest.bankAccountIdList = new List<BankAccountIdList>();

                // With "Tümü" chosen, one entry is added per distinct BankId, skipping the "0"
                // group; otherwise only the matched account's bank is sent.
                if (bankSelectorComboBox.Text == "Tümü")
                {
                    var groupings = _accountInformationList.GroupBy(g => g.BankId);

                    foreach (var item in groupings)
                    {
                        if (item.Key == "0")
                            continue;

                        _bankAccountTransactionRequest.bankAccountIdList.Add(new BankAccountIdList()
                        {
                            bankId = item.Key
                        });
                    }
                }
                else
                {
                    _bankAccountTransactionRequest.bankAccountIdList.Add(new BankAccountIdList()
                    {
                        bankId = _accountInfo.BankId
                    });
                }

                // Each bank entry takes its BKM flag from the first account listed for that bank,
                // where only the exact text "true" counts, and gets every account id of that bank
                // except "0". Example: accounts A1, A2 and "0" under bank 5 give accounts [A1,
                // A2].
                foreach (var item in _bankAccountTransactionRequest.bankAccountIdList)
                {
                    item.isFromBKM = _accountInformationList.FirstOrDefault(f => f.BankId == item.bankId).IsFromBKM == "true" ? true : false;
                    item.accounts = _accountInformationList.Where(w => w.BankId == item.bankId && w.AccountId != "0").Select(s => s.AccountId).ToList();
                }

                // Dates go out as yyyy-MM-dd text; the single-account fields are filled from the
                // matched account even when "Tümü" is chosen.
                _bankAccountTransactionRequest.StartDate = dtStart.DateTime.ToString("yyyy-MM-dd");
                _bankAccountTransactionRequest.EndDate = dtEnd.DateTime.ToString("yyyy-MM-dd");
                _bankAccountTransactionRequest.Iban = _accountInfo.Iban;
                _bankAccountTransactionRequest.AccountId = _accountInfo.AccountId;
                _bankAccountTransactionRequest.BankId = _accountInfo.BankId;
                _bankAccountTransactionRequest.IsAllTime = false;
                _bankAccountTransactionRequest.doOnlineForAllBankAccounts = true; 

                var bankTransactionComposedResponse = FintechEhoCloudService.GetBankAccountTransactions(_bankAccountTransactionRequest).Result;

                // On "IdmError" the form closes and nothing more is done here.
                if (bankTransactionComposedResponse?.ErrorMessage == "IdmError")
                {
                    SplashScreenManager.CloseForm(false);
                    _refreshDashboard();
                    this.Close();
                    return;
                }
                // A null composed response and a null transaction list both end in the retry
                // message below.
                _bankAccountTransactionResponse = bankTransactionComposedResponse?.Transactions;

                if (_bankAccountTransactionResponse == null)
                {
                    SplashScreenManager.CloseForm(false);
                    InfoMessage.Show("İşleminizi gerçekleştiremiyoruz. Lütfen daha sonra tekrar deneyiniz. ");
                    return;
                }

                // Exchange rates are fetched only when at least one transaction came back, for the
                // span from the earliest to the latest transaction time.
                if (_bankAccountTransactionResponse.Count > 0)
                    this._exchanges = FintechEhoCloudService.GetExchanges(_bankAccountTransactionResponse.Min(p => p.Time), _bankAccountTransactionResponse.Max(p => p.Time));

                var composedFirmSettings = FintechEhoCloudService.GetAllSettings().Result;

                // An IdmError from the settings call closes the splash, refreshes the dashboard
                // and closes the form, as for the transaction call.
                if (composedFirmSettings?.ErrorMessage == "IdmError")
                {
                    SplashScreenManager.CloseForm(false);
                    _refreshDashboard();
                    this.Close();
                    return;
                }
                _firmSettings = composedFirmSettings.FirmSettings;
                // Paging state is reset before binding, and only the first 100 transactions are
                // bound here; with 250 transactions, 100 are shown at this point.
                LoadedRows = 0;
                LoadedItems = new List<DorlevelAccountSummaryData>();
                SelectAllButtonStatus = 0;

                BindDataToTable(_bankAccountTransactionResponse.Take(100).ToList());

                SplashScreenManager.CloseForm(false);

                // The limited-credit warning comes after the splash is closed, and only when a
                // concrete bank and account were requested; it also sets isLimitedCreditWarning.
                if (bankTransactionComposedResponse.IsLimitedCustomer && 
                    _bankAccountTransactionRequest.BankId != "0" && _bankAccountTransactionRequest.AccountId != "0")
                {
                    isLimitedCreditWarning = true;
                    InfoMessage.Show("Hesabınızda yer alan kontör bakiyesi tükendiği ve kontör bitiş tarihi üzerinden 30 gün geçmesine rağmen kontör yüklemesi yapılmadığı için hesabınıza dair güncel hesap hareketleri alınamamaktadır." +
                        "\r\njalriLio Sipariş Portalı üzerinden (portal.example) kontör yükleyerek hesabınızdaki kısıtı kaldırabilirsiniz.");
                }
            }
            catch (Exception ex)
            {
                // Only the stack trace is logged. The splash is closed here as well because the
                // exception can be thrown after ShowForm.
                ProcessHelper.Log.Write(ex.StackTrace, LogStatus.Error, "GetDataButton_Click");
                SplashScreenManager.CloseForm(false);
                InfoMessage.Show("İşleminizi gerçekleştiremiyoruz. Lütfen bizimle iletişime geçiniz. ");
            }
        }

        /// <summary>
        /// Saves selected registrable rows as ERP vouchers and reports the outcome; results for
        /// each row are written back to the grid through the row handle kept in SelectedIndex.
        /// </summary>
        private void SaveButton_Click(object sender, EventArgs e)
        {
            if (gridView.SelectedRowsCount == 0)
                return;

            // Declining the confirmation leaves the grid and all state unchanged.
            var result = InfoMessage.Show("Sadece Kaydedilebilir durumdaki kayıtlar için işlem yapılacaktır. Onaylıyor musunuz?", MessageBoxButtons.YesNo);

            if (result != DialogResult.Yes)
                return;


            // Cleared on each save; AfterSave adds customer codes that are special accounts, and
            // they are opened after a successful save.
            specialAccountsForClose = new List<string>();

            int saveCount = 0;

            var gridSelectedItems = new List<DorlevelAccountSummaryData>();
            // Selected rows whose Status text is not the Registrable description are skipped. The
            // grid row handle is stored on each kept item so later steps update that same grid
            // row.
            foreach (int i in gridView.GetSelectedRows())
            {
                var selectedRow = (DorlevelAccountSummaryData)gridView.GetRow(i);
                if (selectedRow.Status == DataStatus.Registrable.GetDescription())
                {
                    selectedRow.SelectedIndex = i;
                    gridSelectedItems.Add(selectedRow);
                }
            }

            if (gridSelectedItems.Count == 0)
            {
                InfoMessage.Show("Kaydedilebilir kayıt bulunamadı, işlemleri kontrol ediniz.");
            }
            else
            {
                SplashScreenManager.ShowForm(this, typeof(WaitingForm), true, true, false);

                // Selected index 0 of comboAsGrouping turns grouping on: Other, PerDiem and
                // credit-card rows with DebitOrCredit "B" share vouchers, and all other rows go
                // through FisOlustur one at a time. With any other index every row goes through
                // FisOlustur.
                if (comboAsGrouping.SelectedIndex == 0)
                {

                    var groupableItems = gridSelectedItems.Where(w => w.VoucherType == (int)TransactionVoucherType.Other
                    || w.VoucherType == (int)TransactionVoucherType.PerDiem 
                    || (w.VoucherType == (int)TransactionVoucherType.CreditCard && w.DebitOrCredit == "B"));

                    // One voucher per combination of account, voucher type, calendar day and
                    // DekontSeriNo, with the time of day ignored. Example: three Other rows of one
                    // account on the same day with the same serial form one group, and a fourth
                    // row on the next day forms another.
                    var multipleSavedVouchers = groupableItems.GroupBy(g => new { g.AccountId, g.VoucherType, g.Date.Date,g.DekontSeriNo }).Select(s => new
                    {
                        voucherType = s.Key.VoucherType,
                        Datas = s.ToList()
                    }).ToList();

                    foreach (var item in multipleSavedVouchers)
                    {
                        var errorResult = string.Empty;
                        // BeforeSave stops at the first row with an error, leaving later rows of
                        // the group unchecked; that error is then written to every row of the
                        // group, so no part of a failing group is saved.
                        foreach (var s in item.Datas)
                        {
                            errorResult = BeforeSave(s);

                            if (!string.IsNullOrEmpty(errorResult))
                            {
                                break;
                            }
                        }

                        if (string.IsNullOrEmpty(errorResult))
                        {
                            var voucherError = string.Empty;
                            // The voucher kind follows the group's voucher type, which every row
                            // in the group shares because it is part of the group key.
                            if (item.Datas.FirstOrDefault().VoucherType == (int)TransactionVoucherType.PerDiem) 
                                voucherError = ProcessHelper.YevmiyeFisiOlustur(item.Datas);
                            else
                                voucherError = ProcessHelper.BankaBorcAlacakFisiOlustur(item.Datas);

                            if (string.IsNullOrEmpty(voucherError))
                            {
                                // The default explanation is "bank name / voucher type
                                // description"; when every row has the same non-empty description,
                                // that description is used. Example: "Rent","Rent" gives "Rent",
                                // while "Rent","" or "Rent","Fee" keep the default.
                                var genelAciklama = $"{item.Datas.FirstOrDefault().AccountBankName} / {((TransactionVoucherType)item.Datas.FirstOrDefault().VoucherType).GetDescription()}";

                                if (item.Datas.Any(a => !string.IsNullOrEmpty(a.Description))
                                    && item.Datas.GroupBy(g => g.Description).Count() == 1)
                                {
                                    genelAciklama = item.Datas.FirstOrDefault().Description;
                                }

                                // Every row in a saved group is paired and counted, so a group of
                                // three rows adds three to saveCount.
                                foreach (var s in item.Datas)
                                {
                                    AfterSave(s, genelAciklama);
                                    saveCount += 1;
                                }
                            }
                            else
                            {
                                // A failed group voucher writes the same error text to each of its
                                // rows.
                                foreach (var s in item.Datas)
                                {
                                    gridView.SetRowCellValue(s.SelectedIndex, "TransactionResult", voucherError);
                                }
                            }
                        }
                        else
                        {
                            foreach (var s in item.Datas)
                            {
                                gridView.SetRowCellValue(s.SelectedIndex, "TransactionResult", errorResult);

                            }
                        }
                    }

                    // The grouped rows are removed with the same predicate that selected them, so
                    // each selected row takes exactly one of the two paths.
                    gridSelectedItems.RemoveAll(w => w.VoucherType == (int)TransactionVoucherType.Other
                    || w.VoucherType == (int)TransactionVoucherType.PerDiem 
                    || (w.VoucherType == (int)TransactionVoucherType.CreditCard && w.DebitOrCredit == "B"));

                    saveCount += FisOlustur(gridSelectedItems);

                }
                else
                {
                    saveCount += FisOlustur(gridSelectedItems);
                }

                SplashScreenManager.CloseForm(false);

                // saveCount counts rows, not vouchers.
                if (saveCount > 0)
                {
                    InfoMessage.Show("Hesap ekstresi kayıtlarına ait fiş oluşturma süreci tamamlandı. Oluşturulan fişlere Hesap Ekstresi ekranından Sağ click - Fiş incele işlemiyle ulaşabilirsiniz.");

                    if (specialAccountsForClose.Any())
                    {
                        // Each distinct special customer code opens its own form of the CariHesap
                        // module with the CariHesapHareketleri form type.
                        foreach (var item in specialAccountsForClose.Distinct())
                        {
                            AppHelper.Instance().OpenDorlevelForm((int)ModuleType.CariHesap, (int)FormType.CariHesapHareketleri, new List<string> { item });
                        }
                    }
                }
                else
                {
                    // dialogVirmanNo holds what FisOlustur last left in it, which is true when the
                    // last row it handled was a duplicate the user declined; the failure message
                    // is then not shown.
                    if (!dialogVirmanNo)
                        InfoMessage.Show("Hesap ekstresi kayıtlarına ait fiş oluşturulamadı. Lütfen hataları kontrol ediniz.");
                }
            }
        }

        /// <summary>
        /// Creates one voucher per row according to its voucher type and returns how many rows were
        /// saved. Errors from BeforeSave or from voucher creation go into that row's
        /// TransactionResult cell, and successes go through AfterSave with no group explanation. It
        /// also sets the dialogVirmanNo field, which SaveButton_Click reads after it returns.
        /// </summary>
        private int FisOlustur(List<DorlevelAccountSummaryData> accountSummaryItems)
        {
            // voucherError is declared outside the loop and cleared for every row, so no row takes the
            // previous row's result.
            var voucherError = string.Empty;
            int saveCount = 0;
            foreach (var accountSummaryItem in accountSummaryItems)
            {
                // Reset for each row so a declined duplicate affects only its own row.
                dialogVirmanNo = false;
                voucherError = string.Empty;
                var errorResult = BeforeSave(accountSummaryItem);
                if (string.IsNullOrEmpty(errorResult))
                {
                    if (accountSummaryItem.VoucherType == (int)TransactionVoucherType.HavaleEft || accountSummaryItem.VoucherType == (int)TransactionVoucherType.Transfer)
                    {
                        List<DorlevelTransferModel> transferLines = new List<DorlevelTransferModel>();

                        // A manually entered customer code updates the customer card before the
                        // transfer voucher is built.
                        if (accountSummaryItem.CustomerCodeManual)
                            ProcessHelper.UpdateCustomerCard(accountSummaryItem);

                        // The row's own DekontNo wins; an empty one falls back to BankDekontNo.
                        var dekontNo = string.IsNullOrEmpty(accountSummaryItem.DekontNo) ? accountSummaryItem.BankDekontNo : accountSummaryItem.DekontNo;

                        // The voucher date keeps only the day, with the time fixed at midnight.
                        var ficheDate = accountSummaryItem.Date.ToString("yyyy-MM-dd 00:00:00.000");
                        var debitOrCredit = accountSummaryItem.DebitOrCredit;
                        // The Currency text must be a member name of CurrencyType, or Enum.Parse
                        // throws; the enum value is then mapped to the ERP currency number.
                        var currency = ProcessHelper.GetDorlevelCurrencyNumber((int)Enum.Parse(typeof(CurrencyType), accountSummaryItem.Currency));
                        var transferType = accountSummaryItem.VoucherType == (int)TransactionVoucherType.Transfer ? (int)DorlevelTransferType.Virman : (int)DorlevelTransferType.Havale_Eft;

                        // For "B" rows the first character of the amount's text is removed, which
                        // turns -1500.5 into 1500.5; other rows keep the amount as it is.
                        var transferAmount = debitOrCredit == "B" ? Convert.ToDouble(accountSummaryItem.Amount.ToString().Remove(0, 1)) : accountSummaryItem.Amount;

                        var transferErpAmount = transferAmount;

                        var bankAccount = ProcessHelper.GetBnkHesSabitDetailFromBankCode(accountSummaryItem.ErpBankCode);
                        var debtorBankCode = ProcessHelper.GetErpBankCodeByDebtorIban(accountSummaryItem.DebtorIban);

                        // Amounts not in TL or TRY are converted with the row's rate and rounded
                        // to 4 decimals: 100 at rate 32.12345 gives 3212.345. CurrencyRate must
                        // have a value here, since .Value throws on null.
                        if (accountSummaryItem.Currency != "TL" && accountSummaryItem.Currency != "TRY")
                            transferErpAmount = Math.Round((transferAmount * accountSummaryItem.CurrencyRate.Value), 4);

                        // Builds the two sides of the transfer, both dated ficheDate with the ERP
                        // amount: the first in the ERP bank account's currency, the second in the
                        // row's currency. The lines serve only to look up existing transfers.
                        for (int i = 0; i < 2; i++)
                        {
                            if (i == 0)
                            {
                                //1.Hareket
                                transferLines.Add(new DorlevelTransferModel()
                                {
                                    Date = ficheDate,
                                    Amount = transferErpAmount,
                                    Curr = bankAccount.DovizTipi,

                                });
                            }
                            else if (i == 1)
                            {
                                //2.Hareket
                                transferLines.Add(new DorlevelTransferModel()
                                {
                                    Date = ficheDate,
                                    Amount = transferErpAmount,
                                    Curr = currency
                                });
                            }
                        }

                        var existingTransfers = ProcessHelper.DorlevelGetTransferList(transferLines, transferType, dekontNo);

                        if (existingTransfers != null && existingTransfers.Count > 0)
                        {
                            // Only a count above one asks the user; a count of one creates the
                            // voucher without asking.
                            var matchingTransferCount = ProcessHelper.DorlevelCheckTransferList(ficheDate, transferErpAmount, currency, bankAccount.DovizTipi, debitOrCredit, accountSummaryItem.ErpBankCode, debtorBankCode, transferType, dekontNo);

                            if (matchingTransferCount > 1)
                            {
                                var message = $"{accountSummaryItem.Date.ToShortDateString()} tarihinde {accountSummaryItem.Amount.ToString("#,##0.00", new NumberFormatInfo { NumberDecimalSeparator = ",", NumberGroupSeparator = "." })} {accountSummaryItem.Currency}'lik fiş daha önce oluşturulmuştur. Tekrar Oluşturmak istediğinize emin misiniz ?";
                                var result = InfoMessage.Show(message, MessageBoxButtons.YesNo);

                                if (result == DialogResult.Yes)
                                {
                                    dialogVirmanNo = false;
                                    voucherError = ProcessHelper.HavaleEftVirmanFisiOlustur(accountSummaryItem);
                                }
                                else
                                {
                                    // Declining marks the row NonTransferable on the item and in
                                    // VoucherTypeTable, then refreshes its grid row.
                                    dialogVirmanNo = true;
                                    accountSummaryItem.IsNonTransferable = true;
                                    accountSummaryItem.Status = DataStatus.NonTransferable.GetDescription();
                                    ProcessHelper.VoucherTypeTable.InsertTable(accountSummaryItem.UniqueId, accountSummaryItem.VoucherType, (int)DataStatus.NonTransferable, false, 0, ""); 
                                    gridView.RefreshRow(accountSummaryItem.SelectedIndex);
                                }
                            }
                            else
                            {
                                dialogVirmanNo = false;
                                voucherError = ProcessHelper.HavaleEftVirmanFisiOlustur(accountSummaryItem);
                            }
                        }
                        else
                        {
                            dialogVirmanNo = false;
                            voucherError = ProcessHelper.HavaleEftVirmanFisiOlustur(accountSummaryItem);
                        }
                    }
                    else if (accountSummaryItem.VoucherType == (int)TransactionVoucherType.Other || accountSummaryItem.VoucherType == (int)TransactionVoucherType.CreditCard)
                    {
                        // Other and credit-card rows use the same list-based call as grouped rows,
                        // with a one-item list.
                        voucherError = ProcessHelper.BankaBorcAlacakFisiOlustur(new List<DorlevelAccountSummaryData> { accountSummaryItem });
                    }
                    else if (accountSummaryItem.VoucherType == (int)TransactionVoucherType.Check || accountSummaryItem.VoucherType == (int)TransactionVoucherType.Bill)
                    {
                        voucherError = ProcessHelper.CekSenetFisiOlustur(accountSummaryItem);
                    }
                    else if (accountSummaryItem.VoucherType == (int)TransactionVoucherType.SafeDeposit)
                    {
                        voucherError = ProcessHelper.KasaFisiOlustur(accountSummaryItem);
                    }
                    else if (accountSummaryItem.VoucherType == (int)TransactionVoucherType.PerDiem)
                    {
                        voucherError = ProcessHelper.YevmiyeFisiOlustur(new List<DorlevelAccountSummaryData> { accountSummaryItem });
                    }

                    // A declined duplicate leaves voucherError empty, so the dialogVirmanNo check keeps
                    // it from being counted and from AfterSave running; its row gets the empty
                    // result text.
                    if (string.IsNullOrEmpty(voucherError) && !dialogVirmanNo)
                    {
                        // AfterSave gets null here, so the row's explanation comes from its
                        // GeneralExplanation or else its Description.
                        AfterSave(accountSummaryItem, null);
                        saveCount += 1;
                    }
                    else
                    {
                        gridView.SetRowCellValue(accountSummaryItem.SelectedIndex, "TransactionResult", voucherError);
                    }
                }
                else
                {
                    gridView.SetRowCellValue(accountSummaryItem.SelectedIndex, "TransactionResult", errorResult);
                }
            }

            return saveCount;
        }

        /// <summary>
        /// Records a saved row as Paired, reads its ERP voucher numbers back and updates the row's
        /// grid cells. VoucherTypeTable gets the payment-check flag, false when
        /// TransactionSlipSettings is null, and the currency rate, 0 when it is null.
        /// </summary>
        private void AfterSave(DorlevelAccountSummaryData accountSummaryItem, string genelAciklama)
        {
            ProcessHelper.VoucherTypeTable.InsertTable(accountSummaryItem.UniqueId, accountSummaryItem.VoucherType, 
                (int)DataStatus.Paired, accountSummaryItem.TransactionSlipSettings?.IsCreatePaymentCheckEnabled ?? false, accountSummaryItem.CurrencyRate.GetValueOrDefault(),"");

            // The voucher type is passed twice. TRK_ErpFicheNo goes to ErpFicheNo, shown in the
            // grid, and ErpFicheNo goes to ErpFicheNoNew and to the IBAN update below.
            var erpMutabakatFicheResult = ProcessHelper.GetFicheNoByUniqueIdNew(accountSummaryItem.UniqueId, (TransactionVoucherType)accountSummaryItem.VoucherType,
                        (TransactionVoucherType)accountSummaryItem.VoucherType, accountSummaryItem.DebitOrCredit, accountSummaryItem.Date, accountSummaryItem.NetHesCode);
            accountSummaryItem.ErpFicheNo = erpMutabakatFicheResult.TRK_ErpFicheNo;
            accountSummaryItem.ErpFicheNoNew = erpMutabakatFicheResult.ErpFicheNo;

            // Check and bill rows also get their check and bill columns filled in the same grid
            // row.
            if (accountSummaryItem.VoucherType == (int)TransactionVoucherType.Check
                || accountSummaryItem.VoucherType == (int)TransactionVoucherType.Bill)
            {
                   SetCheckBillColumns(accountSummaryItem.UniqueId, accountSummaryItem.SelectedIndex, accountSummaryItem.DebitOrCredit, accountSummaryItem.VoucherType);
            }

            // For transfers, the firm setting IsTransferFicheErpBankCodeUpdate decides when the
            // bank card is updated: with it on, only for rows with no ReceiverAccountIban and no
            // manual bank code; with it off, only for rows whose bank code was entered manually.
            // HavaleEft rows follow the manual rule alone.
            if (accountSummaryItem.VoucherType == (int)TransactionVoucherType.HavaleEft ||
                accountSummaryItem.VoucherType == (int)TransactionVoucherType.Transfer)
            {
                if (accountSummaryItem.VoucherType == (int)TransactionVoucherType.Transfer)
                {
                    if (_firmSettings.NotificationSettings.IsTransferFicheErpBankCodeUpdate)
                    {
                        if (string.IsNullOrEmpty(accountSummaryItem.ReceiverAccountIban) && !accountSummaryItem.BankCodeManual)
                        {
                            ProcessHelper.UpdateBankCard(accountSummaryItem);
                            ProcessHelper.UpdateDekoTraTableForIban(accountSummaryItem.ReceiverIban, erpMutabakatFicheResult.ErpFicheNo);
                        }
                    }
                    else
                    {
                        if (accountSummaryItem.BankCodeManual)
                        {
                            ProcessHelper.UpdateBankCard(accountSummaryItem);
                            ProcessHelper.UpdateDekoTraTableForIban(accountSummaryItem.ReceiverIban, erpMutabakatFicheResult.ErpFicheNo);
                        }
                    }
                }
                else
                {
                    if (accountSummaryItem.BankCodeManual)
                    {
                        ProcessHelper.UpdateBankCard(accountSummaryItem);
                        ProcessHelper.UpdateDekoTraTableForIban(accountSummaryItem.ReceiverIban, erpMutabakatFicheResult.ErpFicheNo);
                    }
                }
            }

            // Cells are set by column name on the stored row handle, marking the row as
            // transferred with the Paired status.
            gridView.SetRowCellValue(accountSummaryItem.SelectedIndex, "ErpFicheNo", accountSummaryItem.ErpFicheNo);
            gridView.SetRowCellValue(accountSummaryItem.SelectedIndex, "TransactionResult", "Aktarım Yapıldı");
            gridView.SetRowCellValue(accountSummaryItem.SelectedIndex, "Status", DataStatus.Paired.GetDescription());

            // Explanation order: the row's own GeneralExplanation, then the explanation passed in,
            // then the row's Description.
            if (!string.IsNullOrEmpty(accountSummaryItem.GeneralExplanation))
            {
                genelAciklama = accountSummaryItem.GeneralExplanation;
            }
            else if (string.IsNullOrEmpty(genelAciklama))
            {
                genelAciklama = accountSummaryItem.Description;
            }

            gridView.SetRowCellValue(accountSummaryItem.SelectedIndex, "GeneralExplanation", genelAciklama);

            // Only non-empty customer codes that are special accounts are collected; duplicates
            // are kept here and removed with Distinct when the forms are opened.
            if (!string.IsNullOrEmpty(accountSummaryItem.ErpCustomerCode))
            {
                if (ProcessHelper.IsSpecialAccount(accountSummaryItem.ErpCustomerCode))
                {
                    specialAccountsForClose.Add(accountSummaryItem.ErpCustomerCode);
                }

            }
        }
    }
}
