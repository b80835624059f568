// Stand-in for the DevExpress.Utils types the plug-in calls (DefaultBoolean, HorzAlignment, FormatType,
// FormatInfo, AppearanceObject and its options): own code written from the callers.
using System;
using System.Drawing;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False, Default }

    public enum HorzAlignment { Default, Near, Center, Far }

    public enum FormatType { None, Numeric, Custom }

    /// <summary>How a column turns a value into its display text.</summary>
    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; } = "";

        public string GetDisplayText(object value)
        {
            if (value == null) return "";
            if (FormatType == FormatType.None || string.IsNullOrEmpty(FormatString)) return value.ToString();
            if (FormatString.Contains("{")) return string.Format(FormatString, value);
            return value is IFormattable f ? f.ToString(FormatString, null) : value.ToString();
        }
    }

    public class AppearanceOptions
    {
        bool useFont, useBackColor, useForeColor, useTextOptions;
        internal Action Changed;
        public bool UseFont { get => useFont; set { useFont = value; Changed?.Invoke(); } }
        public bool UseBackColor { get => useBackColor; set { useBackColor = value; Changed?.Invoke(); } }
        public bool UseForeColor { get => useForeColor; set { useForeColor = value; Changed?.Invoke(); } }
        public bool UseTextOptions { get => useTextOptions; set { useTextOptions = value; Changed?.Invoke(); } }
    }

    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
    }

    /// <summary>Colors, font and alignment of an element; the Use* options say which ones apply.</summary>
    public class AppearanceObject
    {
        Font font;
        Color backColor, foreColor;

        public AppearanceObject() { Options.Changed = OnChanged; }

        public event EventHandler Changed;
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();
        public Font Font { get => font; set { font = value; OnChanged(); } }
        public Color BackColor { get => backColor; set { backColor = value; OnChanged(); } }
        public Color ForeColor { get => foreColor; set { foreColor = value; OnChanged(); } }

        void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);
    }
}
