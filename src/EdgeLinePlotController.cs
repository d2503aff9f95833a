using System;
using System.Windows.Forms;

namespace obroRex
{
    /// <summary>
    /// Plot view for edge lines; it keeps its checkboxes pinned to the right edge when resized.
    /// </summary>
    unsafe class EdgeLinePlotController : GenericPlotController
    {
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.CheckBox checkBox2;

        private Viz.EdgePlot* edgePlot_;

        private bool isButtonLeftDown_;

        private int stepValue_;
        private int slopeValue_;

        /// <summary>
        /// resizeMutex_ tells a resize made by code apart from one made by the user.
        /// </summary>
        public override void ImageForm_Resize( object sender, EventArgs e )
        {
            Control control = (Control)sender;
            if( !resizeMutex_ )
            {
                // This is a mouse/user event
                if( control.ClientSize.Width > minImageWidth_ && control.ClientSize.Height > toolBarHeight_ )
                {
                    checkBox2.Location = new System.Drawing.Point( control.ClientSize.Width - 180, 5 );
                    checkBox1.Location = new System.Drawing.Point( control.ClientSize.Width - 90, 5 );

                    SetSize( control.ClientSize.Width, control.ClientSize.Height - toolBarHeight_ );

                    UpdateControl( false, false );
                }
            }
            else
            {
                // This is a call from AutomaticResizeForm
                checkBox2.Location = new System.Drawing.Point( control.ClientSize.Width - 180, 5 );
                checkBox1.Location = new System.Drawing.Point( control.ClientSize.Width - 90, 5 );
            }
            // The flag is cleared on every path, so it covers only one resize.
            resizeMutex_ = false;
        }

        unsafe public void ImageForm_MouseDown( object sender, MouseEventArgs e )
        {
            if ( e.Button == MouseButtons.Left )
            {
                isButtonLeftDown_ = true;
            }
            // edgePlot_ must be set before this runs, because it is dereferenced here.
            if ( edgePlot_->visible_ != 0 )
            {
                pictureBox2.Cursor = Cursors.Cross;
            }
        }

        /// <summary>
        /// Builds the engine's edge plot for the tool (edgePlot_), the two toolbar checkboxes
        /// (the grey levels, stepValue_, and their derivative, slopeValue_, both shown at first)
        /// and the mouse wiring of the canvas, which drags the plot's threshold lines.
        /// </summary>
        unsafe public EdgeLinePlotController( Form parentForm, Viz.Engine* engine, Viz.AnyVariable* variable, int argumentNode, int argumentIndex, int operationID, bool reset )
            : base( parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset )
        {
            try
            {
                edgePlot_ = GaugeViews.ConstructPlot();
                stepValue_ = 1;
                slopeValue_ = 2;
                checkBox2 = GaugeViews.AddCheckBox( this, "checkBox2", "Profile", checkBox_CheckedChanged );
                checkBox1 = GaugeViews.AddCheckBox( this, "checkBox1", "Slope", checkBox_CheckedChanged );

                pictureBox2.MouseDown += new MouseEventHandler( ImageForm_MouseDown );
                pictureBox2.MouseUp += ( sender, e ) => isButtonLeftDown_ = false;
                GaugeViews.DragThreshold( this, edgePlot_ );

                Location = new System.Drawing.Point( 640, 190 );
                SetSize( 350, 180 );
            }
            catch
            {
                base.Dispose( true );
                throw;
            }
        }

        /// <summary>
        /// Draws the grey-value profile along the gauge's middle scan line, its derivative and
        /// the threshold, with the edges found, as the checkboxes ask.
        /// </summary>
        public override void UpdateControl( bool isChildCall, bool isMouseLeftButtonDown )
        {
            GaugeViews.DrawPlot( this, edgePlot_ );
        }

        /// <summary>
        /// A checkbox shows or hides its curve: the plot's visible_ holds both (1 the grey levels,
        /// 2 their derivative).
        /// </summary>
        private void checkBox_CheckedChanged( object sender, EventArgs e )
        {
            stepValue_ = checkBox2.Checked ? 1 : 0;
            slopeValue_ = checkBox1.Checked ? 2 : 0;
            edgePlot_->visible_ = stepValue_ | slopeValue_;
            UpdateControl( false, false );
        }

        /// <summary>The plot is a window of its own, pinned as a whole.</summary>
        public override Control Control
        {
            get
            {
                return this;
            }
        }
    }
}
