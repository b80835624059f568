// Stand-in for the DevExpress.XtraEditors.DXErrorProvider validation types the plug-in calls
// (DXValidationProvider, ValidationRuleBase, ConditionValidationRule, CompareAgainstControlValidationRule and
// their enums): own code written from the callers. Validate() evaluates each control's rule and shows the
// failures beside the controls through a WinForms ErrorProvider.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.DXErrorProvider
{
    public enum ErrorType { Default, Critical }

    public enum ConditionOperator { IsNotBlank }

    public enum CompareControlOperator { GreaterOrEqual, LessOrEqual }

    public abstract class ValidationRuleBase
    {
        public string ErrorText { get; set; } = "";
        public ErrorType ErrorType { get; set; }

        /// <summary>True when value, the control's current value, passes the rule.</summary>
        public abstract bool Validate(Control control, object value);

        /// <summary>The value a rule checks: an editor's EditValue, another control's Text.</summary>
        public static object GetValue(Control control) => control is BaseEdit edit ? edit.EditValue : control?.Text;
    }

    public class ConditionValidationRule : ValidationRuleBase
    {
        public ConditionOperator ConditionOperator { get; set; }

        public override bool Validate(Control control, object value) => !string.IsNullOrWhiteSpace(value?.ToString());
    }

    /// <summary>Compares the control's value with the value of another control.</summary>
    public class CompareAgainstControlValidationRule : ValidationRuleBase
    {
        public Control Control { get; set; }
        public CompareControlOperator CompareControlOperator { get; set; }

        public override bool Validate(Control control, object value)
        {
            var other = GetValue(Control);
            if (value == null || other == null) return true;
            int c = value is IComparable cmp && value.GetType() == other.GetType() ? cmp.CompareTo(other) : string.CompareOrdinal(value.ToString(), other.ToString());
            return CompareControlOperator == CompareControlOperator.GreaterOrEqual ? c >= 0 : c <= 0;
        }
    }

    public class DXValidationProvider : Component, ISupportInitialize
    {
        readonly Dictionary<Control, ValidationRuleBase> rules = new Dictionary<Control, ValidationRuleBase>();
        readonly ErrorProvider errorProvider = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };

        public DXValidationProvider() { }
        public DXValidationProvider(IContainer container) { container?.Add(this); }

        public void SetValidationRule(Control control, ValidationRuleBase rule)
        {
            if (rule == null) rules.Remove(control); else rules[control] = rule;
        }

        public ValidationRuleBase GetValidationRule(Control control) => rules.TryGetValue(control, out var rule) ? rule : null;

        public void SetIconAlignment(Control control, ErrorIconAlignment alignment) => errorProvider.SetIconAlignment(control, alignment);

        /// <summary>Checks every control that has a rule; shows each failure's ErrorText beside its control.</summary>
        public bool Validate()
        {
            bool valid = true;
            foreach (var pair in rules)
            {
                bool ok = pair.Value.Validate(pair.Key, ValidationRuleBase.GetValue(pair.Key));
                errorProvider.SetError(pair.Key, ok ? "" : pair.Value.ErrorText);
                valid &= ok;
            }
            return valid;
        }

        public void BeginInit() { }
        public void EndInit() { }

        protected override void Dispose(bool disposing)
        {
            if (disposing) errorProvider.Dispose();
            base.Dispose(disposing);
        }
    }
}
