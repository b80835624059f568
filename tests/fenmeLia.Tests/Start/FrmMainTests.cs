/*
 * Drives FrmMain on the plug-in's UI thread that Widget owns. The constructor creates and shows
 * the form there, and each test presses buttons by name through Press. Results are read from the
 * form's text boxes, from the host's recorded requests or from the count of open Dashboard forms.
 * Every control access goes through Reply or Page because the form belongs to that thread. Dispose
 * closes the form there before the base class restores the test thread's culture.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using LPlugin;
using Xunit;

namespace fenmeLia.Tests.Start
{
    /// <summary>
    /// FrmMain, the test bench of host calls that nothing opens: made on the plug-in's UI thread once
    /// the host started it, its buttons pressed as a user would, each answer read from its text boxes.
    /// </summary>
    [Collection("CloudService")]
    public class FrmMainTests : PageTest
    {
        /// <summary>
        /// Created on the UI thread, so it may be read or changed only inside _widget.Reply or
        /// _widget.Page.
        /// </summary>
        private readonly FrmMain _form;

        public FrmMainTests(Widget widget) : base(widget)
        {
            // The form is shown before it is returned, because Button.PerformClick does nothing on
            // a button that cannot be selected, and a hidden button cannot.
            _form = widget.Reply(() => { var form = new FrmMain(); form.Show(); return form; });
        }

        public override void Dispose()
        {
            // The form is closed on its own thread first, then base.Dispose puts back the culture
            // the test started with.
            _widget.Page(() => _form.Close());
            base.Dispose();
        }

        /// <summary>Presses the button and answers what the form shows.</summary>
        private string Press(string button) => _widget.Reply(() =>
        {
            ((Button)_form.Controls.Find(button, true).Single()).PerformClick();
            // Find with searchAllChildren true also looks inside nested panels, and Single throws
            // if the name matches no control or more than one.
            return _form.Controls.Find("richTextBox1", true).Single().Text;
        });

        [Fact]
        public void The_erp_buttons_pick_open_log_in_and_call_through_the_host()
        {
            // The pick button fills textBox1 with the chosen customer code, which is then read
            // back on the UI thread.
            Press("rhbButton");
            Assert.Equal("120.01.001", _widget.Reply(() => _form.Controls.Find("textBox1", true).Single().Text));

            Press("button1");
            // Reads the three keys from the last request the host recorded; a missing key gives
            // null, and the array comparison fails.
            Assert.Equal(new[] { "openForm", "4", "16" }, new[] { "actType", "formId", "refId" }.Select(k => (string)_widget.Host.Requests.Last()[k]));

            // Only the start of the answer is compared, so any text after the prefix may vary.
            Assert.StartsWith("NetopenX şirket yaratıldı", Press("btnNetopenX"));
            Assert.Contains("Demo Cari", Press("button2"));
            // This only proves that the debit-credit button wrote something into the box.
            Assert.NotEmpty(Press("debitCreditBtn"));
        }

        [Fact]
        public void A_click_at_the_centre_of_each_button_reaches_that_button()
        {
            // Each button in panel2 is hit-tested at its own centre in its parent's coordinates;
            // for Left 10, Width 80, Top 5, Height 30 that is (50, 20). Names whose probe finds
            // another control or none are collected, so an empty list means every button is
            // reachable.
            Assert.Empty(_widget.Reply(() => _form.Controls.Find("panel2", true).Single().Controls.OfType<Button>()
                .Where(b => b.Parent.GetChildAtPoint(new Point(b.Left + b.Width / 2, b.Top + b.Height / 2)) != b).Select(b => b.Name).ToList()));
        }

        [Fact]
        public void The_token_buttons_sign_in_to_the_cloud_and_the_placeholder_addresses_fail_as_the_code_lets_them()
        {
            // The token button leaves the answer box empty.
            Assert.Equal("", Press("getTokenBtn"));
            // Record.Exception catches what Invoke rethrows, and GetBaseException walks the inner
            // chain down to the WebException.
            Assert.IsType<WebException>(Record.Exception(() => Press("button4")).GetBaseException());

            // Counting before and after makes the check independent of any Dashboard the widget
            // already opened.
            var dashboards = _widget.Reply(() => Application.OpenForms.OfType<Dashboard>().Count());
            Press("dashboardBtn");
            // Exactly one new Dashboard must be open after the press.
            Assert.Equal(dashboards + 1, _widget.Reply(() => Application.OpenForms.OfType<Dashboard>().Count()));
        }
    }
}
