using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using fenmeLia.Models;
using fenmeLia.Tests.ExternalTables;
using welriDor.Common.Models.Enums;

namespace fenmeLia.Tests.Vouchers
{
    /// <summary>
    /// Statement lines as AccountSummary.BindDataToTable builds them for the ERP's made-up cards, and
    /// the ERP rows read back.
    /// </summary>
    internal static class Vouchers
    {
        public const string Iban = "TR850001000000000012345678";

        /// <summary>A TL line of BIRINCI BANKA's TL account (BH-TL-01); type "Credit" is money in.</summary>
        public static DorlevelAccountSummaryData Line(string type, double amount, TransactionVoucherType voucherType, string date, string description = "ORNEK ACIKLAMA") =>
            new DorlevelAccountSummaryData
            {
                UniqueId = Guid.NewGuid().ToString(),
                DebtorIban = Iban,
                AccountIban = Iban,
                AccountBankName = "BIRINCI BANKA",
                AccountNumber = "12345678",
                AccountId = "1",
                Type = type,
                Amount = amount,
                VoucherType = (int)voucherType,
                Date = DateTime.Parse(date, CultureInfo.InvariantCulture),
                Description = description,
                Currency = "TL",
                OppositeCurr = "TL",
                NetHesCode = "BH-TL-01",
                NetBankCode = "BNK01",
                ErpBankAccountingCode = "102.01.001",
                DekontSeriNo = "DK"
            };

        /// <summary>The rows of a query, each as its selected columns' values joined by "|" (numbers invariant).</summary>
        public static List<string> Rows(string sql, params object[] values)
        {
            var select = sql.Substring(7, sql.IndexOf(" FROM ", StringComparison.Ordinal) - 7);
            var columns = select.Split(',').Select(c => c.Trim().Split(' ', '.').Last()).ToList();
            return Db.Run(sql, values, cmd =>
            {
                var rows = new List<string>();
                using (var reader = cmd.ExecuteReader())
                    while (reader.Read())
                        rows.Add(string.Join("|", columns.Select(c => Convert.ToString(reader[c], CultureInfo.InvariantCulture))));
                return rows;
            });
        }
    }
}
