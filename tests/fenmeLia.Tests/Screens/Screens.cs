using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using fenmeLia.Models;
using fenmeLia.Tests.ProcessLayer;
using Newtonsoft.Json;
using welriDor.Common.Models;

namespace fenmeLia.Tests.Screens
{
    /// <summary>
    /// A test of a screen: the plug-in's statics set as the program sets them, the cloud stand-in
    /// running (ProcessTest), the form opened as the program opens it and driven as a user drives
    /// it, its dialogs answered through Dialogs. Everything runs on the test's thread, which pumps
    /// the form's messages.
    /// </summary>
    public abstract class ScreenTest : ProcessTest, IDisposable
    {
        /// <summary>The statement accounts the dashboard hands on: prms and bank name, as the page sends them.</summary>
        protected static readonly string[] BirinciTl = { "TR850001000000000012345678;TL;0001-12345678;bnk-birinci;idm;tenant-1;acc-bir-tl;0001;false", "BIRINCI BANKA" };
        protected static readonly string[] IkinciTl = { "TR760006200000000098765432;TL;0062-98765432;bnk-ikinci;idm;tenant-1;acc-iki-tl;0062;false", "IKINCI BANKA" };
        protected static readonly string[] AllBanks = { "Tümü;TL;0;0;idm;tenant-1;0;0;false", "Tümü" };

        protected Dialogs Dialogs { get; } = new Dialogs();

        /// <summary>Set when the screen asks the dashboard to refresh (after an "IdmError").</summary>
        protected bool DashboardRefreshed { get; private set; }

        /// <summary>
        /// Opens the statement screen as Logic.OpenAccountSummary does for the page's call
        /// OpenAccountSummary(prms, bankName, accountList): the account, the list of all accounts,
        /// a request for yesterday and today, then Show, which loads it.
        /// </summary>
        protected AccountSummary OpenAccountSummary(string[] account, params string[][] accountList)
        {
            var accountInfo = new AccountInformation(account[0], account[1]);
            var list = JsonConvert.DeserializeObject<string[][]>(JsonConvert.SerializeObject(accountList)).Select(a => new AccountInformation(a[0], a[1])).ToList();
            var form = new AccountSummary(new BankAccountTransactionRequest(accountInfo, null, null), accountInfo, list, () => DashboardRefreshed = true);
            Dialogs.Start();
            form.Show();
            Pump();
            return form;
        }

        /// <summary>
        /// Lists the statement as the user does: picks the bank and the account, types the dates and
        /// presses "Listele" (a single account's credit warning is answered).
        /// </summary>
        protected void List(AccountSummary form, string start, string end, string[] account)
        {
            var accountInfo = new AccountInformation(account[0], account[1]);
            Field<ComboBox>(form, "bankSelectorComboBox").SelectedItem = accountInfo.BankName;
            Field<ComboBox>(form, "accountSelectorComboBox").Text = accountInfo.Iban;
            Field<DevExpress.XtraEditors.DateEdit>(form, "dtStart").DateTime = DateTime.Parse(start);
            Field<DevExpress.XtraEditors.DateEdit>(form, "dtEnd").DateTime = DateTime.Parse(end);
            if (accountInfo.BankId != "0" && accountInfo.AccountId != "0")
                Dialogs.Press(DialogResult.OK);
            Press(Field<Button>(form, "getDataButton"));
        }

        /// <summary>Presses a button as a user does.</summary>
        protected static void Press(Button button)
        {
            button.PerformClick();
            Pump();
        }

        /// <summary>
        /// Picks an item of the grid's context menu as a right click does: the menu opens (its
        /// Opening handler enables the items), then the item is clicked.
        /// </summary>
        protected static void Pick(AccountSummary form, string menuItem)
        {
            var menu = Field<ContextMenuStrip>(form, "contextMenuStrip1");
            menu.Show(Field<Control>(form, "grdAccountSummary"), new System.Drawing.Point(10, 10));
            Pump();
            menu.Close();
            Field<ToolStripMenuItem>(form, menuItem).PerformClick();
            Pump();
        }

        /// <summary>The lines the grid shows, in its order.</summary>
        protected static List<DorlevelAccountSummaryData> Lines(AccountSummary form)
        {
            var view = Field<GridView>(form, "gridView");
            return Enumerable.Range(0, view.RowCount).Select(h => (DorlevelAccountSummaryData)view.GetRow(h)).ToList();
        }

        /// <summary>A control or other field of a form, by its name in the form's code.</summary>
        protected static T Field<T>(object form, string name) =>
            (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(form);

        /// <summary>Runs the form's messages (and the dialogs' answers) until until holds, or for a moment.</summary>
        protected static void Pump(Func<bool> until = null, int timeoutMs = 20000)
        {
            var end = DateTime.Now.AddMilliseconds(until == null ? 200 : timeoutMs);
            do
            {
                Application.DoEvents();
                if (until != null && until()) return;
                Thread.Sleep(10);
            } while (DateTime.Now < end);
            if (until != null) throw new TimeoutException("The screen did not get there in time.");
        }

        public new void Dispose()
        {
            foreach (var form in Application.OpenForms.Cast<Form>().ToList())
                form.Close();
            Pump();
            Dialogs.Dispose();
            base.Dispose();
        }
    }

    /// <summary>
    /// Answers the dialogs a screen opens (a message box, or a form shown modally) as a user does:
    /// a timer on the screen's thread, which also ticks inside a dialog's own message loop, finds
    /// the open dialog, notes its text, and presses the button of the next answer queued. A dialog
    /// no answer was queued for is closed with its cancel button, and the test sees it in Texts.
    /// </summary>
    public sealed class Dialogs : IDisposable
    {
        private readonly Queue<Action<Form>> _answers = new Queue<Action<Form>>();
        private readonly HashSet<Form> _answered = new HashSet<Form>();
        private readonly System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer { Interval = 50 };

        /// <summary>The texts of the dialogs seen, in order.</summary>
        public List<string> Texts { get; } = new List<string>();

        public Dialogs()
        {
            _timer.Tick += (s, e) => Answer();
        }

        /// <summary>Starts answering on the calling thread, the one that runs the screen's messages.</summary>
        public void Start()
        {
            Application.DoEvents(); // the thread's message queue, which Mono's timers need
            _timer.Stop();
            _timer.Start();
        }

        /// <summary>The next dialog is answered by pressing its button with this text or result (e.g. "Evet" or Yes).</summary>
        public Dialogs Press(DialogResult result) => Then(d => Button(d, b => Is(b, result)).PerformClick());

        public Dialogs Press(string text) => Then(d => Button(d, b => b.Text == text).PerformClick());

        /// <summary>The next dialog is answered by this action, which ends with pressing a button.</summary>
        public Dialogs Then(Action<Form> answer)
        {
            Start();
            _answers.Enqueue(answer);
            return this;
        }

        /// <summary>True once every queued answer was given.</summary>
        public bool Done => _answers.Count == 0;

        /// <summary>Mono's message box names its buttons ("Yes", "OK") and sets no DialogResult on some.</summary>
        private static bool Is(Button button, DialogResult result) => button.DialogResult == result || button.Text == result.ToString();

        public static Button Button(Form dialog, Func<Button, bool> which) =>
            Controls(dialog).OfType<Button>().First(which);

        public static IEnumerable<Control> Controls(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Controls(c)));

        private void Answer()
        {
            var dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && !_answered.Contains(f));
            if (dialog == null) return;
            _answered.Add(dialog);
            Texts.Add(Text(dialog));
            try
            {
                if (_answers.Count > 0)
                    _answers.Dequeue()(dialog);
                else
                    Button(dialog, b => Is(b, DialogResult.Cancel) || Is(b, DialogResult.No) || Is(b, DialogResult.OK)).PerformClick();
            }
            catch (Exception ex)
            {
                Texts.Add("not answered: " + ex.Message);
                dialog.Close();
            }
        }

        /// <summary>A message box's message (Mono keeps it in its form), else the texts of the dialog's labels.</summary>
        private static string Text(Form dialog)
        {
            var message = dialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(dialog) as string;
            return message ?? string.Join(" ", Controls(dialog).OfType<Label>().Select(l => l.Text));
        }

        public void Dispose() => _timer.Dispose();
    }
}
