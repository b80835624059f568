using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace fenmeLia.Tests.Screens
{
    public class AccountSummaryTests : ScreenTest
    {
        [Fact]
        public void S1_opens_and_loads_the_account_and_answers_the_credit_warning()
        {
            Dialogs.Press(DialogResult.OK);
            var form = OpenAccountSummary(BirinciTl, BirinciTl, IkinciTl, AllBanks);
            Assert.Single(Dialogs.Texts);
            Assert.Contains("kontör", Dialogs.Texts[0]);
            Assert.Equal("BIRINCI BANKA", Field<ComboBox>(form, "bankSelectorComboBox").Text);
        }
    }
}
