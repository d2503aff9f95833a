using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace obroRex
{
    /// <summary>The MDI window that lists the pinned controllers with their operations.</summary>
    public partial class ParametersPanel : Form
    {
        public CheckBox checkBox1;
        private TableLayoutPanel tableLayoutPanel1;

        public ParametersPanel()
        {
            checkBox1 = new CheckBox();
            tableLayoutPanel1 = new TableLayoutPanel();
            SuspendLayout();
            checkBox1.Text = "Help";
            checkBox1.AutoSize = true;
            checkBox1.Dock = DockStyle.Top;
            checkBox1.Checked = MainForm.IsHelp;
            checkBox1.CheckedChanged += new EventHandler(checkBox1_CheckedChanged);
            tableLayoutPanel1.AutoSize = true;
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.Dock = DockStyle.Fill;
            Controls.Add(tableLayoutPanel1);
            Controls.Add(checkBox1);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            StartPosition = FormStartPosition.Manual;
            Location = new Point(770, 430);
            ClientSize = new Size(220, 240);
            AutoScroll = true;
            Name = "ParametersPanel";
            Text = "Parameters";
            ControlBox = false;
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// A pinned controller, the operation it belongs to, the line of the panel that names it,
        /// and for a widget where it came from, to go back there when unpinned.
        /// </summary>
        private class PinedEntry
        {
            public unsafe Viz.Operation* operation;
            public IController controller;
            public int node;
            public bool isProperty;
            public Label label;
            public Control previousParent;
            public int previousIndex;
        }

        private Collection<PinedEntry> entries_ = new Collection<PinedEntry>();

        /// <summary>The pinned controller of that variable, of the operation or of any when it is null.</summary>
        public unsafe IController GetController(Viz.Operation* operation, string variableIdentifier)
        {
            foreach (PinedEntry entry in entries_)
                if ((operation == null || entry.operation == operation) && entry.controller.VariableIdentifier == variableIdentifier)
                    return entry.controller;
            return null;
        }

        /// <summary>
        /// The pinned controllers of the operation that are of exactly that type share the mother
        /// of the given controller (the image window its tool is drawn on).
        /// </summary>
        public unsafe void UpdateMotherControllers(Viz.Operation* operation, IController motherController, Type controllerType)
        {
            foreach (PinedEntry entry in entries_)
                if (entry.operation == operation && entry.controller.GetType().Equals(controllerType))
                    entry.controller.SetMotherController(motherController.MotherController);
        }

        /// <summary>Widgets to engine, for every pinned controller.</summary>
        public void UpdateProperties()
        {
            foreach (PinedEntry entry in entries_)
                entry.controller.UpdateProperty();
        }

        /// <summary>Engine to widgets, for every pinned controller.</summary>
        public void UpdateControls()
        {
            foreach (PinedEntry entry in entries_)
                entry.controller.UpdateControl(false, false);
        }

        /// <summary>
        /// Pins the controller: it becomes external (its reports re-run its own operation with the
        /// values of the pinned controllers, whichever operation is current), a widget moves into
        /// this panel under its operation's name, and a window (or a tool drawn on one) stays, named
        /// in the panel by its title (or its variable).
        /// </summary>
        public unsafe void AddController(Viz.Operation* operation, IController controller, int node, bool isProperty)
        {
            PinedEntry entry = new PinedEntry();
            entry.operation = operation;
            entry.controller = controller;
            entry.node = node;
            entry.isProperty = isProperty;
            entries_.Add(entry);
            controller.IsExternalWidget = true;

            entry.label = new Label();
            entry.label.AutoSize = true;
            entry.label.Font = new Font(Font, FontStyle.Bold);
            entry.label.Text = Viz.Catalogue.Get(Viz.Operation.GetNode(operation)).Name;
            tableLayoutPanel1.SuspendLayout();
            tableLayoutPanel1.Controls.Add(entry.label);
            if (controller.Control == null)
                entry.label.Text += ": " + controller.VariableIdentifier;
            else if (controller.Control is Form)
                entry.label.Text += ": " + controller.Control.Text;
            else
            {
                entry.previousParent = controller.Control.Parent;
                if (entry.previousParent != null)
                    entry.previousIndex = entry.previousParent.Controls.GetChildIndex(controller.Control);
                tableLayoutPanel1.Controls.Add(controller.Control);
            }
            tableLayoutPanel1.ResumeLayout();
        }

        /// <summary>
        /// Takes the controller out, or with queryOnly only tells whether it is pinned: it is no
        /// longer external, and a widget goes back where it came from.
        /// </summary>
        public unsafe bool RemoveController(Viz.Operation* operation, IController controller, int node, bool isProperty, bool queryOnly)
        {
            foreach (PinedEntry entry in entries_)
            {
                if (entry.operation != operation || entry.controller != controller || entry.node != node || entry.isProperty != isProperty)
                    continue;
                if (!queryOnly)
                {
                    entries_.Remove(entry);
                    controller.IsExternalWidget = false;
                    tableLayoutPanel1.SuspendLayout();
                    tableLayoutPanel1.Controls.Remove(entry.label);
                    if (controller.Control != null && !(controller.Control is Form))
                    {
                        tableLayoutPanel1.Controls.Remove(controller.Control);
                        if (entry.previousParent != null)
                        {
                            entry.previousParent.Controls.Add(controller.Control);
                            entry.previousParent.Controls.SetChildIndex(controller.Control, entry.previousIndex);
                        }
                    }
                    tableLayoutPanel1.ResumeLayout();
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// The pin action of a controller's window (its pin icon), once the window has its new
        /// state: the parameters panel of its MDI parent takes it when pinned and lets it go when
        /// not, as OperationHandler.AddControllerToParametersPanel and
        /// RemoveControllerFromParametersPanel do, and shows while something is pinned.
        /// </summary>
        public static unsafe void PinAction(Form window, IController controller)
        {
            foreach (Form child in window.MdiParent.MdiChildren)
            {
                ParametersPanel panel = child as ParametersPanel;
                if (panel == null)
                    continue;
                if (controller.ControllerState >= controllerState.PinedWindow)
                    panel.AddController(controller.CurrentOperation, controller, controller.ControllerNode, controller.IsProperty);
                else
                    panel.RemoveController(controller.CurrentOperation, controller, controller.ControllerNode, controller.IsProperty, false);
                panel.ShowParametersForm();
            }
        }

        /// <summary>The help checkbox turns the contextual help on or off, as the operation form's does.</summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            MainForm.IsHelp = checkBox1.Checked;
        }

        /// <summary>Shown while something is pinned.</summary>
        public void ShowParametersForm()
        {
            if (entries_.Count > 0)
                Show();
            else
                Hide();
        }
    }
}
