/*
 * Describes one bank account transaction row as shown and exported: raw bank data (date, amount,
 * counterparty, account), ERP mapping codes, voucher type and status. Most properties are plain
 * storage. A few read-only ones derive display text from others: FicheType from VoucherType,
 * DebitOrCredit from Type, and the formatted amount and balance strings from Amount, Balance and
 * Currency. The DisplayName attributes hold the Turkish column captions, and several captions
 * repeat across properties.
 */
using welriDor.Common.Models.Enums;
using welriDor.Common.Utility;
using System;
using System.ComponentModel;
using System.Globalization;

namespace welriDor.Common.Models
{
    public class AccountSummaryData
    {
        [DisplayName("Tarih")]
        public DateTime Date { get; set; }

        [DisplayName("Saat")]
        public string Time { get; set; }

        [DisplayName("Açıklama")]
        public string Description { get; set; }

        [DisplayName("İşlem Tipi")]
        public string ProcessType { get; set; }

        /// <summary>
        /// Stored as a double; StringAmount and ExportAmount format it, and it shares the "Tutar"
        /// caption with both of them.
        /// </summary>
        [DisplayName("Tutar")]
        public double Amount { get; set; }

        /// <summary>
        /// Shares the "İşlem Tipi" caption with ProcessType.
        /// </summary>
        [DisplayName("İşlem Tipi")]
        public string TransactionCode { get; set; }

        [DisplayName("Karşı Hesap Banka-Şube Kodu")]
        public string ReceiverBankBranchCode { get; set; }

        [DisplayName("Karşı Hesap No/IBAN")]
        public string ReceiverAccountIban { get; set; }

        [DisplayName("ERP Banka Hesap Kodu")]
        public string ErpBankCode { get; set; }

        [DisplayName("ERP Banka Hesap Adı")]
        public string ErpBankAccountName { get; set; }

        [DisplayName("ERP Cari Hesap Kodu")]
        public string ErpCustomerCode { get; set; }

        [DisplayName("ERP Cari Hesap Ünvanı")]
        public string ErpCustomerName { get; set; }

        [DisplayName("ERP Banka Muhasebe Kodu")]
        public string ErpBankAccountingCode { get; set; }

        [DisplayName("ERP Muhasebe Kodu")]
        public string AccountingCode { get; set; }

        [DisplayName("ERP Kredi Kartı No")]
        public string ErpCreditCardTranNo { get; set; }

        [DisplayName("ERP Çek/Senet No")]
        public string ErpCheckBillNo { get; set; }

        [DisplayName("Fiş Türü")]
        public string FicheType
        {
            // Casts the stored int to TransactionVoucherType and returns its text through the
            // GetDescription extension; the cast itself does not check that the int names a
            // defined member.
            get => ((TransactionVoucherType)this.VoucherType).GetDescription();
        }

        [DisplayName("Genel Açıklama")]
        public string GeneralExplanation { get; set; }

        [DisplayName("Durum")]
        public string Status { get; set; }

        [DisplayName("ERP Fiş No")]
        public string ErpFicheNo { get; set; }

        [DisplayName("Para Birimi")]
        public string Currency { get; set; }

        [DisplayName("Döviz Kuru")]
        public double? CurrencyRate { get; set; }

        public bool BankCodeManual { get; set; }

        public bool CustomerCodeManual { get; set; }

        public bool CreditCardNoManual { get; set; }

        public bool ErpBankAccountingCodeManual { get; set; }

        public string DebitOrCredit
        {
            // Only the exact, case-sensitive value "Credit" yields "A"; null, "Debit", "credit" or
            // any other text yields "B".
            get => (this.Type ?? "") == "Credit" ? "A" : "B";
        }

        public string DebtorIban { get; set; }
        public string ReceiverIban { get; set; }

        public string UniqueId { get; set; }

        public string TableId { get; set; }

        public string ReceiverBankCode { get; set; }

        public string ReceiverBranchCode { get; set; }

        public string ReceiverAccountNo { get; set; }

        public string TransactionDateTime { get; set; }

        /// <summary>
        /// Raw int behind FicheType; nothing in this class sets HasVoucherTypeChanged when this
        /// value changes.
        /// </summary>
        public int VoucherType { get; set; }

        /// <summary>
        /// Within this class, read only by DebitOrCredit.
        /// </summary>
        public string Type { get; set; }

        [DisplayName("Tutar")]
        public string StringAmount
        {
            get
            {
                // Uses "#,##0.00" with a dot as group separator and a comma as decimal separator,
                // whatever the machine culture. Amount 1234567.5 with Currency "TRY" gives
                // "1.234.567,50 TRY", and -1500 gives "-1.500,00 TRY". A null Currency still
                // leaves the trailing space.
                return this.Amount.ToString("#,##0.00", new NumberFormatInfo { NumberDecimalSeparator = ",", NumberGroupSeparator = "." }) + " " + this.Currency;
            }
        }

        [DisplayName("Tutar")]
        public string ExportAmount
        {
            get
            {
                // Same number format as StringAmount but without the currency, so 1234567.5 gives
                // "1.234.567,50".
                return this.Amount.ToString("#,##0.00", new NumberFormatInfo { NumberDecimalSeparator = ",", NumberGroupSeparator = "." }) ?? "";
            }
        }

        [DisplayName("Güncel Bakiye")]
        public string StringBalance
        {
            get
            {
                // Empty string when Balance is null; otherwise the StringAmount format is applied
                // to the decimal Balance, with Currency appended.
                return this.Balance.HasValue ? this.Balance.Value.ToString("#,##0.00", new NumberFormatInfo { NumberDecimalSeparator = ",", NumberGroupSeparator = "." }) + " " + this.Currency : "";
            }
        }

        public string MissingField { get; set; }

        public bool HasVoucherTypeChanged { get; set; }

        [DisplayName("ERP Kredi Kartı No")]
        public string ErpCreditCardNo { get; set; }

        [DisplayName("İşlem Durumu")]
        public string TransactionResult { get; set; }

        [DisplayName("Proje Kodu")]
        public string ProjectCode { get; set; }

        public int SelectedIndex { get; set; }

        [DisplayName("Erp Kasa Kodu")]
        public string ErpSafeDepositCode { get; set; }

        /// <summary>
        /// Nullable decimal, unlike the double Amount; when it is null, StringBalance shows an
        /// empty string rather than zero.
        /// </summary>
        [DisplayName("Güncel Bakiye")]
        public decimal? Balance { get; set; }

        [DisplayName("Dekont No")]
        public string DekontNo { get; set; }

        public string BankDekontNo { get; set; }

        public bool IsNonTransferable { get; set; }


        [DisplayName("Banka")]
        public string AccountBankName { get; set; }
        [DisplayName("Hesap No/Iban")]
        public string AccountIban { get; set; }
        public string AccountId { get; set; }

        public string AccountNumber { get; set; }
        public string AccountBankCode { get; set; }
        public string AccountBankId { get; set; }
        public string AccountCurrency { get; set; }

        [DisplayName("TransactionSlipSettings")]
        public SlipSettings TransactionSlipSettings { get; set; }

        [DisplayName("Karşı Hesap Döviz Kuru")]
        public double? OppositeCurrAmount { get; set; }

        [DisplayName("Karşı Hesap Para Birimi")]
        public string OppositeCurr { get; set; }

        public int OppositeCurrType { get; set; }

        [DisplayName("Karşı Hesap VKN/TCKN")]
        public string OppositeIdOrTaxNumber { get; set; }

        [DisplayName("Özel Kod")]
        public string SpeCode { get; set; }
    }
}
