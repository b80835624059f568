/*
 * Checks the EHOKUR view that EHOKUR.Instance is expected to provide. Rows are read directly with
 * a data reader, ordered by SIRA, and must list TL first, then USD, EUR and GBP. A few seeded
 * column values are checked as well.
 */
using System.Collections.Generic;
using SqlServerStandIn;
using welriDor.Common.ExternalTables;
using Xunit;

namespace fenmeLia.Tests.ExternalTables
{
    public class EhokurTests
    {
        [Fact]
        public void The_view_lists_the_system_database_currencies_and_TL()
        {
            EHOKUR.Instance(Db.Connection, Db.Log);

            var rows = new List<DorlevelKurModel>();
            using (var conn = new SqlConnection(Db.Connection))
            {
                conn.Open();
                // WITH(NOLOCK) reads the rows without waiting on locks held by other transactions.
                using (var reader = new SqlCommand("SELECT SIRA, BIRIM, ISIM, NETSISSIRA FROM EHOKUR WITH(NOLOCK) ORDER BY SIRA", conn).ExecuteReader())
                    while (reader.Read())
                        rows.Add(new DorlevelKurModel { SIRA = (int)reader["SIRA"], BIRIM = (int)reader["BIRIM"], ISIM = reader["ISIM"].ToString(), NETSISSIRA = (int)reader["NETSISSIRA"] });
            }

            Assert.Equal(new[] { "TL", "USD", "EUR", "GBP" }, rows.ConvertAll(r => r.ISIM));
            Assert.Equal(0, rows[0].SIRA);
            Assert.Equal(1, rows[0].BIRIM);
            Assert.Equal(20, rows[2].NETSISSIRA);
        }
    }
}
