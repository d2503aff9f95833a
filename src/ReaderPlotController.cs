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
        /// Draws the segmented characters (raw or not, per checkBox1) on the canvas.
        /// </summary>
        public override void UpdateControl([MarshalAs(UnmanagedType.U1)]bool isChildCall, [MarshalAs(UnmanagedType.U1)]bool isMouseLeftButtonDown)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Selects the character under the mouse.
        /// </summary>
        private void ImageForm_MouseDown(object sender, MouseEventArgs e)
        {
            throw new NotImplementedException();
        }

        private void ImageForm_MouseMove(object sender, MouseEventArgs e)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Moves the character selection with the keyboard.
        /// </summary>
        private void ImageForm_KeyDown(object sender, KeyEventArgs e)
        {
            throw new NotImplementedException();
        }
    }
}
