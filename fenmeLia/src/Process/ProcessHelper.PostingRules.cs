/*
 * Chooses the posting rule (SlipSettings) that applies to one bank account summary line.
 * GetRuleSettings keeps only the rules of the requested voucher type. It ranks the detail rules
 * into sixteen tiers, by which of bank code, account IBAN, debit/credit side and currency match
 * the line exactly and which hold the wildcard "0". It then scans that ranked list in four passes
 * keyed on description keywords (tested by IsMatchDescription) and process type. If no detail rule
 * fits, GetGeneralRule ranks the general rules the same way and takes the first whose voucher type
 * equals the line's VoucherType. All methods are static and share no state.
 */
using welriDor.Common;
using welriDor.Common.Models;
using welriDor.Common.Models.Enums;
using welriDor.Common.Utility;
using fenmeLia.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace fenmeLia.Process
{
    public partial class ProcessHelper
    {
        /// <summary>
        /// Returns the first detail rule found by the four description/process-type passes over the
        /// tier-ordered list, else the general-rule fallback. It yields null when fromSlipSettings
        /// is empty or when neither stage finds a rule.
        /// </summary>
        public static SlipSettings GetRuleSettings(List<SlipSettings> fromSlipSettings, DorlevelAccountSummaryData accountSummaryData, TransactionVoucherType transactionVoucherType)
        {
            // Logs at Info level on every call, so each summary line that is matched writes one
            // entry here.
            Log.Write("Method çağrıldı.", LogStatus.Info);
            List<SlipSettings> voucherTypeSettings = new List<SlipSettings>();
            // Works on a copy so the RemoveAll calls below leave the caller's list intact; the
            // untouched fromSlipSettings is read again for the general-rule fallback.
            voucherTypeSettings.AddRange(fromSlipSettings);

            // An empty rule list returns null at once, so the general-rule fallback is not tried
            // either.
            if (voucherTypeSettings == null || voucherTypeSettings.Count <= 0)
                return null;

            if (accountSummaryData.TransactionSlipSettings != null)
            {
                // After this, voucherTypeSettings holds only rules whose TransactionVoucherType
                // equals the requested type. Any rule with a different type is dropped, whether or
                // not its Id matches the line's own TransactionSlipSettings.
                voucherTypeSettings.RemoveAll(x => ((x.Id == accountSummaryData.TransactionSlipSettings.Id &&
                                            x.TransactionVoucherType != (int)transactionVoucherType) ||
                                            !(x.TransactionVoucherType == (int)transactionVoucherType)));
            }
            else
                voucherTypeSettings.RemoveAll(x => x.TransactionVoucherType != (int)transactionVoucherType);

            // Rules store the side as a one-letter code: a line whose Type is exactly "Credit"
            // maps to "A", and any other value, including null or "credit" in lower case, maps to
            // "B".
            var accountSummaryDebitOrCredit = (accountSummaryData.Type ?? "") == "Credit" ? "A" : "B";

            // Tiers are appended from most to least specific, so a rule's position in settings is
            // its priority for the passes below. "0" in a rule field acts as a wildcard. A rule
            // lands in every tier whose conditions it meets, which can only happen when the line's
            // own value is "0". Any duplicate entry sits after its first copy and does not change
            // which rule FirstOrDefault returns.
            var settings = new List<SlipSettings>();
            //Ayrıntılı Banka Ayarları
            settings.AddRange(voucherTypeSettings.Where(w => w.DetailOrGeneral == (int)RuleType.Detay &&
                                                         w.BankCode == accountSummaryData.AccountBankCode &&
                                                         w.BankAccountCode == accountSummaryData.AccountIban &&
                                                         w.DebitOrCredit == accountSummaryDebitOrCredit &&
                                                         w.CurrencyType == accountSummaryData.Currency).ToList());

            // The four one-wildcard tiers follow in the order currency, side, account, bank. Among
            // rules with a single "0", one that wildcards the currency therefore outranks one that
            // wildcards the bank code.
            settings.AddRange(voucherTypeSettings.Where(w => w.DetailOrGeneral == (int)RuleType.Detay &&
                                                         w.BankCode == accountSummaryData.AccountBankCode &&
                                                         w.BankAccountCode == accountSummaryData.AccountIban &&
                                                         w.DebitOrCredit == accountSummaryDebitOrCredit &&
                                                         w.CurrencyType == "0").ToList());

            settings.AddRange(voucherTypeSettings.Where(w => w.DetailOrGeneral == (int)RuleType.Detay &&
                                                         w.BankCode == accountSummaryData.AccountBankCode &&
                                                         w.BankAccountCode == accountSummaryData.AccountIban &&
                                                         w.DebitOrCredit == "0" &&
                                                         w.CurrencyType == accountSummaryData.Currency).ToList());

            settings.AddRange(voucherTypeSettings.Where(w => w.DetailOrGeneral == (int)RuleType.Detay &&
                                                         w.BankCode == accountSummaryData.AccountBankCode &&
                                                         w.BankAccountCode == "0" &&
                                                         w.DebitOrCredit == accountSummaryDebitOrCredit &&
                                                         w.CurrencyType == accountSummaryData.Currency).ToList());

            settings.AddRange(voucherTypeSettings.Where(w => w.DetailOrGeneral == (int)RuleType.Detay &&
                                                         w.BankCode == "0" &&
                                                         w.BankAccountCode == accountSummaryData.AccountIban &&
                                                         w.DebitOrCredit == accountSummaryDebitOrCredit &&
                                                         w.CurrencyType == accountSummaryData.Currency).ToList());

            // The six two-wildcard tiers start here. Each keeps the bank code or the IBAN exact
            // for as long as possible before wildcarding both.
            settings.AddRange(voucherTypeSettings.Where(w => w.DetailOrGeneral == (int)RuleType.Detay &&
                                                         w.BankCode == accountSummaryData.AccountBankCode &&
                                                         w.BankAccountCode == accountSummaryData.AccountIban &&
                                                         w.DebitOrCredit == "0" &&
                                                         w.CurrencyType == "0").ToList());

            settings.AddRange(voucherTypeSettings.Where(w => w.DetailOrGeneral == (int)RuleType.Detay &&
                                                         w.BankCode == accountSummaryData.AccountBankCode &&
                                                         w.BankAccountCode == "0" &&
                                                         w.DebitOrCredit == accountSummaryDebitOrCredit &&
                                                         w.CurrencyType == "0").ToList());

            settings.AddRange(voucherTypeSettings.Where(w => w.DetailOrGeneral == (int)RuleType.Detay &&
                                                         w.BankCode == accountSummaryData.AccountBankCode &&
                                                         w.BankAccountCode == "0" &&
                                                         w.DebitOrCredit == "0" &&
                                                         w.CurrencyType == accountSummaryData.Currency).ToList());

            settings.AddRange(voucherTypeSettings.Where(w => w.DetailOrGeneral == (int)RuleType.Detay &&
                                                         w.BankCode == "0" &&
                                                         w.BankAccountCode == accountSummaryData.AccountIban &&
                                                         w.DebitOrCredit == accountSummaryDebitOrCredit &&
                                                         w.CurrencyType == "0").ToList());

            settings.AddRange(voucherTypeSettings.Where(w => w.DetailOrGeneral == (int)RuleType.Detay &&
                                                         w.BankCode == "0" &&
                                                         w.BankAccountCode == accountSummaryData.AccountIban &&
                                                         w.DebitOrCredit == "0" &&
                                                         w.CurrencyType == accountSummaryData.Currency).ToList());
            settings.AddRange(voucherTypeSettings.Where(w => w.DetailOrGeneral == (int)RuleType.Detay &&
                                                         w.BankCode == "0" &&
                                                         w.BankAccountCode == "0" &&
                                                         w.DebitOrCredit == accountSummaryDebitOrCredit &&
                                                         w.CurrencyType == accountSummaryData.Currency).ToList());
            // The four three-wildcard tiers start here, each keeping just one of bank code, IBAN,
            // side or currency exact.
            settings.AddRange(voucherTypeSettings.Where(w => w.DetailOrGeneral == (int)RuleType.Detay &&
                                                         w.BankCode == accountSummaryData.AccountBankCode &&
                                                         w.BankAccountCode == "0" &&
                                                         w.DebitOrCredit == "0" &&
                                                         w.CurrencyType == "0").ToList());

            settings.AddRange(voucherTypeSettings.Where(w => w.DetailOrGeneral == (int)RuleType.Detay &&
                                                         w.BankCode == "0" &&
                                                         w.BankAccountCode == accountSummaryData.AccountIban &&
                                                         w.DebitOrCredit == "0" &&
                                                         w.CurrencyType == "0").ToList());

            settings.AddRange(voucherTypeSettings.Where(w => w.DetailOrGeneral == (int)RuleType.Detay &&
                                                         w.BankCode == "0" &&
                                                         w.BankAccountCode == "0" &&
                                                         w.DebitOrCredit == accountSummaryDebitOrCredit &&
                                                         w.CurrencyType == "0").ToList());
            settings.AddRange(voucherTypeSettings.Where(w => w.DetailOrGeneral == (int)RuleType.Detay &&
                                                         w.BankCode == "0" &&
                                                         w.BankAccountCode == "0" &&
                                                         w.DebitOrCredit == "0" &&
                                                         w.CurrencyType == accountSummaryData.Currency).ToList());
            // Catch-all tier: a detail rule with "0" in all four fields fits any line of this
            // voucher type and sorts last.
            settings.AddRange(voucherTypeSettings.Where(w => w.DetailOrGeneral == (int)RuleType.Detay &&
                                                         w.BankCode == "0" &&
                                                         w.BankAccountCode == "0" &&
                                                         w.DebitOrCredit == "0" &&
                                                         w.CurrencyType == "0").ToList());

            // Pass 1 needs both a description keyword hit and an equal process type. The non-blank
            // check comes first so IsMatchDescription never gets a null rule description. Because
            // each pass scans the whole list, the passes outrank the tiers. For example, a
            // catch-all rule whose description and process type both match beats an exact
            // bank/IBAN rule that has neither.
            var matchedSetting = settings.FirstOrDefault(w => !string.IsNullOrWhiteSpace(w.BankDescription) &&
                                                  IsMatchDescription(accountSummaryData.Description, w.BankDescription) &&
                                                  !string.IsNullOrWhiteSpace(w.BankProcessTypeCode) &&
                                                  accountSummaryData.ProcessType == w.BankProcessTypeCode);

            // Pass 2 accepts a description match when the rule's process type is "" or "0". A rule
            // whose BankProcessTypeCode is null or only whitespace fails this test, and it fails
            // the non-blank tests of passes 1 and 3 too.
            if (matchedSetting == null)
                matchedSetting = settings.FirstOrDefault(w => !string.IsNullOrWhiteSpace(w.BankDescription) &&
                                      IsMatchDescription(accountSummaryData.Description, w.BankDescription) &&
                                      (w.BankProcessTypeCode == "" || w.BankProcessTypeCode == "0"));

            // Pass 3 matches on process type alone, and only for rules that leave the description
            // blank. A rule with a non-matching description is never picked here.
            if (matchedSetting == null)
                matchedSetting = settings.FirstOrDefault(w => !string.IsNullOrWhiteSpace(w.BankProcessTypeCode) &&
                                                 accountSummaryData.ProcessType == w.BankProcessTypeCode &&
                                                 string.IsNullOrWhiteSpace(w.BankDescription));

            // Pass 4 takes the first rule with neither a description nor a process type, that is,
            // the best-ranked rule that fits by account fields alone.
            if (matchedSetting == null)
                matchedSetting = settings.FirstOrDefault(w => (w.BankProcessTypeCode == "" || w.BankProcessTypeCode == "0") &&
                                                     string.IsNullOrWhiteSpace(w.BankDescription));

            // The general rules come from the original fromSlipSettings, not from
            // voucherTypeSettings. This means they are not pre-filtered by transactionVoucherType.
            // GetGeneralRule filters them by the line's own VoucherType instead.
            if (matchedSetting != null)
                return matchedSetting;
            else
                return GetGeneralRule(accountSummaryData, fromSlipSettings.Where(w => w.DetailOrGeneral == (int)RuleType.Genel).ToList());
        }

        /// <summary>
        /// Ranks the general rules it is given with the same sixteen tiers and returns the first
        /// whose TransactionVoucherType equals the line's VoucherType. It returns null when none
        /// does.
        /// </summary>
        static SlipSettings GetGeneralRule(AccountSummaryData accountSummaryData, List<SlipSettings> slipSettings)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info);
            // Same side mapping as in GetRuleSettings: only "Credit" gives "A".
            var accountSummaryDebitOrCredit = (accountSummaryData.Type ?? "") == "Credit" ? "A" : "B";

            // The tier order below repeats the detail-rule order exactly, so a change of priority
            // has to be made in both methods to keep them consistent.
            var tieredSettings = new List<SlipSettings>();

            #region Tüm Bilgiler
            // No DetailOrGeneral check is made here; the caller passes a list already limited to
            // general rules.
            tieredSettings.AddRange(slipSettings.Where(w => w.BankCode == accountSummaryData.AccountBankCode &&
                                                       w.BankAccountCode == accountSummaryData.AccountIban &&
                                                       w.DebitOrCredit == accountSummaryDebitOrCredit &&
                                                       w.CurrencyType == accountSummaryData.Currency).ToList());

            tieredSettings.AddRange(slipSettings.Where(w => w.BankCode == accountSummaryData.AccountBankCode &&
                                                       w.BankAccountCode == accountSummaryData.AccountIban &&
                                                       w.DebitOrCredit == accountSummaryDebitOrCredit &&
                                                       w.CurrencyType == "0").ToList());

            tieredSettings.AddRange(slipSettings.Where(w => w.BankCode == accountSummaryData.AccountBankCode &&
                                                       w.BankAccountCode == accountSummaryData.AccountIban &&
                                                       w.DebitOrCredit == "0" &&
                                                       w.CurrencyType == accountSummaryData.Currency).ToList());

            tieredSettings.AddRange(slipSettings.Where(w => w.BankCode == accountSummaryData.AccountBankCode &&
                                                       w.BankAccountCode == "0" &&
                                                       w.DebitOrCredit == accountSummaryDebitOrCredit &&
                                                       w.CurrencyType == accountSummaryData.Currency).ToList());

            tieredSettings.AddRange(slipSettings.Where(w => w.BankCode == "0" &&
                                                       w.BankAccountCode == accountSummaryData.AccountIban &&
                                                       w.DebitOrCredit == accountSummaryDebitOrCredit &&
                                                       w.CurrencyType == accountSummaryData.Currency).ToList());

            tieredSettings.AddRange(slipSettings.Where(w => w.BankCode == accountSummaryData.AccountBankCode &&
                                                       w.BankAccountCode == accountSummaryData.AccountIban &&
                                                       w.DebitOrCredit == "0" &&
                                                       w.CurrencyType == "0").ToList());

            tieredSettings.AddRange(slipSettings.Where(w => w.BankCode == accountSummaryData.AccountBankCode &&
                                                       w.BankAccountCode == "0" &&
                                                       w.DebitOrCredit == accountSummaryDebitOrCredit &&
                                                       w.CurrencyType == "0").ToList());

            tieredSettings.AddRange(slipSettings.Where(w => w.BankCode == accountSummaryData.AccountBankCode &&
                                                       w.BankAccountCode == "0" &&
                                                       w.DebitOrCredit == "0" &&
                                                       w.CurrencyType == accountSummaryData.Currency).ToList());

            tieredSettings.AddRange(slipSettings.Where(w => w.BankCode == "0" &&
                                                       w.BankAccountCode == accountSummaryData.AccountIban &&
                                                       w.DebitOrCredit == accountSummaryDebitOrCredit &&
                                                       w.CurrencyType == "0").ToList());

            tieredSettings.AddRange(slipSettings.Where(w => w.BankCode == "0" &&
                                                       w.BankAccountCode == accountSummaryData.AccountIban &&
                                                       w.DebitOrCredit == "0" &&
                                                       w.CurrencyType == accountSummaryData.Currency).ToList());

            tieredSettings.AddRange(slipSettings.Where(w => w.BankCode == "0" &&
                                                       w.BankAccountCode == "0" &&
                                                       w.DebitOrCredit == accountSummaryDebitOrCredit &&
                                                       w.CurrencyType == accountSummaryData.Currency).ToList());

            tieredSettings.AddRange(slipSettings.Where(w => w.BankCode == accountSummaryData.AccountBankCode &&
                                                       w.BankAccountCode == "0" &&
                                                       w.DebitOrCredit == "0" &&
                                                       w.CurrencyType == "0").ToList());

            tieredSettings.AddRange(slipSettings.Where(w => w.BankCode == "0" &&
                                                       w.BankAccountCode == accountSummaryData.AccountIban &&
                                                       w.DebitOrCredit == "0" &&
                                                       w.CurrencyType == "0").ToList());

            tieredSettings.AddRange(slipSettings.Where(w => w.BankCode == "0" &&
                                                       w.BankAccountCode == "0" &&
                                                       w.DebitOrCredit == accountSummaryDebitOrCredit &&
                                                       w.CurrencyType == "0").ToList());
            // Three-wildcard tier that keeps only the currency exact.
            tieredSettings.AddRange(slipSettings.Where(w => w.BankCode == "0" &&
                                                       w.BankAccountCode == "0" &&
                                                       w.DebitOrCredit == "0" &&
                                                       w.CurrencyType == accountSummaryData.Currency).ToList());
            // Catch-all general rule with "0" in every field.
            tieredSettings.AddRange(slipSettings.Where(w => w.BankCode == "0" &&
                                                       w.BankAccountCode == "0" &&
                                                       w.DebitOrCredit == "0" &&
                                                       w.CurrencyType == "0").ToList());


            #endregion

            // The voucher-type filter runs only after ranking, so tier order still decides among
            // rules of that type. For example, an exact-IBAN rule of another voucher type is
            // skipped in favour of a catch-all rule of the line's type.
            return tieredSettings.FirstOrDefault(w => w.TransactionVoucherType == accountSummaryData.VoucherType);

        }
        /// <summary>
        /// Returns true if any ';'-separated keyword in ruleDesc occurs anywhere in extreDesc. Both
        /// strings are lower-cased and passed through CommonHelper.ToEng before comparing, so the
        /// match ignores case. For example, the rule "havale;eft" matches the description "EFT
        /// GELEN". A null extreDesc counts as an empty description.
        /// </summary>
        private static bool IsMatchDescription(string extreDesc, string ruleDesc)
        {
            // Logs on each call, and GetRuleSettings calls this once per candidate rule inside
            // FirstOrDefault, so one lookup can write many entries.
            Log.Write("Method çağrıldı.", LogStatus.Info);
            // A null extreDesc becomes "", which only an empty keyword can match.
            extreDesc = CommonHelper.ToEng((extreDesc ?? "").ToLower());
            // ruleDesc must not be null; GetRuleSettings checks it is non-blank before calling.
            ruleDesc = CommonHelper.ToEng(ruleDesc.ToLower());
            // Keywords are not trimmed, so "havale; eft" looks for " eft" with its leading space.
            // An empty piece, as from a trailing ';', matches every description, because
            // Contains("") is always true.
            return ruleDesc.Split(';').Any(x => extreDesc.Contains(x));
        }

    }
}
