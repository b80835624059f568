/*
 * Builds the query for a bank account's transactions. The parameterized constructor copies the
 * account identity and token fields from an AccountInformation and fills in a short date window
 * when no dates are given. JSON names are fixed per property by attributes, and IdmToken and
 * TenantId are marked JsonIgnore, so they stay on the object but are left out of the serialized
 * body.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace welriDor.Common.Models;

public class BankAccountTransactionRequest
{
    /// <summary>
    /// Leaves the dates, account fields and tokens null; only the sort, filter and paging defaults
    /// below take effect.
    /// </summary>
    public BankAccountTransactionRequest()
    {
    }

    public BankAccountTransactionRequest(AccountInformation accountInformation, string startDate = null, string endDate = null)
    {
        AccountId = accountInformation.AccountId;
        BankId = accountInformation.BankId;
        Iban = accountInformation.Iban;
        // With no start date the window starts at yesterday's local date. If today is day N,
        // StartDate becomes day N-1 and EndDate day N, both formatted as yyyy-MM-dd, so the
        // default window spans two calendar days.
        StartDate = startDate ?? DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");
        EndDate = endDate ?? DateTime.Now.ToString("yyyy-MM-dd");
        IdmToken = accountInformation.IdmToken;
        TenantId = accountInformation.TenantId;
    }

    [JsonProperty(PropertyName = "startDate")]
    public string StartDate { get; set; }

    [JsonProperty(PropertyName = "endDate")]
    public string EndDate { get; set; }

    [JsonProperty(PropertyName = "accountId")]
    public string AccountId { get; set; }

    [JsonProperty(PropertyName = "iban")]
    public string Iban { get; set; }

    [JsonProperty(PropertyName = "bankId")]
    public string BankId { get; set; }

    [JsonProperty(PropertyName = "isAllTime")]
    public bool IsAllTime { get; set; }

    /// <summary>
    /// Without changes, results are sorted by Amount with direction 0 and no type or description
    /// filter.
    /// </summary>
    [JsonProperty(PropertyName = "sortField")]
    public string SortField { get; set; } = "Amount";

    [JsonProperty(PropertyName = "sortDirection")]
    public int SortDirection { get; set; } = 0;

    [JsonProperty(PropertyName = "typeFilter")]
    public string TypeFilter { get; set; } = "";

    [JsonProperty(PropertyName = "descriptionFilter")]
    public string DescriptionFilter { get; set; } = "";

    [JsonProperty(PropertyName = "page")]
    public int Page { get; set; } = 1;

    /// <summary>
    /// Paging starts at page 1 and allows up to 10000 transactions in a single page.
    /// </summary>
    [JsonProperty(PropertyName = "take")]
    public int Take { get; set; } = 10000;

    [JsonIgnore]
    public string IdmToken { get; set; }

    [JsonIgnore]
    public string TenantId { get; set; }

    [JsonProperty(PropertyName = "doOnlineForAllBankAccounts")]
    public bool doOnlineForAllBankAccounts { get; set; }
    [JsonProperty(PropertyName = "bankAccountIdList")]
    public List<BankAccountIdList> bankAccountIdList { get; set; }
}

/// <summary>
/// Groups account ids under one bank id for the bankAccountIdList field of the request.
/// </summary>
public class BankAccountIdList
{
    public string bankId { get; set; }
    public List<string> accounts { get; set; }
    public bool isFromBKM { get; set; }
}
