/*
 * Wraps a list of transaction records with a limited-customer flag that the constructor sets to
 * false; the list stays null until assigned.
 */
using System.Collections.Generic;

namespace welriDor.Common.Models;

public class BankAccountTransactionsRoot
{
    public bool IsLimitedCustomer { get; set; }

    public List<BankAccountTransactionResponse> bankAccountTransactions { get; set; }

    public BankAccountTransactionsRoot()
    {
        IsLimitedCustomer = false;
    }
}
