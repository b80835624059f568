/*
 * Turns a batch of bank account movements into grid rows for the account summary and appends them
 * to the loaded list. For each movement it works out the voucher type, then fills the ERP codes,
 * descriptions and currency fields in one of two ways. If an ERP fiche already exists, the values
 * are read back from the stored ERP records. If not, they are suggested from the matching slip
 * setting and from IBAN or account-number lookups. When too few visible rows result, it calls
 * itself on the next slice of `_bankAccountTransactionResponse`, then rebinds the grid and
 * restores the selection, column visibility and filter.
 */
using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using welriDor.Common.Models;
using welriDor.Common.Models.Enums;
using welriDor.Common.Utility;
using fenmeLia.Models;
using fenmeLia.Process;
using NAF.Plugin.UI;
using NetOpenX50;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PdfSharp.Pdf.Content;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.Eventing.Reader;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;

namespace fenmeLia
{
    public partial class AccountSummary : LogoBaseForm
    {
        private void BindDataToTable(List<BankAccountTransactionResponse> bankAccountTransactionResponse)
        {
            // Logs each entry, including the recursive calls made further down.
            ProcessHelper.Log.Write("Method çağrıldı.", LogStatus.Info);
            // `beforeLoadedRows` keeps the row count from before this batch and later seeds
            // `SelectRegistrableData`. `LoadedRows` counts every movement consumed, including rows
            // later hidden by the ERP-record filter, so it is the offset for the next `Skip`.
            beforeLoadedRows = LoadedRows;
            LoadedRows += bankAccountTransactionResponse.Count;
            var bindingList = new List<DorlevelAccountSummaryData>();
            // The current filter string is saved here because the grid's column filters are
            // cleared near the end and then restored from this value.
            activeFilterString = gridView.ActiveFilterString;

            foreach (var transaction in bankAccountTransactionResponse)
            {
                // Resolves the bank's own account code from the movement's IBAN, account number
                // and currency. Its `NetHesCode` and `NetBankCode` feed the fiche lookup, the
                // bank-code matching and the row.
                var netHes = ProcessHelper.GetMatchedNetHesCodeByIbanOrAccountNo(transaction.AccountIban, transaction.AccountNumber, transaction.AccountCurrency);
                var ficheModel = ProcessHelper.GetFicheNoByUniqueIdNew(transaction.Id, transaction.TransactionVoucherType, transaction.TransactionOldVoucherType, transaction.Type, transaction.Time, netHes.NetHesCode);
                // Without a fiche, the movement's current voucher type is used. With a fiche, the
                // type stored in the type table for this Id wins, and the old voucher type is the
                // fallback when the table returns null.
                int voucherType = string.IsNullOrWhiteSpace(ficheModel.ErpFicheNo) ? (int)transaction.TransactionVoucherType : ProcessHelper.VoucherTypeTable.GetVoucherType(transaction.Id) ?? (int)transaction.TransactionOldVoucherType;
                var generalExplanation = ficheModel.GeneralExplanation;
                // Status NonTransferable in the type table is treated as a deleted ERP record. The
                // payment branch below writes that same value.
                var deletedErpRecord = ProcessHelper.VoucherTypeTable.GetVoucherStatus(transaction.Id) == (int)DataStatus.NonTransferable;
                // Every output field starts empty, so a voucher type that does not set a field
                // leaves it blank on the row. For `oppositeCurrType`, zero is the value that the
                // checks below treat as no opposite currency.
                string erpBankCode = string.Empty;
                string erpCustomerCode = string.Empty;
                string checkBillNo = string.Empty;
                string ficheCurrAccCode = string.Empty;
                string dekontNo = string.Empty;
                string plasiyerCode = string.Empty;
                string creditCardNo = string.Empty;
                string safeDepositCode = string.Empty;
                string erpProjectCode = string.Empty;
                string muhRef = string.Empty;
                string accountingCode = string.Empty;
                string ficheSerialNo = string.Empty;
                string trkFicheAck = string.Empty;
                int oppositeCurrType = 0;
                string oppositeCurr = "";
                double? oppositeCurrencyAmount = null;
                double? currencyRate = null;
                string cariReportCode = string.Empty;
                string cariReportCode2 = string.Empty;
                string bankAccountingCode = string.Empty;
                // Picks the slip setting whose Id equals the movement's `RuleId`. It is null when
                // settings are absent or nothing matches, and every later use allows for that.
                var slipSetting = this._firmSettings.SlipSettings?.FirstOrDefault(f => f.Id == transaction.RuleId);
                string cariBankaAciklama = string.Empty;
                string yevAciklama = string.Empty;

                // Paired movements: each voucher-type block below reads back the values saved with
                // the existing ERP fiche instead of suggesting new ones.
                if (!string.IsNullOrWhiteSpace(ficheModel.ErpFicheNo))
                {
                    if (voucherType == ((int)TransactionVoucherType.Transfer) || voucherType == ((int)TransactionVoucherType.HavaleEft))
                    {
                        // For transfer and havale/EFT vouchers, the saved bank log's `IslemTipi`
                        // decides whether `KarsiHesKod` is a bank code (havale/EFT or virman) or a
                        // customer code (cari).
                        var bankLog = ProcessHelper.GetBankaLogTra(ficheModel.ErpFicheNo);
                        if (bankLog.IslemTipi == (int)DorlevelTransferType.Havale_Eft || bankLog.IslemTipi == (int)DorlevelTransferType.Virman)
                        {
                            erpBankCode = bankLog.KarsiHesKod;
                        }
                        if (bankLog.IslemTipi == (int)DorlevelTransferType.Cari)
                        {
                            erpCustomerCode = bankLog.KarsiHesKod;
                        }
                        cariBankaAciklama = bankLog.KarsiAciklama;
                        yevAciklama = bankLog.YevAciklama;
                        cariReportCode2 = bankLog.CariRaporKodu2;
                        plasiyerCode = bankLog.PlasiyerKodu;
                        muhRef = bankLog.MuhRefKod;
                        erpProjectCode = bankLog.ProjeKodu;
                        dekontNo = bankLog.DekontNo;
                        oppositeCurrType = bankLog.KARSIDOVIZTIPI;
                        // The stored currency number is mapped to the key of
                        // `DorlevelCurrencyTypes` to get its display name. `First` needs a
                        // matching key and throws if none exists.
                        int dorlevelCurr = ProcessHelper.GetCurrencyNumberFromDorlevelNumber(bankLog.KARSIDOVIZTIPI);
                        oppositeCurr = Constant.DorlevelCurrencyTypes.First(p => p.Key == dorlevelCurr).Value;
                        if (oppositeCurrType != 0)
                        {
                            // Divides the log amount by the opposite currency amount, rounded to
                            // the firm's currency decimals (0 when no currency settings exist).
                            // For example, `Tutar` 3000 and `KARSIDOVIZTUTAR` 100 give 30.
                            oppositeCurrencyAmount = Math.Round(bankLog.Tutar / bankLog.KARSIDOVIZTUTAR, this._firmSettings.CurrencySettings?.CurrencyDecimal ?? 0);
                        }
                        if (bankLog.DovizTipi != 0)
                        {
                            currencyRate = Math.Round(bankLog.Tutar / bankLog.DOVIZTUTAR, this._firmSettings.CurrencySettings?.CurrencyDecimal ?? 0);
                        }
                    }

                    if (voucherType == ((int)TransactionVoucherType.Other) || voucherType == ((int)TransactionVoucherType.CreditCard))
                    {
                        // Other and credit-card vouchers are read from the saved voucher lines.
                        // The `CM` letter selects the line kind: "B" bank (only lines after the
                        // first, `SiraNo` > 1), "M" accounting and "C" customer. Header-like
                        // values come from the first line.
                        var deko = ProcessHelper.GetDekoTra(ficheModel.ErpFicheNo);
                        erpBankCode = deko.FirstOrDefault(w => w.SiraNo > 1 && w.CM == "B")?.Kod;
                        accountingCode = deko.FirstOrDefault(w => w.CM == "M")?.Kod;
                        erpCustomerCode = deko.FirstOrDefault(w => w.CM == "C")?.Kod;
                        erpProjectCode = deko.FirstOrDefault()?.ProjeKodu;
                        plasiyerCode = deko.FirstOrDefault()?.PlasiyerKodu;
                        muhRef = deko.FirstOrDefault()?.MuhRefKodu;
                        dekontNo = deko.FirstOrDefault()?.FisNo.ToString();
                        cariReportCode = deko.FirstOrDefault(w => w.CM == "C")?.CariRaporKodu;
                        cariReportCode2 = deko.FirstOrDefault(w => w.CM == "C")?.CariRaporKodu2;
                        ficheSerialNo = deko.FirstOrDefault()?.SeriNo;
                        int _dekoCurrSiraNo = ProcessHelper.GetCurrencyNumberFromDorlevelNumber(deko.FirstOrDefault()?.DOVTIP ?? 0);
                        oppositeCurr = Constant.DorlevelCurrencyTypes.First(p => p.Key == _dekoCurrSiraNo).Value;

                        if (voucherType == ((int)TransactionVoucherType.CreditCard))
                        {
                            // The credit-card text may hold several words. Only the first word is
                            // used to look up the card's currency; for example, "1234 X" uses
                            // "1234".
                            creditCardNo = ProcessHelper.GetCreditCardAck(ficheModel.ErpFicheNo, transaction.Id);
                            string[] creditCardNoWords = creditCardNo.Split(' ');
                            oppositeCurrType = ProcessHelper.GetCreditCardDovizTipi(creditCardNoWords.Length > 1 ? creditCardNoWords[0] : creditCardNo);
                            int _OppositeCurrSiraNo = ProcessHelper.GetCurrencyNumberFromDorlevelNumber(oppositeCurrType);
                            oppositeCurr = Constant.DorlevelCurrencyTypes.First(p => p.Key == _OppositeCurrSiraNo).Value;
                        }

                        // The first line's rate uses 4 decimals, unlike the opposite amounts,
                        // which use the firm's currency decimals.
                        if (deko.FirstOrDefault() != null && deko.FirstOrDefault()?.DOVTIP != 0)
                        {
                            currencyRate = Math.Round(deko.FirstOrDefault().TUTAR / deko.FirstOrDefault().DOVTUT, 4);
                        }

                        // The last voucher line's currency sets the final opposite currency and
                        // amount.
                        var dekoLast = deko.LastOrDefault();

                        // The last voucher line overrides the opposite currency set from the first
                        // line or the credit card, and supplies the opposite amount when its
                        // currency type is non-zero.
                        if (dekoLast != null)
                        {
                            int dorlevelCurr = ProcessHelper.GetCurrencyNumberFromDorlevelNumber(dekoLast.DOVTIP);
                            oppositeCurr = Constant.DorlevelCurrencyTypes.First(p => p.Key == dorlevelCurr).Value;
                            if (dekoLast.DOVTIP != 0)
                            {
                                oppositeCurrencyAmount = Math.Round(dekoLast.TUTAR / dekoLast.DOVTUT, this._firmSettings.CurrencySettings?.CurrencyDecimal ?? 0);
                            }
                        }
                    }

                    if (voucherType == ((int)TransactionVoucherType.Check) || voucherType == ((int)TransactionVoucherType.Bill))
                    {
                        // Filter codes for the saved check/bill table: 1 and 2 are check credit
                        // and debit, 3 and 4 are bill credit and debit. A movement type of
                        // "Credit" or "Alacak" counts as credit.
                        int _voucherTypeForFilter = 1;

                        if (voucherType == ((int)TransactionVoucherType.Check))
                        {
                            _voucherTypeForFilter = transaction.Type == "Credit" || transaction.Type == "Alacak" ? 1 : 2;
                        }
                        if (voucherType == ((int)TransactionVoucherType.Bill))
                        {
                            _voucherTypeForFilter = transaction.Type == "Credit" || transaction.Type == "Alacak" ? 3 : 4;
                        }
                        var cekOrSenetList = ProcessHelper.GetCheckBillDekontFromTable(transaction.Id, _voucherTypeForFilter);
                        // Each multi-valued field joins the distinct values with ";". For example,
                        // bills A, A and B give "A;B", and an empty list gives an empty string.
                        checkBillNo = string.Join(";", cekOrSenetList.Select(s => s.CheckBillNo).Distinct().ToList());

                        switch (_voucherTypeForFilter)
                        {
                            // Credit-side records (1, 3) take the virman account and debtor
                            // customer codes. Debit-side records take the bank code and
                            // `ScVerilenK`.
                            case 1:
                            case 3:
                                {
                                    erpBankCode = string.Join(";", cekOrSenetList.Select(s => s.VirmanHesapKodu).Distinct().ToList());
                                    break;
                                }
                            default:
                                {
                                    erpBankCode = string.Join(";", cekOrSenetList.Select(s => s.BankaKodu).Distinct().ToList());
                                    break;
                                }
                        }

                        switch (_voucherTypeForFilter)
                        {
                            case 1:
                            case 3:
                                {
                                    ficheCurrAccCode = string.Join(";", cekOrSenetList.Select(s => s.BorcCariKodu).Distinct().ToList());
                                    break;
                                }
                            default:
                                {
                                    ficheCurrAccCode = string.Join(";", cekOrSenetList.Select(s => s.ScVerilenK).Distinct().ToList());
                                    break;
                                }
                        }

                        erpCustomerCode = ficheCurrAccCode;
                        plasiyerCode = string.Join(";", cekOrSenetList.Select(s => s.PlasiyerCode).Distinct().ToList());
                        erpProjectCode = string.Join(";", cekOrSenetList.Select(s => s.ProjectCode).Distinct().ToList());
                        muhRef = string.Join(";", cekOrSenetList.Select(s => s.MuhRefCode).Distinct().ToList());
                        ficheSerialNo = cekOrSenetList.FirstOrDefault()?.SeriNo;
                        // "TRY" is shown as "TL"; any other code is kept as is.
                        oppositeCurr = transaction.CurrencyCode == "TRY" ? "TL" : transaction.CurrencyCode;
                        // A rate is set only for foreign-currency movements with at least one
                        // saved record, from the first record's amount divided by its foreign
                        // amount.
                        if (transaction.CurrencyCode != "TRY" && transaction.CurrencyCode != "TL" && cekOrSenetList.Count > 0)
                            currencyRate = Math.Round(cekOrSenetList.FirstOrDefault().DEKTUTAR / cekOrSenetList.FirstOrDefault().DEKDOVTUT, 4);
                    }

                    if (voucherType == ((int)TransactionVoucherType.SafeDeposit))
                    {
                        // Safe-deposit vouchers restore all their fields from the saved
                        // safe-deposit record, including the general explanation, which overrides
                        // the one from the fiche model.
                        KasaFisModel savedSafeDeposit = ProcessHelper.GetSavedSafeDepositColumnsById(transaction.Id);
                        safeDepositCode = savedSafeDeposit.KSMAS_KOD;
                        erpBankCode = savedSafeDeposit.KOD;
                        plasiyerCode = savedSafeDeposit.PLASIYER_KODU;
                        erpProjectCode = savedSafeDeposit.PROJE_KODU;
                        muhRef = savedSafeDeposit.REFKOD;
                        cariBankaAciklama = savedSafeDeposit.BankaCariAciklama;
                        yevAciklama = savedSafeDeposit.YevmiyeAciklama;
                        generalExplanation = savedSafeDeposit.GenelAciklama;

                        if (savedSafeDeposit.DOVIZTIPI != 0)
                        {
                            currencyRate = Math.Round(savedSafeDeposit.TUTAR / savedSafeDeposit.DOVIZTUTAR, 4);
                        }
                        // The opposite currency comes from the safe-deposit card's own currency
                        // type, not from the saved record.
                        oppositeCurrType = ProcessHelper.GetSafeDepositCurrencyType(safeDepositCode);
                        int _OppositeCurrSiraNo = ProcessHelper.GetCurrencyNumberFromDorlevelNumber(oppositeCurrType);
                        oppositeCurr = Constant.DorlevelCurrencyTypes.First(p => p.Key == _OppositeCurrSiraNo).Value;
                    }

                    if (voucherType == ((int)TransactionVoucherType.PerDiem))
                    {
                        // Per-diem vouchers restore the accounting, bank accounting, project and
                        // reference codes saved for this movement's Id, type and time.
                        var savedPerDiem = ProcessHelper.GetSavedPerDiemColumnsById(transaction.Id, transaction.Type, transaction.Time);
                        accountingCode = savedPerDiem.AccountingCode;
                        bankAccountingCode = savedPerDiem.BankAccountingCode;
                        erpProjectCode = savedPerDiem.ProjectCode;
                        muhRef = savedPerDiem.RefCode;

                        if (savedPerDiem.CurrencyType != 0)
                        {
                            currencyRate = Math.Round(savedPerDiem.Total / savedPerDiem.CurrencyTotal, 4);
                        }
                    }
                }
                else
                {
                    // Unpaired movements: the slip setting supplies default values first. The
                    // lookups below fill only what it left empty and then trim fields that do not
                    // fit the voucher type.
                    if (slipSetting != null)
                    {
                        generalExplanation = slipSetting?.Description ?? string.Empty;
                        erpBankCode = slipSetting.ErpBankCode;
                        erpCustomerCode = slipSetting.ErpCustomerCode;
                        // When enabled, the plasiyer code comes from the customer account. That
                        // account is the slip's customer code or, if that is empty, the one
                        // matched from the opposite IBAN, account number, tax number or
                        // description. The slip's own plasiyer code is the fallback.
                        if (slipSetting.IsPlasiyerCodeFromCurrentAccount)
                        {
                            var matchedCustomerCode = !string.IsNullOrEmpty(erpCustomerCode) ? erpCustomerCode : ProcessHelper.GetMatchedCustomerCodeByIbanOrAccountNo(transaction.OppositeIban, transaction.OppositeAccountNumber, transaction.OppositeIdOrTaxNumber, transaction.Description, (TransactionVoucherType)voucherType);
                            plasiyerCode = ProcessHelper.GetPlasiyerCodeFromCurrentAccount(matchedCustomerCode);
                        }
                        if (string.IsNullOrEmpty(plasiyerCode))
                        {
                            plasiyerCode = slipSetting.PlasiyerCode;
                        }

                        muhRef = slipSetting.AccountingReferenceCode;
                        erpProjectCode = slipSetting.ProjectCode;
                        ficheSerialNo = slipSetting.ReceiptSerialNo;
                        accountingCode = slipSetting.AccountingCode;
                        creditCardNo = slipSetting.CreditCardNo;
                        safeDepositCode = slipSetting.SafeDepositCard;
                        cariBankaAciklama = slipSetting.CustomerOrBankDescription;
                        yevAciklama = slipSetting.PerDiemDescription;
                        cariReportCode = slipSetting.CariReportCodeOne;
                        cariReportCode2 = slipSetting.CariReportCodeTwo;
                    }

                    if (voucherType == ((int)TransactionVoucherType.Transfer) || voucherType == ((int)TransactionVoucherType.HavaleEft) || voucherType == ((int)TransactionVoucherType.Other) || voucherType == ((int)TransactionVoucherType.CreditCard))
                    {
                        // The bank code is matched from the opposite party only when the slip did
                        // not give one.
                        erpBankCode = !string.IsNullOrEmpty(erpBankCode) ? erpBankCode : ProcessHelper.GetMatchedBankCodeByIbanOrAccountNo(transaction.OppositeIban, transaction.OppositeAccountNumber, transaction.CurrencyCode, transaction.Description, (TransactionVoucherType)voucherType, netHes.NetHesCode, netHes.NetBankCode);
                    }

                    if (voucherType == ((int)TransactionVoucherType.HavaleEft) || voucherType == ((int)TransactionVoucherType.Other) || voucherType == ((int)TransactionVoucherType.CreditCard))
                    {
                        erpCustomerCode = !string.IsNullOrEmpty(erpCustomerCode) ? erpCustomerCode : ProcessHelper.GetMatchedCustomerCodeByIbanOrAccountNo(transaction.OppositeIban, transaction.OppositeAccountNumber, transaction.OppositeIdOrTaxNumber, transaction.Description, (TransactionVoucherType)voucherType);
                    }

                    // Only one of customer, bank and accounting code is kept. With a slip setting,
                    // the slip's non-empty field decides, in that priority order. Without one, the
                    // values found so far decide. For example, a slip with only `ErpBankCode` set
                    // clears any matched customer code.
                    if (voucherType == ((int)TransactionVoucherType.HavaleEft) || voucherType == ((int)TransactionVoucherType.Other) || voucherType == ((int)TransactionVoucherType.CreditCard))
                    {
                        if (slipSetting != null)
                        {
                            if (!string.IsNullOrEmpty(slipSetting.ErpCustomerCode))
                            {
                                erpBankCode = string.Empty;
                                accountingCode = string.Empty;
                            }
                            else if (!string.IsNullOrEmpty(slipSetting.ErpBankCode))
                            {
                                erpCustomerCode = string.Empty;
                                accountingCode = string.Empty;
                            }
                            else if (!string.IsNullOrEmpty(slipSetting.AccountingCode))
                            {
                                erpCustomerCode = string.Empty;
                                erpBankCode = string.Empty;
                            }
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(erpCustomerCode))
                            {
                                erpBankCode = string.Empty;
                                accountingCode = string.Empty;
                            }
                            else if (!string.IsNullOrEmpty(erpBankCode))
                            {
                                erpCustomerCode = string.Empty;
                                accountingCode = string.Empty;
                            }
                            else if (!string.IsNullOrEmpty(accountingCode))
                            {
                                erpCustomerCode = string.Empty;
                                erpBankCode = string.Empty;
                            }
                        }
                    }

                    if (voucherType == ((int)TransactionVoucherType.Check) || voucherType == ((int)TransactionVoucherType.Bill))
                    {
                        // Picks the ERP check or bill kind from the voucher type and direction;
                        // credit ("Credit" or "Alacak") maps to the M-kinds.
                        var cekSenType = TCekSenType.csMCEK;
                        if (voucherType == ((int)TransactionVoucherType.Check))
                        {
                            cekSenType = (transaction.Type == "Credit" || transaction.Type == "Alacak") ? TCekSenType.csMCEK : TCekSenType.csBCEK;
                        }
                        if (voucherType == ((int)TransactionVoucherType.Bill))
                        {
                            cekSenType = (transaction.Type == "Credit" || transaction.Type == "Alacak") ? TCekSenType.csMSEN : TCekSenType.csBSEN;
                        }
                        // "TRY" and "YTL" are both normalised to "TL" before comparing them with
                        // the checks' currencies.
                        var currency = (transaction.AccountCurrency == "TRY" || transaction.AccountCurrency == "YTL") ? "TL" : transaction.AccountCurrency;

                        List<CheckBillModel> _cekSenetList = new List<CheckBillModel>();
                        // Looks up the checks or bills by the movement's cheque or note number
                        // first. When it has none, the description is used; with neither, the list
                        // stays empty.
                        if (!string.IsNullOrEmpty(transaction.ChequePnoteNumber))
                        {
                            _cekSenetList = ProcessHelper.GetCheckBills(cekSenType, transaction.ChequePnoteNumber, "");
                        }
                        else if (!string.IsNullOrEmpty(transaction.Description))
                        {
                            _cekSenetList = ProcessHelper.GetErpChecksByDescription(transaction.Description, cekSenType);
                        }

                        // If any check matches the account currency in neither `Currency` nor
                        // `DovCinsi`, the whole match is dropped.
                        if (_cekSenetList.Exists(a => a.Currency != currency && a.DovCinsi != currency))
                        {
                            _cekSenetList = null;
                        }

                        if (_cekSenetList != null && _cekSenetList.Count > 0)
                        {
                            // With the check/bill control on, the matched amounts must add up to
                            // the movement's absolute amount. Local amounts count when the
                            // currency equals the account's, foreign amounts otherwise. For
                            // example, checks of 400 and 600 match a movement of -1000.
                            if (slipSetting?.IsCheckBillControlEnable ?? false)
                            {
                                if (_cekSenetList.Select(a => currency == a.Currency ? a.Amount : a.DovTutar).Sum() != Math.Abs(transaction.Amount))
                                {
                                    _cekSenetList = null;
                                }
                            }
                        }

                        if (_cekSenetList != null && _cekSenetList.Count > 0)
                        {
                            checkBillNo = string.Join(";", _cekSenetList.Select(s => s.CheckBillNo).Distinct().ToList());
                            // Matched checks fill the project, plasiyer and reference codes only
                            // where the slip setting left them empty.
                            erpProjectCode = !string.IsNullOrEmpty(erpProjectCode) ? erpProjectCode : string.Join(";", _cekSenetList.Select(s => s.ProjectCode).Distinct().ToList());
                            plasiyerCode = !string.IsNullOrEmpty(plasiyerCode) ? plasiyerCode : string.Join(";", _cekSenetList.Select(s => s.PlasiyerCode).Distinct().ToList());
                            muhRef = !string.IsNullOrEmpty(muhRef) ? muhRef : string.Join(";", _cekSenetList.Select(s => s.MuhRefCode).Distinct().ToList());
                        }
                    }

                    // Only safe-deposit vouchers keep a safe-deposit code. Theirs is matched from
                    // the bank's own account, not from the opposite party.
                    if(voucherType == ((int)TransactionVoucherType.SafeDeposit))
                    {
                        erpBankCode = !string.IsNullOrEmpty(erpBankCode) ? erpBankCode : ProcessHelper.GetMatchedBankCodeByIbanOrAccountNo(transaction.AccountIban, transaction.AccountNumber, transaction.AccountCurrency, transaction.Description, TransactionVoucherType.SafeDeposit, netHes.NetHesCode, netHes.NetBankCode);
                    }
                    else
                    {
                        safeDepositCode = string.Empty;
                    }

                    // For every type except check, bill, safe deposit and per diem, the bank's
                    // document number becomes the dekont number, cut to its first 15 characters. A
                    // null document number stays null.
                    if (voucherType != ((int)TransactionVoucherType.Check) && voucherType != ((int)TransactionVoucherType.Bill) && voucherType != ((int)TransactionVoucherType.SafeDeposit) && voucherType != ((int)TransactionVoucherType.PerDiem))
                    {
                        if (transaction.DocumentNumber?.Length > 15)
                        {
                            dekontNo = transaction.DocumentNumber.Substring(0, 15);
                        }
                        else
                        {
                            dekontNo = transaction.DocumentNumber;
                        }
                    }

                    // A customer code takes precedence over a bank code for these voucher types.
                    if (!string.IsNullOrEmpty(erpCustomerCode) && (voucherType == (int)TransactionVoucherType.SafeDeposit || voucherType == (int)TransactionVoucherType.HavaleEft || voucherType == (int)TransactionVoucherType.Transfer || voucherType == (int)TransactionVoucherType.Other || voucherType == (int)TransactionVoucherType.CreditCard))
                    {
                        erpBankCode = string.Empty;
                    }

                    // Per-diem rows get the bank-side accounting code from the own account. The
                    // opposite accounting code is matched only when the slip did not set one;
                    // other types clear the bank-side code.
                    if (voucherType == (int)TransactionVoucherType.PerDiem)
                    {
                        bankAccountingCode = ProcessHelper.GetMatchedAccountingCode(transaction.AccountIban, transaction.AccountNumber, transaction.AccountCurrency);
                        accountingCode = !string.IsNullOrEmpty(accountingCode) ? accountingCode : ProcessHelper.GetMatchedAccountingCode(transaction.OppositeIban, transaction.OppositeAccountNumber, transaction.AccountCurrency);
                    }
                    else
                    {
                        bankAccountingCode = string.Empty;
                    }

                    // Credit-card numbers are kept only on credit-card vouchers, and accounting
                    // codes only on per-diem, other and credit-card vouchers.
                    if (!string.IsNullOrEmpty(creditCardNo) && voucherType != ((int)TransactionVoucherType.CreditCard))
                    {
                        creditCardNo = string.Empty;
                    }

                    if (!string.IsNullOrEmpty(accountingCode) && voucherType != ((int)TransactionVoucherType.PerDiem) && voucherType != ((int)TransactionVoucherType.Other) && voucherType != ((int)TransactionVoucherType.CreditCard))
                    {
                        accountingCode = string.Empty;
                    }

                    // For payment movements, a type-table entry is always written with status
                    // NonTransferable, the same status that marks a deleted ERP record. If no fiche
                    // was found but the movement carries one, that fiche is adopted and the row is
                    // flagged non-transferable, so it later gets the Deleted status.
                    if (transaction.isPayment)
                    {
                        // The type table gets the voucher type, the payment-check flag from the
                        // slip (false if none), the rate (0 when null) and the movement's fiche
                        // number or an empty string.
                        ProcessHelper.VoucherTypeTable.InsertTable(transaction.Id, voucherType, (int)DataStatus.NonTransferable, slipSetting?.IsCreatePaymentCheckEnabled ?? false, currencyRate.GetValueOrDefault(), transaction.ErpFicheNo ?? "");
                        if (string.IsNullOrEmpty(ficheModel.ErpFicheNo) && !string.IsNullOrEmpty(transaction.ErpFicheNo))
                        {
                            ficheModel.ErpFicheNo = transaction.ErpFicheNo;
                            ficheModel.TRK_ErpFicheNo = transaction.ErpFicheNo;
                            // This text is shown in the row's `TransactionResult` column.
                            trkFicheAck = "Para transferi işleminiz ile ilişkili bir kayıt olduğu tespit edilmiştir.\r\n ";
                            deletedErpRecord = true;
                        }
                        ProcessHelper.Log.Write($"x.isPayment kotrolüne girdi id:{transaction.Id} amount:{transaction.Amount} time:{transaction.Time}", LogStatus.Info);
                    }
                }

                // A "TRY" currency displays as "TL". `ErpFicheNo` shows `TRK_ErpFicheNo` whenever
                // a fiche number exists, while `ErpFicheNoNew` keeps the raw fiche number or an
                // empty string.
                DorlevelAccountSummaryData row = new DorlevelAccountSummaryData()
                {
                    DebtorIban = transaction.AccountIban,
                    UniqueId = transaction.Id,
                    TableId = transaction.TableId,
                    Date = transaction.Time,
                    Type = transaction.Type,
                    Description = transaction.Description,
                    TransactionCode = transaction.TransactionType,
                    ProcessType = transaction.TransactionType,
                    Currency = transaction.CurrencyCode == "TRY" ? "TL" : transaction.CurrencyCode,
                    CurrencyRate = currencyRate,
                    Amount = transaction.Amount,
                    ErpFicheNo = ficheModel.ErpFicheNo != null ? ficheModel.TRK_ErpFicheNo : "",
                    VoucherType = voucherType,
                    ReceiverBankBranchCode = ProcessHelper.GetReceiverBankBranchCode(transaction.OppositeBankCode, transaction.OppositeBranchCode),
                    ReceiverAccountIban = ProcessHelper.GetReceiverAccountIban(transaction.OppositeIban, transaction.OppositeAccountNumber),
                    ReceiverAccountNo = transaction.OppositeAccountNumber,
                    ReceiverIban = transaction.OppositeIban,
                    ReceiverBankCode = transaction.OppositeBankCode,
                    ReceiverBranchCode = transaction.OppositeBranchCode,
                    ErpBankCode = erpBankCode,
                    ErpCustomerCode = erpCustomerCode,
                    PlasiyerCode = plasiyerCode,
                    ProjectCode = erpProjectCode,
                    ErpCreditCardNo = creditCardNo,
                    MuhRefCode = muhRef,
                    AccountingCode = accountingCode,
                    DekontSeriNo = ficheSerialNo,
                    ErpCheckBillNo = checkBillNo,
                    GeneralExplanation = generalExplanation,
                    DekontNo = dekontNo,
                    ErpSafeDepositCode = safeDepositCode,
                    Balance = transaction.NetBalance,
                    BankDekontNo = transaction.DocumentNumber,
                    IsNonTransferable = deletedErpRecord,
                    AccountBankName = transaction.AccountBankName,
                    AccountIban = transaction.AccountIban,
                    AccountBankCode = transaction.AccountBankCode,
                    AccountBankId = transaction.IntegrationDefinitionId,
                    AccountCurrency = transaction.AccountCurrency,
                    AccountId = transaction.AccountId,
                    AccountNumber = transaction.AccountNumber,
                    NetHesCode = netHes.NetHesCode,
                    NetBankCode = netHes.NetBankCode,
                    OppositeCurrType = oppositeCurrType,
                    OppositeCurr = oppositeCurr,
                    ErpBankAccountingCode = bankAccountingCode,
                    OppositeCurrencyCanChange = false,
                    TransactionSlipSettings = slipSetting,
                    OppositeIdOrTaxNumber = transaction.OppositeIdOrTaxNumber,
                    CariBankaAciklama = cariBankaAciklama,
                    YevmiyeAciklama = yevAciklama,
                    CurrentReportCode = cariReportCode,
                    CurrentReportCode2 = cariReportCode2,
                    ErpFicheNoNew = ficheModel.ErpFicheNo ?? "",
                    TransactionResult = trkFicheAck
                };
                // An opposite amount is kept only when the opposite currency differs from the
                // row's currency.
                row.OppositeCurrAmount = row.Currency != row.OppositeCurr ? oppositeCurrencyAmount : null;

                // Unpaired rows take their opposite currency from `GetCurrencyValuesFromRow`. The
                // rate is replaced only by a non-null value other than 1, and the opposite amount
                // only when the returned currency type is non-zero.
                if (string.IsNullOrEmpty(ficheModel.ErpFicheNo))
                {
                    var currencyValues = GetCurrencyValuesFromRow(row);
                    row.OppositeCurrType = currencyValues.OppositeCurrencyType;
                    row.OppositeCurr = currencyValues.OppositeCurrencyName;
                    row.CurrencyRate = currencyValues.CurrencyAmount is not null && currencyValues.CurrencyAmount != 1 ? currencyValues.CurrencyAmount : row.CurrencyRate;
                    row.OppositeCurrencyCanChange = currencyValues.OppositeCurrencyCanChange;

                    if (currencyValues.OppositeCurrencyType != 0)
                    {
                        row.OppositeCurrAmount = currencyValues.OppositeCurrencyAmount;
                    }
                }

                // A row that has a fiche and is flagged non-transferable shows as NonTransferable.
                if (!string.IsNullOrEmpty(ficheModel.ErpFicheNo) && row.IsNonTransferable)
                    row.Status = EnumHelper.GetDescription(DataStatus.NonTransferable);
                else
                {
                    string missingField = "";
                    // A paired row shows Paired. An unpaired row gets its status and the name of
                    // any missing field from `GetSummaryStatusText`.
                    row.Status = !string.IsNullOrEmpty(ficheModel.ErpFicheNo) ? EnumHelper.GetDescription(DataStatus.Paired) : GetSummaryStatusText(out missingField, row);
                    row.MissingField = missingField;
                }

                bindingList.Add(row);
            }

            // With the checkbox on, rows whose displayed fiche number is non-empty are hidden.
            // They still count in `LoadedRows`.
            if (chcShowErpRecords.Checked) bindingList = bindingList.Where(p => string.IsNullOrEmpty(p.ErpFicheNo)).ToList();
            // Each batch is sorted by date descending, then by `TableId`, before being appended,
            // so order holds within a batch, not across batches.
            LoadedItems.AddRange(bindingList.OrderByDescending(x => x.Date).ThenBy(t => t.TableId).ToList() ?? new List<DorlevelAccountSummaryData>());

            // Tops up the list while fewer than 100 rows are visible, more movements remain, and
            // `LoadedRows` + 100 stays within 5000. For example, 100 movements with 70 hidden
            // leave 30 items, so the next 70 are bound.
            if (LoadedItems.Count < 100 && LoadedRows < _bankAccountTransactionResponse.Count && !(LoadedRows + 100 > 5000))
            {
                // The recursive call overwrites `beforeLoadedRows`; restoring it keeps the
                // selection below anchored to where this call's batch started.
                var ownBeforeLoadedRows = beforeLoadedRows;
                BindDataToTable(_bankAccountTransactionResponse.Skip(LoadedRows).Take(100 - LoadedItems.Count).ToList());
                beforeLoadedRows = ownBeforeLoadedRows;
            }

            // Rebinds the grid to the full accumulated list, not just this batch.
            grdAccountSummary.DataSource = LoadedItems;
            grdAccountSummary.RefreshDataSource();

            // Selection mode 1 selects all rows and 2 clears the selection. Mode 0 calls
            // `SelectRegistrableData`, starting one before the count saved at entry.
            if (SelectAllButtonStatus == 1) gridView.SelectAll();
            if (SelectAllButtonStatus == 2) gridView.ClearSelection();
            if (SelectAllButtonStatus == 0) SelectRegistrableData(beforeLoadedRows - 1);

            // The bank accounting column is shown only when a per-diem row is loaded, and the rate
            // column only when a non-TL row is loaded.
            if (LoadedItems.Any(a => a.VoucherType == (int)TransactionVoucherType.PerDiem)) colBankAccountingCode.Visible = true;
            else colBankAccountingCode.Visible = false;

            if (LoadedItems?.Where(p => p.Currency != "TL" && p.Currency != "TRY").ToList().Count > 0) colCurrencyRate.Visible = true;
            else colCurrencyRate.Visible = false;

            gridView.ClearColumnsFilter();
            // The filter saved at entry is reapplied only when rows exist.
            if (LoadedItems.Count > 0 && !string.IsNullOrEmpty(activeFilterString)) gridView.ActiveFilterString = activeFilterString;
        }
    }
}
