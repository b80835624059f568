using System;
using fenmeLia.Process;
using fenmeLia.Tests.ExternalTables;
using Xunit;

namespace fenmeLia.Tests.ProcessLayer
{
    /// <summary>
    /// The outgoing transfers waiting to be paid that PaymentScript lists for the payment page (bank
    /// codes as it sends them: "'10','62'"), and the paid state it writes back.
    /// </summary>
    [Collection("CloudService")]
    public class PaymentListTests : ProcessTest
    {
        private static readonly DateTime From = new DateTime(2024, 3, 1), To = new DateTime(2024, 3, 8);

        [Fact]
        public void A_transfer_to_a_customer_is_listed_with_the_customers_ibans_at_that_bank()
        {
            var fiche = Assert.Single(ProcessHelper.GetPayableFiches(From, To, "'10','62'"));

            Assert.Equal("HV0000000000001", fiche.FicheNo);
            Assert.Equal("Havale/EFT", fiche.TransactionType);
            Assert.Equal("YILDIZ LOJISTIK A.S.", fiche.ReceiverTitle);
            Assert.Equal("TR850001000000000012345678", fiche.SenderIban);
            Assert.Equal("TR500006700000000088804004,TR870004600000000044405005", fiche.ReceiverIban);
            Assert.Equal(1500m, fiche.Amount);
        }

        [Fact]
        public void Only_the_given_banks_and_days_are_listed()
        {
            Assert.Empty(ProcessHelper.GetPayableFiches(From, To, "'62'"));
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
                Assert.Equal(2, Convert.ToInt32(Db.Scalar("SELECT DURUM FROM TBLBNKLOGTRA WHERE REFERANSNO = 'HV0000000000001'")));
            }
            finally
            {
                ProcessHelper.UpdateFicheStatus("HV0000000000001", 1);
            }
        }
    }
}
