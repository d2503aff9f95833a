using System;
using System.Windows.Forms;

namespace obroRex
{
    /// <summary>
    /// Renames the Yes, No and Cancel buttons of the MessageBox shown between Register and
    /// Unregister.
    /// </summary>
    /// <remarks>
    /// Mono's MessageBox is a managed form (nested in MessageBox) with real buttons. Between
    /// Register and Unregister a timer watches for such a form; the first one found gets its
    /// buttons whose text is "Yes", "No" or "Cancel" renamed, and the dialog result of each button
    /// stays the same. A timer, not Application.Idle: the box's modal loop raises Idle only when
    /// its queue empties, which may not happen while other windows keep posting messages.
    /// </remarks>
    public static class CustomMessageBox
    {
        public static string Yes = "Yes";
        public static string No = "No";
        public static string Cancel = "Cancel";

        private static Timer timer_;

        public static void Register()
        {
            if (timer_ == null)
            {
                timer_ = new Timer();
                timer_.Interval = 10;
                timer_.Tick += new EventHandler(timer__Tick);
                timer_.Start();
            }
        }

        public static void Unregister()
        {
            if (timer_ != null)
            {
                timer_.Stop();
                timer_.Dispose();
                timer_ = null;
            }
        }

        private static void timer__Tick(object sender, EventArgs e)
        {
            foreach (Form form in Application.OpenForms)
            {
                if (form.GetType().DeclaringType == typeof(MessageBox))
                {
                    foreach (Control control in form.Controls)
                    {
                        Button button = control as Button;
                        if (button == null)
                            continue;

                        if (button.Text.CompareTo("Yes") == 0)
                            button.Text = Yes;
                        else if (button.Text.CompareTo("No") == 0)
                            button.Text = No;
                        else if (button.Text.CompareTo("Cancel") == 0)
                            button.Text = Cancel;
                    }

                    // One box only: the timer has nothing left to do.
                    timer_.Stop();
                    break;
                }
            }
        }
    }
}
