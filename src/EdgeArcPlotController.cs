using System;
using System.Windows.Forms;

namespace obroRex
{
    /// <summary>
    /// Plot view for edge arcs; it keeps its checkboxes pinned to the right edge when resized.
    /// </summary>
    unsafe class EdgeArcPlotController : GenericPlotController
    {
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.CheckBox checkBox2;

        private Viz.EdgePlot* edgePlot_;

        private bool isButtonLeftDown_;

        private int stepValue_;
        private int slopeValue_;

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

        unsafe private void ImageForm_MouseDown( object sender, MouseEventArgs e )
        {
            if ( e.Button == MouseButtons.Left )
            {
                isButtonLeftDown_ = true;
            }
            // edgePlot_ must be set before any mouse-down reaches this handler.
            if ( edgePlot_->visible_ != 0 )
            {
                pictureBox2.Cursor = Cursors.Cross;
            }
        }

        /// <summary>
        /// Builds the engine's edge plot for the tool (edgePlot_), the two toolbar checkboxes and
        /// the mouse wiring of the canvas; the plot cannot exist without the engine.
        /// </summary>
        unsafe public EdgeArcPlotController( Form parentForm, Viz.Engine* engine, Viz.AnyVariable* variable, int argumentNode, int argumentIndex, int operationID, bool reset )
            : base( parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset )
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Draws the grey-value profile along the gauge, its derivative and the threshold.
        /// </summary>
        public override void UpdateControl( bool isChildCall, bool isMouseLeftButtonDown )
        {
            throw new NotImplementedException();
        }
    }
}
