/*
 * Returns a transaction list together with an error message and a limited-customer flag, so data
 * and failure text travel in one object.
 */
using System.Collections.Generic;
using welriDor.Common.Models.Enums;
using Newtonsoft.Json;

namespace welriDor.Common.Models;

public class BankTransactionComposedResponse
{
    public List<BankAccountTransactionResponse> Transactions { get; set; }

    public string ErrorMessage { get; set; }

    public bool IsLimitedCustomer { get; set; }
}
