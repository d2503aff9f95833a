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
            if (edgePlot_->visible_ != 0)
            {
                pictureBox2.Cursor = Cursors.Cross;
            }
        }

        /// <summary>
        /// Builds the engine's edge plot for the tool (edgePlot_), the two toolbar check boxes
        /// (the grey levels, stepValue_, and their derivative, slopeValue_, both shown at first)
        /// and the mouse wiring of the canvas, which drags the plot's threshold lines.
        /// </summary>
        public EdgeEllipsePlotController(Form parentForm, Viz.Engine* engine, Viz.AnyVariable* variable, int argumentNode, int argumentIndex, int operationID, bool reset)
            : base(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset)
        {
            try
            {
                edgePlot_ = GaugeViews.ConstructPlot();
                stepValue_ = 1;
                slopeValue_ = 2;
                checkBox2 = GaugeViews.AddCheckBox(this, "checkBox2", "Profile", checkBox_CheckedChanged);
                checkBox1 = GaugeViews.AddCheckBox(this, "checkBox1", "Slope", checkBox_CheckedChanged);

                pictureBox2.MouseDown += new MouseEventHandler(ImageForm_MouseDown);
                pictureBox2.MouseUp += (sender, e) => isButtonLeftDown_ = false;
                GaugeViews.DragThreshold(this, edgePlot_);

                Location = new Point(640, 190);
                SetSize(350, 180);
            }
            catch
            {
                base.Dispose(true);
                throw;
            }
        }

        /// <summary>
        /// Draws the grey-value profile along the gauge's middle scan line, its derivative and
        /// the threshold, with the edges found, as the check boxes ask.
        /// </summary>
        public override void UpdateControl(bool isChildCall, bool isMouseLeftButtonDown)
        {
            GaugeViews.DrawPlot(this, edgePlot_);
        }

        /// <summary>
        /// A check box shows or hides its curve: the plot's visible_ holds both (1 the grey
        /// levels, 2 their derivative).
        /// </summary>
        private void checkBox_CheckedChanged(object sender, EventArgs e)
        {
            stepValue_ = checkBox2.Checked ? 1 : 0;
            slopeValue_ = checkBox1.Checked ? 2 : 0;
            edgePlot_->visible_ = stepValue_ | slopeValue_;
            UpdateControl(false, false);
        }

        /// <summary>The plot is a window of its own, pinned as a whole.</summary>
        public override Control Control
        {
            get { return this; }
        }
    }
}
