/*
 * Opens the picker of debit bills, checks that each listed paper number occurs exactly once in
 * TBLBSEN, ticks the first row and checks the form hands back only that row.
 */
using System.Linq;
using DevExpress.XtraGrid.Views.Grid;
using fenmeLia.Models;
using System;
using fenmeLia.Tests.ExternalTables;
using welriDor.Common.Models.Enums;
using Xunit;

namespace fenmeLia.Tests.Screens
{
    [Collection("CloudService")]
    public class CheckBillFormTests : ScreenTest
    {
        [Fact]
        public void C1_the_picker_lists_the_papers_of_the_kind_and_hands_back_the_ones_ticked()
        {
            CheckBillModel ticked = null;
            // The answer is queued before ShowDialog, which blocks; the Dialogs timer ticks inside
            // the modal loop and runs it.
            Dialogs.Then(d =>
            {
                var view = Field<GridView>(d, "gridView");
                Assert.All(Enumerable.Range(0, view.RowCount), h => Assert.Equal(1L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM TBLBSEN WHERE SC_NO = @p0", ((CheckBillModel)view.GetRow(h)).CheckBillNo))));
                view.SelectRow(0);
                ticked = (CheckBillModel)view.GetRow(0);
                Dialogs.Button(d, b => b.Text == "Seç").PerformClick();
            });

            using (var picker = new CheckBillForm("Debit", TransactionVoucherType.Bill))
            {
                picker.ShowDialog();
                Assert.Equal("Borç Senetleri", picker.FormCaption);
                // If nothing was ticked, the failure message lists the dialog texts seen,
                // including any "not answered" entry.
                Assert.True(ticked != null, string.Join(" | ", Dialogs.Texts));
                Assert.Equal(new[] { ticked }, picker.selectedCheckBills);
            }
        }
    }
}
