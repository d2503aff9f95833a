using System;
using System.Drawing;
using System.Windows.Forms;

namespace obroRex
{
    unsafe partial class EdgeRectanglePlotController : GenericPlotController
    {
        private CheckBox checkBox1;
        private CheckBox checkBox2;
        private Viz.EdgePlot* edgePlot_;

        private bool isButtonLeftDown_;
        private int stepValue_;
        private int slopeValue_;

        /// <summary>
        /// Resizes the plot area and places the two toolbar check boxes 180 and 90 pixels from the
        /// right edge. While resizeMutex_ is set, only the check boxes move.
        /// </summary>
        public override void ImageForm_Resize(object sender, EventArgs e)
        {
            Control control = (Control)sender;
            if (resizeMutex_ == false)
            {
                if (control.ClientSize.Width > minImageWidth_  &&
                    control.ClientSize.Height > toolBarHeight_)
                {
                    checkBox2.Location = new Point(control.ClientSize.Width - 180, 5);
                    checkBox1.Location = new Point(control.ClientSize.Width - 90, 5);

                    // The toolbar height is subtracted, so only the area below the toolbar is
                    // handed to the plot.
                    SetSize(control.ClientSize.Width, control.ClientSize.Height - toolBarHeight_);
                    UpdateControl(false, false);
                }
            }
            else
            {
                checkBox2.Location = new Point(control.ClientSize.Width - 180, 5);
                checkBox1.Location = new Point(control.ClientSize.Width - 90, 5);
            }
            // Cleared on every call, so a suppressed resize affects only the next event.
            resizeMutex_ = false;
        }

        public void ImageForm_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                isButtonLeftDown_ = true;
            }
            // The first int of the plot structure is taken as a flag; a nonzero value shows a
            // cross cursor.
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
        public EdgeRectanglePlotController(Form parentForm, Viz.Engine* engine, Viz.AnyVariable* variable, int argumentNode, int argumentIndex, int operationID, bool reset)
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
