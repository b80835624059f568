/*
 * Holds the posting settings for one bank slip rule: a bank, bank account and process type code,
 * the ERP bank, customer and accounting codes to use, and many optional organisation codes and
 * behaviour flags. FirmSettings carries a list of these, and ExcelResponseServerInfo carries a
 * single one. Workplace, Department, Factory, Warehouse, BankProcTypeId, DetailOrGeneral and
 * RowKey are nullable ints, so an unset value stays distinct from zero.
 */
namespace welriDor.Common.Models;

public class SlipSettings
{
    public int Id { get; set; }

    public string BankCode { get; set; }

    public string BankAccountCode { get; set; }

    public string BankDescription { get; set; }

    public string BankProcessTypeCode { get; set; }

    public string ErpBankCode { get; set; }

    public string ErpCustomerCode { get; set; }

    public int FirmUniqueId { get; set; }

    /// <summary>
    /// Stored as a plain int, unlike the enum used on transaction responses, so values are not
    /// checked against that enum in this class.
    /// </summary>
    public int TransactionVoucherType { get; set; }

    public string ReceiptSerialNo { get; set; }

    public string ErpBankAccountingCode { get; set; }

    public string AccountingCode { get; set; }

    public string AccountingReferenceCode { get; set; }

    public string PlasiyerCode { get; set; }

    public string ProjectCode { get; set; }

    public string SpeCode { get; set; }

    public string TransactionSpeCode { get; set; }

    public string CreditCardNo { get; set; }

    public int? Workplace { get; set; }

    public int? Department { get; set; }

    public int? Factory { get; set; }

    public int? Warehouse { get; set; }

    public string SalesmanCode { get; set; }

    public string OhpCode { get; set; }

    /// <summary>
    /// Nullable, so a slip can have no process type id at all; a set value is compared with nothing
    /// in this class.
    /// </summary>
    public int? BankProcTypeId { get; set; }

    public string RecievedServiceInvoiceCard { get; set; }

    public string GivenServiceInvoiceCard { get; set; }

    public string SafeDepositCard { get; set; }

    public string AuthCode { get; set; }

    public string TradeCode { get; set; }

    public string Description { get; set; }

    /// <summary>
    /// These behaviour flags are plain bools, so each is false unless the source data sets it.
    /// </summary>
    public bool IsProjectCodeFromCurrentAccount { get; set; }

    public bool IsCheckBillControlEnable { get; set; }

    public bool IsCreateInvoiceWithExceptionCode { get; set; }

    public bool IsPlasiyerCodeFromCurrentAccount { get; set; }

    public bool IsCurrencyReport { get; set; }

    public bool IsPassDescriptionFromBank { get; set; }

    public bool IsEDefterDocDetail { get; set; }

    public bool IsCreatePaymentCheckEnabled { get; set; }

    public string CustomerOrBankDescription { get; set; }


    public string PerDiemDescription { get; set; }

    public string DebitOrCredit { get; set; }

    public string CurrencyType { get; set; }

    /// <summary>
    /// IsFromExcel is false by default, and RowKey stays null until a caller sets it.
    /// </summary>
    public bool IsFromExcel { get; set; }

    public int? DetailOrGeneral { get; set; }

    public string RecievedAuthCard { get; set; }

    public string GivenAuthCard { get; set; }

    public string AuthCodeServiceInvoice { get; set; }

    public string CariReportCodeOne { get; set; }

    public string CariReportCodeTwo { get; set; }

    public int? RowKey { get; set; }

    public bool IsAddOhpCodeForBothEnabled { get; set; }

    public string ReceiverIban { get; set; }

    public string ReceiverTckn { get; set; }

    public bool IsCurrentCardSalesPerson { get; set; }

    public bool IsCurrentTransferable { get; set; }
}
