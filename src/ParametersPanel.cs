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
            tableLayoutPanel1.AutoSize = true;
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.Dock = DockStyle.Fill;
            Controls.Add(tableLayoutPanel1);
            Controls.Add(checkBox1);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            StartPosition = FormStartPosition.Manual;
            AutoScroll = true;
            Name = "ParametersPanel";
            Text = "Parameters";
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>A pinned controller and the operation it belongs to.</summary>
        private class PinedEntry
        {
            public unsafe Viz.Operation* operation;
            public IController controller;
            public int node;
            public bool isProperty;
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

        public unsafe void UpdateMotherControllers(Viz.Operation* operation, IController motherController, Type controllerType)
        {
            throw new NotImplementedException();
        }

        public void UpdateProperties()
        {
            foreach (PinedEntry entry in entries_)
                entry.controller.UpdateProperty();
        }

        public void UpdateControls()
        {
            foreach (PinedEntry entry in entries_)
                entry.controller.UpdateControl(false, false);
        }

        /// <summary>Pins the controller: a widget moves into this panel under its operation's name; a window stays open.</summary>
        public unsafe void AddController(Viz.Operation* operation, IController controller, int node, bool isProperty)
        {
            PinedEntry entry = new PinedEntry();
            entry.operation = operation;
            entry.controller = controller;
            entry.node = node;
            entry.isProperty = isProperty;
            entries_.Add(entry);
            if (controller.Control != null && !(controller.Control is Form))
            {
                Label operationLabel = new Label();
                operationLabel.AutoSize = true;
                operationLabel.Text = Viz.Catalogue.Get(Viz.Operation.GetNode(operation)).Name;
                operationLabel.Tag = controller;
                tableLayoutPanel1.Controls.Add(operationLabel);
                tableLayoutPanel1.Controls.Add(controller.Control);
            }
        }

        /// <summary>Takes the controller out, or with queryOnly only tells whether it is pinned.</summary>
        public unsafe bool RemoveController(Viz.Operation* operation, IController controller, int node, bool isProperty, bool queryOnly)
        {
            foreach (PinedEntry entry in entries_)
            {
                if (entry.operation != operation || entry.controller != controller || entry.node != node || entry.isProperty != isProperty)
                    continue;
                if (!queryOnly)
                {
                    entries_.Remove(entry);
                    foreach (Control control in tableLayoutPanel1.Controls)
                        if (control.Tag == controller)
                        {
                            tableLayoutPanel1.Controls.Remove(control);
                            break;
                        }
                    if (controller.Control != null && controller.Control.Parent == tableLayoutPanel1)
                        tableLayoutPanel1.Controls.Remove(controller.Control);
                }
                return true;
            }
            return false;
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
