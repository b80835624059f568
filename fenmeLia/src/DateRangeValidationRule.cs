using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.DXErrorProvider;

namespace fenmeLia
{
    /// <summary>
    /// The account summary's date range rule: the range from Value1 to Value2 may span at most
    /// 180 days.
    /// </summary>
    public class DateRangeValidationRule : ValidationRuleBase
    {
        public DateTime Value1 { get; set; }
        public DateTime Value2 { get; set; }

        public override bool Validate(Control control, object value) => (Value2 - Value1).TotalDays <= 180;
    }
}
