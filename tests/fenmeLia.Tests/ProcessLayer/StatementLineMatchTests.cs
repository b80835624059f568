/*
 * Tests the ProcessHelper matchers that fill in a statement line's ERP codes from the seeded
 * cards. They cover checking the statement account and finding its bank account code and bank.
 * They also cover finding the opposite bank account and the customer from IBAN, account number,
 * tax numbers or description, and reading the accounting code, the plasiyer and cheques or notes.
 * The constants hold seeded IBANs used throughout. Most cases pair a hit with the currency, bank
 * or voucher type that turns it into a miss.
 */
using System;
using System.Linq;
using fenmeLia.Process;
using NetOpenX50;
using welriDor.Common.Models.Enums;
using Xunit;

namespace fenmeLia.Tests.ProcessLayer
{
    /// <summary>
    /// The ERP codes AccountSummary fills in for a bank statement line (BindDataToTable, the slip type
    /// changes, CheckBillForm), over erp-schema.sql's seed cards.
    /// </summary>
    [Collection("CloudService")]
    public class StatementLineMatchTests : ProcessTest
    {
        private const string TlIban = "TR850001000000000012345678";   // BH-TL-01 at BNK01 (TCMB 0010)
        private const string UsdIban = "TR580001000000000012345679";  // BH-USD-01 at BNK01
        private const string OtherBankIban = "TR760006200000000098765432"; // BH-TL-02 at BNK02 (TCMB 0062)

        [Fact]
        public void The_statement_account_is_checked_by_iban_and_by_account_number()
        {
            // An account is found either by its account number or by its IBAN, each checked
            // together with the currency.
            Assert.True(ProcessHelper.ControlAccountNo("12345678", "TL"));
            Assert.True(ProcessHelper.ControlIban(TlIban, "TL"));
        }

        [Fact]
        public void The_account_check_keeps_to_the_currency_and_leaves_out_locked_accounts()
        {
            Assert.True(ProcessHelper.ControlIban(UsdIban, "USD"));
            // The USD account is found only for USD, and the TL account number 12345678 is not
            // found in USD.
            Assert.False(ProcessHelper.ControlIban(UsdIban, "TL"));
            Assert.True(ProcessHelper.ControlAccountNo("12345679", "USD"));
            Assert.False(ProcessHelper.ControlAccountNo("12345678", "USD"));
            Assert.False(ProcessHelper.ControlIban("TR960001000000000011112222", "TL")); // BH-TL-99, KILIT E
            // An unknown currency code throws InvalidOperationException instead of returning
            // false.
            Assert.Throws<InvalidOperationException>(() => ProcessHelper.ControlIban(TlIban, "XYZ"));
        }

        [Fact]
        public void The_statement_accounts_bank_account_code_and_bank_are_matched()
        {
            // One call gives both the bank account code and its bank's code.
            var netHes = ProcessHelper.GetMatchedNetHesCodeByIbanOrAccountNo(UsdIban, "12345679", "USD");

            Assert.Equal("BH-USD-01", netHes.NetHesCode);
            Assert.Equal("BNK01", netHes.NetBankCode);
        }

        [Fact]
        public void The_bank_account_code_match_takes_the_iban_or_the_account_number()
        {
            // An IBAN that matches nothing still finds BH-TL-02 through its account number, and a
            // null IBAN is allowed when an account number is given.
            Assert.Equal("BH-TL-02", ProcessHelper.GetMatchedNetHesCodeByIbanOrAccountNo("TR000000000000000000000009", "98765432", "TL").NetHesCode);
            Assert.Equal("BH-TL-01", ProcessHelper.GetMatchedNetHesCodeByIbanOrAccountNo(null, "12345678", "TL").NetHesCode);
            // A currency mismatch returns a result whose NetHesCode is null, so callers get an
            // object back, not null.
            Assert.Null(ProcessHelper.GetMatchedNetHesCodeByIbanOrAccountNo(TlIban, null, "USD").NetHesCode);
        }

        [Fact]
        public void The_opposite_bank_account_of_an_eft_is_matched_among_the_other_banks()
        {
            // For an EFT the last two arguments give the statement's own account and bank.
            // OtherBankIban is at BNK02, outside BNK01, so it matches.
            Assert.Equal("BH-TL-02", ProcessHelper.GetMatchedBankCodeByIbanOrAccountNo(OtherBankIban, "98765432", "TL", "", TransactionVoucherType.HavaleEft, "BH-TL-01", "BNK01"));
        }

        [Fact]
        public void An_eft_skips_the_own_bank_and_a_transfer_keeps_to_it()
        {
            // The result follows the bank argument. TlIban is at BNK01, so an EFT from BNK01 finds
            // nothing, while a transfer, which keeps to BNK01, finds BH-TL-01 and misses the BNK02
            // account.
            Assert.Null(ProcessHelper.GetMatchedBankCodeByIbanOrAccountNo(TlIban, null, "TL", "", TransactionVoucherType.HavaleEft, "BH-TL-02", "BNK01"));
            Assert.Equal("BH-TL-01", ProcessHelper.GetMatchedBankCodeByIbanOrAccountNo(TlIban, null, "TL", "", TransactionVoucherType.Transfer, "BH-TL-02", "BNK01"));
            Assert.Null(ProcessHelper.GetMatchedBankCodeByIbanOrAccountNo(OtherBankIban, null, "TL", "", TransactionVoucherType.Transfer, "BH-TL-01", "BNK01"));
        }

        [Fact]
        public void An_unmatched_opposite_account_is_looked_for_in_the_description()
        {
            // This IBAN is well formed but unknown, so the description is searched. The spaced
            // IBAN inside it matches BH-TL-02 on an EFT, even with an empty bank argument.
            const string unknownIban = "TR110001000000000000000001";
            const string description = "GELEN EFT TR76 0006 2000 0000 0098 7654 32";

            Assert.Equal("BH-TL-02", ProcessHelper.GetMatchedBankCodeByIbanOrAccountNo(unknownIban, null, "TL", description, TransactionVoucherType.HavaleEft, "BH-TL-01", ""));
            // A transfer looks only at the statement bank's accounts: BH-TL-02 is at another bank.
            Assert.Null(ProcessHelper.GetMatchedBankCodeByIbanOrAccountNo(unknownIban, null, "TL", description, TransactionVoucherType.Transfer, "BH-TL-01", ""));
            // Neither a valid IBAN nor an account number: no description search either.
            Assert.Null(ProcessHelper.GetMatchedBankCodeByIbanOrAccountNo("TR76****5432", null, "TL", description, TransactionVoucherType.HavaleEft, "BH-TL-01", ""));
        }

        [Fact]
        public void The_customer_is_matched_by_the_opposite_iban()
        {
            // The opposite IBAN and account number lead directly to customer 120.01.001.
            Assert.Equal("120.01.001", ProcessHelper.GetMatchedCustomerCodeByIbanOrAccountNo("TR550006700000000055501001", "55501001", "", "HAVALE", TransactionVoucherType.HavaleEft));
        }

        [Fact]
        public void Without_a_known_account_the_customer_is_matched_by_tckn_vkn_or_description_except_on_a_transfer()
        {
            // A transfer still matches by account number, here the second account of 320.01.001.
            // It does not match by tax number or description, as the last case shows.
            Assert.Equal("320.01.001", ProcessHelper.GetMatchedCustomerCodeByIbanOrAccountNo(null, "88804005", "", "", TransactionVoucherType.Transfer));
            // With no account given, the 11-digit number in the third argument finds 120.01.003,
            // and on a cheque the 10-digit one finds 120.01.002.
            Assert.Equal("120.01.003", ProcessHelper.GetMatchedCustomerCodeByIbanOrAccountNo(null, null, "12345678901", "", TransactionVoucherType.HavaleEft));
            Assert.Equal("120.01.002", ProcessHelper.GetMatchedCustomerCodeByIbanOrAccountNo(null, null, "9876543210", "", TransactionVoucherType.Check));
            // An unknown IBAN falls back to the description, where VKN 1111111111 finds
            // 320.01.001.
            Assert.Equal("320.01.001", ProcessHelper.GetMatchedCustomerCodeByIbanOrAccountNo("TR110001000000000000000001", null, "", "FATURA ODEMESI VKN 1111111111", TransactionVoucherType.Bill));
            // The name in another case and with Turkish letters, in the plug-in's Turkish culture.
            Assert.Equal("120.01.003", ProcessHelper.GetMatchedCustomerCodeByIbanOrAccountNo("TR110001000000000000000001", null, "", "Gelen havale Ahmet Yılmaz", TransactionVoucherType.HavaleEft));
            // On a transfer neither the tax number nor the description is used, so the result is
            // null.
            Assert.Null(ProcessHelper.GetMatchedCustomerCodeByIbanOrAccountNo(null, null, "9876543210", "FATURA ODEMESI VKN 1111111111", TransactionVoucherType.Transfer));
        }

        [Fact]
        public void The_accounting_code_of_a_bank_account_is_matched_in_its_currency()
        {
            // The IBAN and currency are enough, as the USD case with a null account number shows.
            // A currency mismatch gives an empty string, unlike the null NetHesCode above.
            Assert.Equal("102.01.001", ProcessHelper.GetMatchedAccountingCode(TlIban, "12345678", "TL"));
            Assert.Equal("102.01.002", ProcessHelper.GetMatchedAccountingCode(UsdIban, null, "USD"));
            Assert.Equal("", ProcessHelper.GetMatchedAccountingCode(TlIban, null, "USD"));
        }

        [Fact]
        public void The_plasiyer_comes_from_the_customer_card()
        {
            Assert.Equal("P02", ProcessHelper.GetPlasiyerCodeFromCurrentAccount("120.01.002"));
            // An unknown customer gives an empty string rather than null.
            Assert.Equal("", ProcessHelper.GetPlasiyerCodeFromCurrentAccount("999.99.999"));
        }

        [Fact]
        public void Cheques_and_notes_are_found_by_the_description_and_listed_by_kind()
        {
            // The description holds serial A123456, which finds MC0001 among csMCEK items.
            // GetCheckBills with a null serial and an empty number lists the whole kind, including
            // the giver 120.01.001, amount 5000 and currency TL.
            var byDescription = ProcessHelper.GetErpChecksByDescription("CEK TAHSILATI SERI A123456", TCekSenType.csMCEK);
            var listed = ProcessHelper.GetCheckBills(TCekSenType.csMCEK, null, "");

            Assert.Equal("MC0001", Assert.Single(byDescription).CheckBillNo);
            var cheque = listed.Single(c => c.CheckBillNo == "MC0001");
            Assert.Equal("120.01.001", cheque.ScVerenK);
            Assert.Equal(5000, cheque.DovTutar);
            Assert.Equal("TL", cheque.DovCinsi);
        }

        [Fact]
        public void A_cheque_or_note_is_looked_for_among_its_own_kind_where_that_kind_is_kept()
        {
            // The same description finds nothing among csBCEK items, while B654321 finds BC0001
            // there.
            Assert.Empty(ProcessHelper.GetErpChecksByDescription("CEK TAHSILATI SERI A123456", TCekSenType.csBCEK));
            Assert.Equal("BC0001", Assert.Single(ProcessHelper.GetErpChecksByDescription("ODEME B654321", TCekSenType.csBCEK)).CheckBillNo);
            // Listing csMSEN includes its own MS0001 but not the csMCEK item MC0001.
            var notes = ProcessHelper.GetCheckBills(TCekSenType.csMSEN).Select(c => c.CheckBillNo).ToList();
            Assert.Contains("MS0001", notes);
            Assert.DoesNotContain("MC0001", notes);
            // The third argument narrows the list to one number and the second to a serial.
            // B654321 belongs to a csBCEK item, so the csMCEK list for it is empty.
            Assert.Equal("BS0001", Assert.Single(ProcessHelper.GetCheckBills(TCekSenType.csBSEN, null, "BS0001")).CheckBillNo);
            Assert.Empty(ProcessHelper.GetCheckBills(TCekSenType.csMCEK, "B654321"));
        }
    }
}
