using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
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

        /// <summary>The language of the scripts the list copies and exports.</summary>
        private const Viz.Languages scriptLanguage_ = Viz.Languages.CSharp;

        /// <summary>Puts the script of one operation, or of all with Int32.MinValue, on the clipboard.</summary>
        public unsafe void CopyToClipboard(Viz.Engine* engine, int operationIndex)
        {
            using (StringWriter writer = new StringWriter())
            {
                Viz.Engine.GenerateCode(engine, writer, scriptLanguage_, operationIndex);
                // Kept on the clipboard after the program ends.
                Clipboard.SetDataObject(writer.ToString(), true);
            }
        }

        /// <summary>Asks for a file and writes the script of all operations into it.</summary>
        public unsafe void ExportToFile(Viz.Engine* engine)
        {
            using (SaveFileDialog saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.Title = "Export Script to File";
                saveFileDialog.Filter = "C# files (*.cs)|*.cs|All files (*.*)|*.*";
                saveFileDialog.DefaultExt = "cs";
                if (saveFileDialog.ShowDialog(this) != DialogResult.OK)
                    return;

                try
                {
                    using (StreamWriter writer = new StreamWriter(saveFileDialog.FileName))
                        Viz.Engine.GenerateCode(engine, writer, scriptLanguage_, Int32.MinValue);
                }
                catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException)
                {
                    MessageBox.Show(exception.Message, "miriRex+", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>Puts the list under the other MDI windows.</summary>
        public void SendToBottom()
        {
            SendToBack();
        }
    }
}
