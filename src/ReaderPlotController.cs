using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace obroRex
{
    unsafe partial class ReaderPlotController : GenericPlotController
    {
        /// <summary>
        /// Fixed 512x160 plot. The check box also forwards key presses, so keyboard handling keeps
        /// working while it has focus.
        /// </summary>
        public ReaderPlotController(Form parentForm, Viz.Engine* engine, Viz.AnyVariable* variable, int argumentNode, int argumentIndex, int operationID, [MarshalAs(UnmanagedType.U1)]bool reset)
            : base(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset)
        {
            try
            {
                this.SetSize(512, 160);

                this.pictureBox2.MouseDown += new MouseEventHandler(ImageForm_MouseDown);
                this.pictureBox2.MouseMove += new MouseEventHandler(ImageForm_MouseMove);
                pictureBox2.KeyDown += new KeyEventHandler(ImageForm_KeyDown);

                this.checkBox1 = new System.Windows.Forms.CheckBox();

                this.checkBox1.Location = new System.Drawing.Point(33, 2);
                this.checkBox1.Name = "checkBox1";
                this.checkBox1.Size = new System.Drawing.Size(80, 17);
                this.checkBox1.Text = "Raw";
                this.checkBox1.UseVisualStyleBackColor = true;
                this.checkBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ImageForm_KeyDown);
                this.checkBox1.Checked = true;
                this.panel1.Controls.Add(this.checkBox1);
                // The handler is attached after Checked is set to true, so the initial state does
                // not trigger a redraw.
                this.checkBox1.CheckedChanged +=new EventHandler(checkBox1_CheckedChanged);
                // This Tag is how the property page picks out the raw check box among the panel's
                // controls.
                this.checkBox1.Tag = "Raw";

                this.margin_ = 5;
                isButtonLeftDown_ = false;
            }
            catch
            {
                base.Dispose(true);
                throw;
            }
        }

        /// <summary>
        /// Exposes the whole table layout rather than the picture box alone.
        /// </summary>
        public override Control Control
        {
            get
            {
                return this.tableLayoutPanel1;
            }
        }

        /// <summary>
        /// Draws the segmented characters (raw or not, per checkBox1) on the canvas, side by side,
        /// the selected one (charIndex_) framed.
        /// </summary>
        public override void UpdateControl([MarshalAs(UnmanagedType.U1)]bool isChildCall, [MarshalAs(UnmanagedType.U1)]bool isMouseLeftButtonDown)
        {
            Viz.CharReader* reader = (Viz.CharReader*)Viz.AnyVariable.GetTool(currentVariable_);
            Bitmap canvas = pictureBox2.Image as Bitmap;
            if (canvas == null || canvas.Width != pictureBox2.Width || canvas.Height != pictureBox2.Height)
                canvas = new Bitmap(pictureBox2.Width, pictureBox2.Height);
            using (Graphics graphics = Graphics.FromImage(canvas))
                graphics.Clear(Color.White);
            int count = Viz.CharReader.GetCount(reader);
            charIndex_ = Math.Max(0, Math.Min(charIndex_, count - 1));
            for (int i = 0; i < count; i++)
                Viz.CharReader.DrawCell(reader, i, 0, 0, canvas.Width, canvas.Height, margin_, checkBox1.Checked, i == charIndex_, pictureBox2.Focused || checkBox1.Focused, canvas);
            pictureBox2.Image = canvas;
            pictureBox2.Invalidate();
        }

        /// <summary>
        /// Selects the character under the mouse; the canvas takes the focus, for the keys.
        /// </summary>
        private void ImageForm_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            isButtonLeftDown_ = true;
            pictureBox2.Focus();
            SelectAt(e.X, e.Y);
        }

        /// <summary>
        /// While the left button is down, the selection follows the mouse from character to
        /// character.
        /// </summary>
        private void ImageForm_MouseMove(object sender, MouseEventArgs e)
        {
            isButtonLeftDown_ = isButtonLeftDown_ && e.Button == MouseButtons.Left;
            if (isButtonLeftDown_)
                SelectAt(e.X, e.Y);
        }

        /// <summary>
        /// Moves the character selection with the keyboard: the arrows to the previous or next
        /// character.
        /// </summary>
        private void ImageForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Left && e.KeyCode != Keys.Right)
                return;
            e.Handled = true;
            int index = charIndex_ + (e.KeyCode == Keys.Left ? -1 : 1);
            if (index >= 0 && index < Viz.CharReader.GetCount((Viz.CharReader*)Viz.AnyVariable.GetTool(currentVariable_)))
                SelectCharacter(index);
        }

        /// <summary>The character whose box of the canvas holds (x, y), if any, becomes the selected one.</summary>
        private void SelectAt(int x, int y)
        {
            Viz.CharReader* reader = (Viz.CharReader*)Viz.AnyVariable.GetTool(currentVariable_);
            int count = Viz.CharReader.GetCount(reader);
            for (int i = 0; i < count; i++)
                if (Viz.CharReader.HitTest(reader, i, 0, 0, pictureBox2.Width, pictureBox2.Height, margin_, x, y, checkBox1.Checked) != Viz.DraggingHandles.None)
                    SelectCharacter(i);
        }

        /// <summary>
        /// Selects the character in the reader and reports it, so the image shows it too; nothing
        /// happens when it is selected already.
        /// </summary>
        private void SelectCharacter(int index)
        {
            if (index == charIndex_)
                return;
            charIndex_ = index;
            Viz.CharReader.Select((Viz.CharReader*)Viz.AnyVariable.GetTool(currentVariable_), index);
            if (controllerEventDelegate_ != null)
                controllerEventDelegate_(currentOperation_, currentVariable_, true, false, false, IsExternalWidget);
            else
                UpdateControl(false, false);
        }
    }
}
