using System;
using fenmeLia.Process;
using Xunit;

namespace fenmeLia.Tests.ProcessLayer
{
    /// <summary>
    /// What the payment page's calls (Start/PaymentScriptTests) do not reach of the outgoing transfers
    /// waiting to be paid that PaymentScript lists (bank codes as it sends them): the day range, and the
    /// list after the paid state is written back.
    /// </summary>
    [Collection("CloudService")]
    public class PaymentListTests : ProcessTest
    {
        private static readonly DateTime From = new DateTime(2024, 3, 1), To = new DateTime(2024, 3, 8);

        [Fact]
        public void Only_the_given_days_are_listed()
        {
            Assert.Empty(ProcessHelper.GetPayableFiches(From, new DateTime(2024, 3, 4), "'10'"));
            Assert.Single(ProcessHelper.GetPayableFiches(new DateTime(2024, 3, 5), new DateTime(2024, 3, 5), "'10'"));
        }

        [Fact]
        public void A_transfer_marked_paid_leaves_the_list()
        {
            try
            {
                Assert.True(ProcessHelper.UpdateFicheStatus("HV0000000000001", 2));

                Assert.Empty(ProcessHelper.GetPayableFiches(From, To, "'10'"));
            }
            finally
            {
                ProcessHelper.UpdateFicheStatus("HV0000000000001", 1);
            }
        }
    }
}
