/*
 * Exercises DbsProcessHelper against the seeded ERP tables. It reads a customer card, matches a
 * DBS invoice to its own customer's movement when another customer shares the document number, and
 * checks the open-invoice list after an instalment's status is written. Rows a test adds are
 * deleted, and DBS_DURUM is reset, in finally blocks.
 */
using System;
using System.Collections.Generic;
using fenmeLia.Process;
using fenmeLia.Tests.ExternalTables;
using welriDor.Common.Models;
using welriDor.Common.Models.DBS;
using welriDor.Common.Models.Enums;
using Xunit;

namespace fenmeLia.Tests.ProcessLayer
{
    /// <summary>
    /// What DbsScript's page calls (Start/DbsScriptTests) do not reach of the DBS (direct debit) jobs: a
    /// customer's card without a tax number, and the open invoice list after an instalment's state is
    /// written; over dbs-seed.sql's customer 120.01.002 and its invoice FAT2024000001 in two instalments.
    /// </summary>
    [Collection("CloudService")]
    public class DbsTests : ProcessTest
    {
        /// <summary>
        /// The March 2024 window in which the open-invoice list is read.
        /// </summary>
        private static readonly DateTime From = new DateTime(2024, 3, 1), To = new DateTime(2024, 3, 31);

        [Fact]
        public void A_customers_card_gives_its_tckn_where_it_has_no_tax_number()
        {
            var customer = DbsProcessHelper.GetErpCustomerInfoFromDb("120.01.003");

            Assert.Equal("120.01.003", customer.Kodu);
            Assert.Equal("12345678901", customer.VKN_TCKN);
            // An unknown code gives an object whose Kodu is null, not a null object.
            Assert.Null(DbsProcessHelper.GetErpCustomerInfoFromDb("999").Kodu);
        }

        [Fact]
        public void A_dbs_invoice_takes_its_own_customers_movement_where_another_customer_has_the_same_document_number()
        {
            // Both customers have a PBDBS1 movement, but only 120.01.002 has the TBLEHODBS row.
            // The invoice must therefore take P02, and its null project reads as an empty string.
            Db.Scalar("INSERT INTO TBLCAHAR (CARI_KOD, TARIH, VADE_TARIHI, BELGE_NO, BORC, PLASIYER_KODU, PROJE_KODU) VALUES " +
                "('120.01.001', '2024-06-03', '2024-06-03', 'PBDBS1', 10, 'P01', 'PRJ01'), ('120.01.002', '2024-06-03', '2024-07-03', 'PBDBS1', 10, 'P02', NULL)");
            Db.Scalar("INSERT INTO TBLEHODBS (CARI_KODU, FATURA_NO, FATURA_TARIHI, VADE_TARIHI) VALUES ('120.01.002', 'PBDBS1', '2024-06-03', '2024-07-03')");
            try
            {
                // The INCKEYNO of the inserted DBS row is passed as text.
                var invoice = DbsProcessHelper.GetDbsInvoiceByInvoiceLogicalRef(Db.Scalar("SELECT INCKEYNO FROM TBLEHODBS WHERE FATURA_NO = 'PBDBS1'").ToString());

                Assert.Equal(new[] { "120.01.002", "", "P02" }, new[] { invoice.ErpCustomerCode, invoice.ProjectCode, invoice.PlasiyerCode });
            }
            finally
            {
                Db.Scalar("DELETE FROM TBLCAHAR WHERE BELGE_NO = 'PBDBS1'");
                Db.Scalar("DELETE FROM TBLEHODBS WHERE FATURA_NO = 'PBDBS1'");
            }
        }

        [Fact]
        public void An_instalment_whose_state_is_sent_leaves_the_open_invoices()
        {
            // Marks instalment 2 of the seeded invoice, numbered with its _2 suffix, as Charged.
            var request = new UpdateDbsInvoiceOpStatRequest { Data = new List<DbsInvoice> { new DbsInvoice { InvoiceNo = "FAT2024000001_2", PayNo = "2", ErpInvoiceStatus = DbsErpInvoiceStatus.Charged } } };
            try
            {
                Assert.True(DbsProcessHelper.UpdateDbsInvoiceOpStat(request));

                // After the update only instalment _1 is still listed as open.
                Assert.Equal("FAT2024000001_1", Assert.Single(DbsProcessHelper.GetDbsInvoiceList(From, To)).InvoiceNo);
            }
            finally
            {
                // Resets DBS_DURUM on every row, since the update has no WHERE clause, so other
                // tests see both instalments open again.
                Db.Scalar("UPDATE TBLEHODBS SET DBS_DURUM = 0");
            }
        }
    }
}
