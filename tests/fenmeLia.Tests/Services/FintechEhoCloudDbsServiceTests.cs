/*
 * Exercises the DBS calls of FintechEhoCloudDbsService against the local cloud service that the
 * collection fixture started and signed in to. Bank matching is checked for the order of its
 * result, for how it draws on each bank's remaining limit by priority, and for the invoices it
 * leaves alone. Customer matching is checked for its three savable states, and the listing calls
 * are read back against the service's data. Both matchings must turn a connection failure into a
 * failed Result with a message rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using welriDor.Common.Models;
using welriDor.Common.Models.Enums;
using welriDor.Common.Services;
using Xunit;

namespace fenmeLia.Tests.Services
{
    /// <summary>
    /// Joining the collection shares one fixture and with it the static ConnectionApi and tokens,
    /// so xUnit runs these tests one at a time alongside the collection's other classes.
    /// </summary>
    [Collection("CloudService")]
    public class FintechEhoCloudDbsServiceTests
    {
        /// <summary>
        /// Every invoice built here is instalment 1 with an April 2024 due date: dueDay picks the
        /// day, and the status defaults to "1".
        /// </summary>
        private static DbsInvoice Invoice(string no, string code, string logicalRef, decimal amount, int dueDay, string status = "1") =>
            new DbsInvoice { InvoiceNo = no, PayNo = "1", CustomerCode = code, CustomerLogicalRef = logicalRef, Amount = amount, DueDate = new DateTime(2024, 4, dueDay), InvoiceStatus = status };

        [Fact]
        public async Task GetInvoiceMatchedWithBank_assigns_banks_by_priority_within_the_limits_left()
        {
            var skipped = Invoice("E3", "120.01.001", "101", 100, 1, "4");
            var first = Invoice("E1", "120.01.001", "101", 4000, 2);
            var overLimit = Invoice("E4", "120.01.002", "102", 6000, 3);
            var second = Invoice("E2", "120.01.001", "101", 3000, 4);
            var notInCloud = Invoice("E5", "120.09.999", "999", 10, 5);

            // The list goes in out of order, and the result follows due date (days 1 to 4). Limits
            // are drawn in that order too, so E1 (day 2) reaches bnk-akdeniz before E2 (day 4)
            // does.
            var result = await FintechEhoCloudDbsService.GetInvoiceMatchedWithBank(new List<DbsInvoice> { second, notInCloud, overLimit, first, skipped });

            Assert.True(result.Success);
            // E5 is dropped because its customer code is not among the cloud's customers, while E3
            // stays in the result though it is left unassigned.
            Assert.Equal(new[] { "E3", "E1", "E4", "E2" }, result.Data.Select(i => i.InvoiceNo));
            // Akdeniz (priority 1): last limit 10000 less the manual invoices 2500 and 1500.
            Assert.Equal(("bnk-akdeniz", "0", 10000m, 2000m), (first.IntegrationDefinitionId, first.InvoiceStatus, first.AvailableLimit, first.CurrentLimit));
            Assert.Equal("cus-1", first.CustomerId);
            // 2000 left there, so the next invoice goes to Karadeniz (priority 2).
            Assert.Equal(("bnk-karadeniz", "Karadeniz Bankası", 17000m), (second.IntegrationDefinitionId, second.IntegrationDefinitionName, second.CurrentLimit));
            // E4 needs 6000 for customer 102 and gets no bank, so its status stays "1". E3, with
            // status "4", is passed over and keeps its status.
            Assert.Equal((null, "1"), (overLimit.IntegrationDefinitionId, overLimit.InvoiceStatus));
            Assert.Equal((null, "4"), (skipped.IntegrationDefinitionId, skipped.InvoiceStatus));
        }

        [Fact]
        public async Task GetInvoiceMatchedWithCustomer_marks_unknown_customers_and_invoices_sent_before()
        {
            // This is the same invoice number GetInvoicesSentToBank lists, and here it is reported
            // as sent before.
            var sent = Invoice("FAT2024000010", "120.01.002", "102", 1200, 1);
            var open = Invoice("FAT2024000011", "120.01.001", "101", 800, 1);
            // Logical ref 101 belongs to cus-1, yet with code 120.01.999 the invoice stays
            // unmatched, so a matching logical ref alone is not enough.
            var otherCode = Invoice("FAT2024000012", "120.01.999", "101", 500, 1);

            var result = await FintechEhoCloudDbsService.GetInvoiceMatchedWithCustomer(new List<DbsInvoice> { sent, open, otherCode });

            Assert.True(result.Success);
            Assert.Equal((DbsSavableStatus.PreviouslySentToBank, "cus-2"), (sent.SavableStatus, sent.CustomerId));
            Assert.Equal((DbsSavableStatus.Savable, "Anadolu Gıda A.Ş."), (open.SavableStatus, open.CustomerName));
            Assert.Equal((DbsSavableStatus.CustomerNotMatched, null), (otherCode.SavableStatus, otherCode.CustomerId));
        }

        [Fact]
        public async Task An_unreachable_service_makes_both_matchings_return_a_failure()
        {
            var address = FintechEhoCloudService.ConnectionApi;
            // The test expects nothing to answer at this address. ConnectionApi is static and
            // shared by the whole collection, so the finally below puts the fixture's address
            // back.
            FintechEhoCloudService.ConnectionApi = "http://127.0.0.1:9";
            try
            {
                var byBank = await FintechEhoCloudDbsService.GetInvoiceMatchedWithBank(new List<DbsInvoice> { Invoice("E1", "120.01.001", "101", 10, 1) });
                var byCustomer = await FintechEhoCloudDbsService.GetInvoiceMatchedWithCustomer(new List<DbsInvoice> { Invoice("E1", "120.01.001", "101", 10, 1) });

                Assert.False(byBank.Success);
                // The message is a fixed prefix followed by the caught exception's text, whose
                // type name starts with "System.".
                Assert.StartsWith("Limit bilgileri çekilemedi. Hata: System.", byBank.Message);
                Assert.False(byCustomer.Success);
                Assert.StartsWith("Müşteri bilgileri çekilemedi. Hata: System.", byCustomer.Message);
            }
            finally
            {
                FintechEhoCloudService.ConnectionApi = address;
            }
        }

        [Fact]
        public async Task GetManuelInvoiceList_returns_the_manual_invoices()
        {
            var manual = await FintechEhoCloudDbsService.GetManuelInvoiceList();

            Assert.True(manual.Success);
            Assert.Equal(new[] { "M-001", "M-002" }, manual.Data.Select(i => i.InvoiceNo));
        }

        [Fact]
        public async Task GetAllCustomerDbsBankList_returns_the_customer_banks()
        {
            var banks = await FintechEhoCloudDbsService.GetAllCustomerDbsBankList();

            Assert.True(banks.Success);
            Assert.Equal(new[] { 1, 2 }, banks.Data.Where(b => b.CustomerId == "cus-1").Select(b => b.Priority));
        }

        [Fact]
        public async Task GetCustomerList_returns_the_cloud_customers()
        {
            var customers = await FintechEhoCloudDbsService.GetCustomerList();

            Assert.True(customers.Success);
            Assert.Equal(3, customers.Data.totalCount);
            Assert.Equal("102", customers.Data.data.Single(c => c.Code == "120.01.002").LogicalRef);
        }

        [Fact]
        public async Task GetInvoicesSentToBank_returns_the_invoices_in_states_2_5_and_6()
        {
            var sent = await FintechEhoCloudDbsService.GetInvoicesSentToBank();

            Assert.True(sent.Success);
            Assert.Equal(new[] { "FAT2024000010", "FAT2024000005" }, sent.Data.Select(i => i.InvoiceNo));
        }
    }
}
