/*
 * Maps one transaction record from JSON using the same property names as
 * BankAccountTransactionResponse, but with fewer fields: it has no old voucher type, table id,
 * payment number, payment flag or ERP fiche number. Values are filled by Newtonsoft through the
 * JsonProperty names, and any JSON field without a matching property is not kept.
 */
using System;
using Newtonsoft.Json;

namespace welriDor.Common.Models;

public class Data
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
    /// Amount is a non-nullable double, so a record without amount reads as 0, whereas Balance and
    /// NetBalance are nullable decimals that stay null when absent.
    /// </summary>
    [JsonProperty(PropertyName = "amount")]
    public double Amount { get; set; }

    [JsonProperty(PropertyName = "balance")]
    public decimal? Balance { get; set; }

    [JsonProperty(PropertyName = "description")]
    public string Description { get; set; }

    /// <summary>
    /// Time has no custom converter, so Newtonsoft's default date parsing applies here, unlike the
    /// Time property of BankAccountTransactionResponse.
    /// </summary>
    [JsonProperty(PropertyName = "time")]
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

    /// <summary>
    /// Deserialized into the same voucher type enum used by BankAccountTransactionResponse.
    /// </summary>
    [JsonProperty(PropertyName = "transactionVoucherType")]
    public Enums.TransactionVoucherType TransactionVoucherType { get; set; }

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
}
