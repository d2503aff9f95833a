/*
 * Checks program start-up in three parts: the main MDI window with its operation list and
 * contextual help, the licence dialog fed from the licence reader, and the numeric keystroke
 * filter.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace obroRex.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainFormOpensWithOperationListAndGettingStarted()
        {
            using (MainForm form = new MainForm())
            {
                form.Show();
                // DoEvents processes pending window messages, so the work queued by Show has run
                // before the asserts.
                Application.DoEvents();

                Assert.True(form.IsMdiContainer);
                Assert.Contains(form.MdiChildren, f => f is MainListForm && f.Visible);
                OperationForm help = (OperationForm)form.MdiChildren.Single(f => f.Name == "OperationContextualHelpForm");
                Assert.True(help.Visible);
                Assert.Contains(help.tableLayoutPanel1.Controls.Cast<Control>(),
                    c => c is HelpWidget && c.Text == "Getting Started");
            }
        }

        [Fact]
        public unsafe void LicenseDialogShowsTheRefusedLicence()
        {
            int mask, version;
            bool allowed;
            // The reader fills the three locals through pointers, and the dialog must show the
            // unregistered state for whatever it returns, so the test expects no licence on the
            // test machine.
            Viz.License.Read(&mask, &version, &allowed);
            using (LicenseSet dialog = new LicenseSet())
            {
                dialog.GetMask(mask, version, allowed);
                Assert.Equal("Version -", dialog.Controls["_Version"].Text);
                Assert.Equal("No license registered !", dialog.Controls["_Warning"].Text);
                Assert.False(((CheckBox)dialog.Controls["_Framework"]).Enabled);
                Assert.False(((CheckBox)dialog.Controls["_Framework"]).Checked);
            }
        }

        [Fact]
        public void FilterKeystrokesAcceptsOnlyNumbers()
        {
            TextBox box = new TextBox();
            // Returns true when the key is refused.
            bool Refused(string text, char key, bool allowFloat)
            {
                box.Text = text;
                // The caret goes to the end, so each key is judged as if it were typed after the
                // existing text.
                box.SelectionStart = text.Length;
                return Module1.FilterKeystrokes(key, box, allowFloat);
            }

            Assert.False(Refused("12", '3', false));
            Assert.False(Refused("12", '\b', false));
            Assert.True(Refused("12", 'a', true));
            Assert.True(Refused("12", '.', false));
            Assert.False(Refused("12", '.', true));
            // A second decimal point is refused even with floats allowed, because "1.2" already
            // has one.
            Assert.True(Refused("1.2", '.', true));
            Assert.False(Refused("", '-', false));
            // A minus sign is accepted on empty text but refused with the caret after "12".
            Assert.True(Refused("12", '-', false));
        }
    }
}
