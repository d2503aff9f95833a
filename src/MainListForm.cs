using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace obroRex
{
    /// <summary>The MDI child that holds the operation list.</summary>
    public partial class MainListForm : Form
    {
        public OperationList2 operationList_;

        public MainListForm()
        {
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ControlBox = false;
            StartPosition = FormStartPosition.Manual;
            Location = new Point(0, 0);
            Size = new Size(220, 420);
            Name = "MainListForm";
            Text = "Operation List";
        }

        /// <summary>Shows the list in this window.</summary>
        public unsafe void SetOperationList(OperationList2 operationList)
        {
            operationList_ = operationList;
            operationList.TopLevel = false;
            operationList.Dock = DockStyle.Fill;
            Controls.Add(operationList);
            operationList.Show();
        }

        /// <summary>Puts the script of one operation, or of all with Int32.MinValue, on the clipboard.</summary>
        public unsafe void CopyToClipboard(Viz.Engine* engine, int operationIndex)
        {
            throw new NotImplementedException();
        }

        /// <summary>Asks for a file and writes the script of all operations into it.</summary>
        public unsafe void ExportToFile(Viz.Engine* engine)
        {
            throw new NotImplementedException();
        }

        /// <summary>Puts the list under the other MDI windows.</summary>
        public void SendToBottom()
        {
            SendToBack();
        }
    }
}
