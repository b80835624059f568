/*
 * Describes one bank transaction as read from JSON: the movement itself, the counterparty, the
 * owning account, and the voucher, rule and ERP fields attached to it. Every JSON name is set per
 * property by an attribute, so C# names can differ from the wire names.
 * BankAccountTransactionsRoot and BankTransactionComposedResponse carry lists of these records.
 */
using System;
using welriDor.Common.Models.Enums;
using welriDor.Common.Utility;
using Newtonsoft.Json;

namespace welriDor.Common.Models;

public class BankAccountTransactionResponse
{
    [JsonProperty(PropertyName = "id")]
    public string Id { get; set; }

    [JsonProperty(PropertyName = "type")]
    public string Type { get; set; }

    [JsonProperty(PropertyName = "typeCode")]
    public string TypeCode { get; set; }

    [JsonProperty(PropertyName = "transactionType")]
    public string TransactionType { get; set; }

    /// <summary>
    /// Amount is a plain double, so a record without amount reads as 0, while Balance and
    /// NetBalance are nullable decimals that stay null when absent.
    /// </summary>
    [JsonProperty(PropertyName = "amount")]
    public double Amount { get; set; }

    [JsonProperty(PropertyName = "balance")]
    public decimal? Balance { get; set; }

    [JsonProperty(PropertyName = "description")]
    public string Description { get; set; }

    /// <summary>
    /// Time is read and written through TimezonelessDateTimeConverter rather than Newtonsoft's
    /// default date handling, unlike the Time property of Data.
    /// </summary>
    [JsonProperty(PropertyName = "time")]
    [JsonConverter(typeof(TimezonelessDateTimeConverter))]
    public DateTime Time { get; set; }

    [JsonProperty(PropertyName = "netBalance")]
    public decimal? NetBalance { get; set; }

    [JsonProperty(PropertyName = "currencyCode")]
    public string CurrencyCode { get; set; }

    [JsonProperty(PropertyName = "operationGroup")]
    public string OperationGroup { get; set; }

    [JsonProperty(PropertyName = "oppositeIban")]
    public string OppositeIban { get; set; }

    [JsonProperty(PropertyName = "oppositeBankCode")]
    public string OppositeBankCode { get; set; }

    [JsonProperty(PropertyName = "oppositeBranchCode")]
    public string OppositeBranchCode { get; set; }

    [JsonProperty(PropertyName = "oppositeAccountNumber")]
    public string OppositeAccountNumber { get; set; }

    [JsonProperty(PropertyName = "oppositeAccountTitle")]
    public string OppositeAccountTitle { get; set; }

    [JsonProperty(PropertyName = "oppositeIdOrTaxNumber")]
    public string OppositeIdOrTaxNumber { get; set; }

    [JsonProperty(PropertyName = "slipNumber")]
    public string SlipNumber { get; set; }

    [JsonProperty(PropertyName = "transactionVoucherType")]
    public Enums.TransactionVoucherType TransactionVoucherType { get; set; }

    /// <summary>
    /// A second voucher type held beside TransactionVoucherType; both use the same enum and are
    /// read independently of each other.
    /// </summary>
    [JsonProperty(PropertyName = "transactionOldVoucherType")]
    public Enums.TransactionVoucherType TransactionOldVoucherType { get; set; }

    [JsonProperty(PropertyName = "chequePnoteNumber")]
    public string ChequePnoteNumber { get; set; }

    [JsonProperty(PropertyName = "documentNumber")]
    public string DocumentNumber { get; set; }

    [JsonProperty(PropertyName = "integrationDefinitionId")]
    public string IntegrationDefinitionId { get; set; }

    [JsonProperty(PropertyName = "accountBankName")]
    public string AccountBankName { get; set; }

    [JsonProperty(PropertyName = "accountId")]
    public string AccountId { get; set; }

    [JsonProperty(PropertyName = "accountNumber")]
    public string AccountNumber { get; set; }

    [JsonProperty(PropertyName = "accountBankCode")]
    public string AccountBankCode { get; set; }

    [JsonProperty(PropertyName = "accountIban")]
    public string AccountIban { get; set; }

    [JsonProperty(PropertyName = "accountCurrency")]
    public string AccountCurrency { get; set; }

    /// <summary>
    /// RuleId is a non-nullable int, so a record without ruleId keeps 0.
    /// </summary>
    [JsonProperty(PropertyName = "ruleId")]
    public int RuleId { get; set; }

    [JsonProperty(PropertyName = "tableId")]
    public string TableId { get; set; }

    [JsonProperty(PropertyName = "paymentNo")]
    public string PaymentNo { get; set; }

    /// <summary>
    /// The C# name starts in lowercase but still maps to isPayment; as a bool it reads false when
    /// the JSON omits it.
    /// </summary>
    [JsonProperty(PropertyName = "isPayment")]
    public bool isPayment { get; set; }
    [JsonProperty(PropertyName = "erpFicheNo")]
    public string ErpFicheNo { get; set; }
}
