/*
 * Visa transaction kinds, each carrying a Turkish Description attribute.
 */
using System.ComponentModel;

namespace welriDor.Common.ExternalTables
{
    public enum VisaTransactionType
    {
        [Description("Harcama")]
        Expense = 1,

        [Description("Iade")]
        Refund = 2
    }
}
