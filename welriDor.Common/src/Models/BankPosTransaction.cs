/*
 * Carries one POS transaction with its dates, amounts, installment and terminal details, and the
 * ERP posting codes used for it. Amounts are kept as text, and five read-only properties derive an
 * A or B marker for each amount from that text alone.
 */
using System;

namespace welriDor.Common.Models;

public class BankPosTransaction
{
    public string posTransactionId { get; set; }

    public DateTime transactionDate { get; set; }

    public DateTime historyOfValor { get; set; }

    /// <summary>
    /// Amounts arrive as strings and are never parsed to numbers here; the marker properties only
    /// inspect their characters.
    /// </summary>
    public string grossAmount { get; set; }

    public string netAmount { get; set; }

    public string commissionAmount { get; set; }

    public string contributionAmount { get; set; }

    public string serviceCommissionAmount { get; set; }

    public string installmentOrderNumber { get; set; }

    public string installmentsCount { get; set; }

    public string ftpName { get; set; }

    public string ftpBank { get; set; }

    public string posNumber { get; set; }

    public string merchantNumber { get; set; }

    public string confirmationNumber { get; set; }

    public string batchNo { get; set; }

    public int transmissionType { get; set; }

    public int voucherTransferType { get; set; }

    public int processOrHistoryDateType { get; set; }

    public string erpBankCode { get; set; }

    public string erpBankCodeForPos { get; set; }

    public string erpCustomerCode { get; set; }

    public string accountingCode { get; set; }

    public string receiptSerialNo { get; set; }

    public string projectCode { get; set; }

    public string plasiyerCode { get; set; }

    public string accountingReferenceCode { get; set; }

    public string ohpCode { get; set; }

    public string workplace { get; set; }

    public string department { get; set; }

    public string authCode { get; set; }

    public string currency { get; set; }

    public string nameSurName { get; set; }

    public string memberMerchantInfo { get; set; }

    /// <summary>
    /// Returns B when the text contains a minus sign anywhere and A otherwise, including for null,
    /// empty or blank text. Example: "-125.40" gives B, "125.40" gives A, null gives A. The same
    /// rule is repeated for the net, commission, contribution and service commission amounts below.
    /// </summary>
    public string grossAmountDebitOrCredit =>
        !string.IsNullOrWhiteSpace(grossAmount) ? (grossAmount.Contains("-") ? "B" : "A") : "A";

    public string netAmountDebitOrCredit =>
        !string.IsNullOrWhiteSpace(netAmount) ? (netAmount.Contains("-") ? "B" : "A") : "A";

    public string commissionAmountDebitOrCredit =>
        !string.IsNullOrWhiteSpace(commissionAmount) ? (commissionAmount.Contains("-") ? "B" : "A") : "A";

    public string contributionAmountDebitOrCredit =>
        !string.IsNullOrWhiteSpace(contributionAmount) ? (contributionAmount.Contains("-") ? "B" : "A") : "A";

    public string serviceCommissionAmountDebitOrCredit =>
        !string.IsNullOrWhiteSpace(serviceCommissionAmount)
            ? (serviceCommissionAmount.Contains("-") ? "B" : "A")
            : "A";

    public bool createCollectionReceipt { get; set; }
}
