// Stand-in for the DevExpress.XtraEditors.DateEdit control, built over a WinForms DateTimePicker: own code
// written from the callers. EditValue is a DateTime or null (blank).
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class DateEdit : BaseEdit
    {
        readonly DateTimePicker picker = new DateTimePicker { Dock = DockStyle.Fill, Format = DateTimePickerFormat.Short };

        public DateEdit()
        {
            picker.ValueChanged += (s, e) => { picker.Format = DateTimePickerFormat.Short; SetValueFromDisplay(picker.Value.Date); };
            Controls.Add(picker);
            UpdateDisplay();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItemDateEdit Properties { get; } = new RepositoryItemDateEdit();

        public DateTime DateTime { get => EditValue is DateTime d ? d : DateTime.MinValue; set => EditValue = value; }

        public override string Text
        {
            get => EditValue is DateTime d ? d.ToShortDateString() : "";
            set => EditValue = string.IsNullOrWhiteSpace(value) ? (object)null : DateTime.Parse(value);
        }

        protected override void UpdateDisplay()
        {
            if (EditValue is DateTime d)
            {
                picker.Format = DateTimePickerFormat.Short;
                // A date outside the DateTimePicker's range is kept in EditValue, but the picker
                // goes on showing the last date it could hold, unlike DevExpress, which displays
                // any date.
                if (d >= picker.MinDate && d <= picker.MaxDate) picker.Value = d;
            }
            else
            {
                picker.Format = DateTimePickerFormat.Custom;
                picker.CustomFormat = " ";
            }
        }
    }
}
