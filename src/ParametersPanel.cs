using System;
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

        public unsafe IController GetController(Viz.Operation* operation, string variableIdentifier)
        {
            throw new NotImplementedException();
        }

        public unsafe void UpdateMotherControllers(Viz.Operation* operation, IController motherController, Type controllerType)
        {
            throw new NotImplementedException();
        }

        public void UpdateProperties()
        {
            throw new NotImplementedException();
        }

        public void UpdateControls()
        {
            throw new NotImplementedException();
        }

        public unsafe void AddController(Viz.Operation* operation, IController controller, int node, bool isProperty)
        {
            throw new NotImplementedException();
        }

        /// <summary>Takes the controller out, or with queryOnly only tells whether it is pinned.</summary>
        public unsafe bool RemoveController(Viz.Operation* operation, IController controller, int node, bool isProperty, bool queryOnly)
        {
            throw new NotImplementedException();
        }

        public void ShowParametersForm()
        {
            throw new NotImplementedException();
        }
    }
}
