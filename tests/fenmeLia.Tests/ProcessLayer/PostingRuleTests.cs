/*
 * Tests how GetRuleSettings chooses one posting rule for a statement line from a list of
 * SlipSettings. The first test uses a rule from the cloud's firm settings, and the others use
 * hand-built lists that show which fields outrank which. Line builds a credit HavaleEft line at
 * bank 0901 with a fixed account and TL currency. Rule builds a detailed HavaleEft rule whose
 * bank, account, side and currency default to "0", which these tests treat as matching anything.
 */
using System.Collections.Generic;
using fenmeLia.Models;
using fenmeLia.Process;
using welriDor.Common.Models;
using welriDor.Common.Models.Enums;
using welriDor.Common.Services;
using Xunit;

namespace fenmeLia.Tests.ProcessLayer
{
    /// <summary>
    /// The posting rule AccountSummary picks for a statement line when its slip type changes
    /// (GetRuleSettings over the firm's SlipSettings).
    /// </summary>
    [Collection("CloudService")]
    public class PostingRuleTests : ProcessTest
    {
        private static DorlevelAccountSummaryData Line(string description = "GELEN HAVALE", string processType = "HVL") => new DorlevelAccountSummaryData
        {
            AccountBankCode = "0901", AccountIban = "1001-2003001", Type = "Credit", Currency = "TL",
            Description = description, ProcessType = processType, VoucherType = (int)TransactionVoucherType.HavaleEft
        };

        private static SlipSettings Rule(int id, string bank = "0", string account = "0", string side = "0", string currency = "0",
            string keywords = "", string processType = "", int detailOrGeneral = (int)RuleType.Detay,
            TransactionVoucherType type = TransactionVoucherType.HavaleEft) => new SlipSettings
        {
            Id = id, BankCode = bank, BankAccountCode = account, DebitOrCredit = side, CurrencyType = currency,
            BankDescription = keywords, BankProcessTypeCode = processType, DetailOrGeneral = detailOrGeneral,
            TransactionVoucherType = (int)type
        };

        [Fact]
        public void The_firms_rule_for_the_line_is_picked_from_the_cloud_settings()
        {
            // GetAllSettings is waited on with .Result, so the test blocks until the cloud
            // answers; rule 1, with customer 120.01.002, is the one the firm settings give for
            // this description.
            var firmSettings = FintechEhoCloudService.GetAllSettings().Result.FirmSettings;

            var rule = ProcessHelper.GetRuleSettings(firmSettings.SlipSettings, Line("AKDENIZ BANKASI TL HAVALE"), TransactionVoucherType.HavaleEft);

            Assert.Equal(1, rule.Id);
            Assert.Equal("120.01.002", rule.ErpCustomerCode);
        }

        [Fact]
        public void A_more_exact_detailed_rule_wins_over_a_wider_one_whatever_their_order()
        {
            // Line is a credit line, so rule 5, with side 'B', is out even though it names every
            // field. Of the rest, rule 4 (account, side, currency) beats rule 3 (bank, side) and
            // rule 2 (currency).
            var rules = new List<SlipSettings>
            {
                Rule(1),
                Rule(2, currency: "TL"),
                Rule(3, bank: "0901", side: "A"),
                Rule(4, account: "1001-2003001", side: "A", currency: "TL"),
                Rule(5, bank: "0901", account: "1001-2003001", side: "B", currency: "TL"),
            };

            Assert.Equal(4, ProcessHelper.GetRuleSettings(rules, Line(), TransactionVoucherType.HavaleEft).Id);
            // Rule 6 (bank, side, currency), though added last, then beats rule 4, so list
            // position does not decide.
            rules.Add(Rule(6, bank: "0901", side: "A", currency: "TL"));
            Assert.Equal(6, ProcessHelper.GetRuleSettings(rules, Line(), TransactionVoucherType.HavaleEft).Id);
        }

        [Fact]
        public void Keywords_and_process_type_outrank_the_tiers()
        {
            var rules = new List<SlipSettings>
            {
                Rule(1, "0901", "1001-2003001", "A", "TL"),
                Rule(2, processType: "HVL"),
                Rule(3, keywords: "kira;ödeme"),
                Rule(4, keywords: "ödeme", processType: "HVL"),
                Rule(5, keywords: "ödeme", processType: "EFT"),
            };

            // For KİRA ÖDEMESİ with process type HVL, rule 4 matches both a keyword and the
            // process type. It beats rule 3 (keyword only), rule 2 (type only) and rule 1 (every
            // tier field); rule 5 needs EFT.
            Assert.Equal(4, ProcessHelper.GetRuleSettings(rules, Line("KİRA ÖDEMESİ"), TransactionVoucherType.HavaleEft).Id);
            // Process type XX rules out rules 2, 4 and 5. The plain-letter KIRA ODEMESI still
            // matches rule 3's ';'-separated keywords, which outrank rule 1.
            Assert.Equal(3, ProcessHelper.GetRuleSettings(rules, Line("KIRA ODEMESI", "XX"), TransactionVoucherType.HavaleEft).Id);
            Assert.Equal(2, ProcessHelper.GetRuleSettings(rules, Line("GELEN HAVALE"), TransactionVoucherType.HavaleEft).Id);
            // A null description is handled like one with no keyword, which leaves the
            // process-type rule 2.
            Assert.Equal(2, ProcessHelper.GetRuleSettings(rules, Line(null), TransactionVoucherType.HavaleEft).Id);
            // With no keyword and no process type matching, the tier rule 1 is taken.
            Assert.Equal(1, ProcessHelper.GetRuleSettings(rules, Line("GELEN HAVALE", "XX"), TransactionVoucherType.HavaleEft).Id);
        }

        [Fact]
        public void Without_a_detailed_rule_of_the_type_the_general_rule_of_the_lines_voucher_type_is_taken()
        {
            var rules = new List<SlipSettings>
            {
                Rule(1, type: TransactionVoucherType.Transfer),
                Rule(2, bank: "0901", detailOrGeneral: (int)RuleType.Genel, type: TransactionVoucherType.Transfer),
                Rule(3, detailOrGeneral: (int)RuleType.Genel),
                Rule(4, side: "B", detailOrGeneral: (int)RuleType.Genel),
            };

            // Rule 1 is detailed but for Transfer, so the general rules decide. Rule 2 is general
            // but also for Transfer, and rule 4 wants side 'B' against a credit line, which leaves
            // rule 3.
            Assert.Equal(3, ProcessHelper.GetRuleSettings(rules, Line(), TransactionVoucherType.HavaleEft).Id);
            // With only Transfer rules, or no rules at all, the result is null rather than some
            // fallback.
            Assert.Null(ProcessHelper.GetRuleSettings(rules.GetRange(0, 2), Line(), TransactionVoucherType.HavaleEft));
            Assert.Null(ProcessHelper.GetRuleSettings(new List<SlipSettings>(), Line(), TransactionVoucherType.HavaleEft));
        }
    }
}
