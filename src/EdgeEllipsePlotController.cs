using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace obroRex
{
    unsafe partial class EdgeEllipsePlotController : GenericPlotController
    {
        private CheckBox checkBox1;
        private CheckBox checkBox2;
        private Viz.EdgePlot* edgePlot_;

        private bool isButtonLeftDown_;
        private int stepValue_;
        private int slopeValue_;

        /// <summary>
        /// Lays out the toolbar check boxes and the plot area when the window is resized. When
        /// resizeMutex_ is set, the check boxes still move but the plot is neither resized nor
        /// redrawn.
        /// </summary>
        public override void ImageForm_Resize(object sender, EventArgs e)
        {
            Control control = (Control)sender;
            if (resizeMutex_ == false)
            {
                // A client area at or below the minimum width, or no taller than the toolbar,
                // leaves the plot at its previous size.
                if (control.ClientSize.Width > minImageWidth_  &&
                    control.ClientSize.Height > toolBarHeight_)
                {
                    checkBox2.Location = new Point(control.ClientSize.Width - 180, 5);
                    checkBox1.Location = new Point(control.ClientSize.Width - 90, 5);

                    // The toolbar strip is taken off the height, so a 600x400 client with a
                    // 40-pixel toolbar gives a 600x360 plot.
                    SetSize(control.ClientSize.Width, control.ClientSize.Height - toolBarHeight_);
                    UpdateControl(false, false);
                }
            }
            else
            {
                checkBox2.Location = new Point(control.ClientSize.Width - 180, 5);
                checkBox1.Location = new Point(control.ClientSize.Width - 90, 5);
            }
            // The flag is cleared after every resize, so it suppresses at most one resize.
            resizeMutex_ = false;
        }

        private void ImageForm_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                isButtonLeftDown_ = true;
            }
            // The first int of the plot structure is read as a flag. A nonzero value switches the
            // cursor to a cross.
            if (*(int*)edgePlot_ != 0)
            {
                pictureBox2.Cursor = Cursors.Cross;
            }
        }

        /// <summary>
        /// Builds the engine's edge plot for the tool (edgePlot_), the two toolbar check boxes and
        /// the mouse wiring of the canvas; the plot cannot exist without the engine.
        /// </summary>
        public EdgeEllipsePlotController(Form parentForm, Viz.Engine* engine, Viz.AnyVariable* variable, int argumentNode, int argumentIndex, int operationID, bool reset)
            : base(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Draws the grey-value profile along the gauge, its derivative and the threshold.
        /// </summary>
        public override void UpdateControl(bool isChildCall, bool isMouseLeftButtonDown)
        {
            throw new NotImplementedException();
        }
    }
}
