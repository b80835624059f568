// Stand-in for the DevExpress.XtraEditors base editor and button editor (BaseEdit, ButtonEdit), built over
// WinForms controls: own code written from the callers.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>An editor control: it holds an EditValue and tells when it changes.</summary>
    public class BaseEdit : Control
    {
        object editValue;
        bool updating;

        public event EventHandler EditValueChanged;

        public virtual object EditValue
        {
            get => editValue;
            set
            {
                if (Equals(editValue, value)) return;
                editValue = value;
                if (!updating) { updating = true; try { UpdateDisplay(); } finally { updating = false; } }
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Sets EditValue from the inner control without writing it back to that control.</summary>
        protected void SetValueFromDisplay(object value)
        {
            if (updating) return;
            updating = true;
            try { EditValue = value; } finally { updating = false; }
        }

        protected virtual void UpdateDisplay() { }

        public override string Text { get => EditValue?.ToString() ?? ""; set => EditValue = value; }
    }

    /// <summary>A text box with the buttons of its RepositoryItemButtonEdit; the grid shows it as a cell's editor.</summary>
    public class ButtonEdit : BaseEdit
    {
        readonly TextBox textBox = new TextBox { Dock = DockStyle.Fill };

        public ButtonEdit() : this(new RepositoryItemButtonEdit()) { }

        public ButtonEdit(RepositoryItemButtonEdit properties)
        {
            Properties = properties;
            textBox.ReadOnly = properties.TextEditStyle != TextEditStyles.Standard;
            if (properties.MaxLength > 0) textBox.MaxLength = properties.MaxLength;
            textBox.TextChanged += (s, e) => { IsModified = true; SetValueFromDisplay(textBox.Text); };
            Controls.Add(textBox);
            foreach (var eb in properties.Buttons)
            {
                var button = new Button { Text = eb.Text, Tag = eb, Dock = DockStyle.Right, Width = 24 };
                button.Click += (s, e) => PerformClick(eb);
                Controls.Add(button);
            }
        }

        public RepositoryItemButtonEdit Properties { get; }

        /// <summary>True once the user has typed in the editor.</summary>
        public bool IsModified { get; set; }

        public void PerformClick(EditorButton button) => Properties.RaiseButtonClick(this, button);

        protected override void UpdateDisplay() { textBox.Text = EditValue?.ToString() ?? ""; IsModified = false; }
    }
}
