using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace obroRex
{
    /// <summary>
    /// Plot view for edge points; when resized, it keeps its two checkboxes pinned to the top-right
    /// corner.
    /// </summary>
    unsafe class EdgePointPlotController : GenericPlotController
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
            if ( !resizeMutex_ )
            {
                // This is a mouse/user event
                if ( control.ClientSize.Width > minImageWidth_ && control.ClientSize.Height > toolBarHeight_ )
                {
                    // The checkboxes sit 90 pixels apart from the right edge; for example, with a
                    // width of 600, they go to x=420 and x=510.
                    checkBox2.Location = new System.Drawing.Point( control.ClientSize.Width - 180, 5 );
                    checkBox1.Location = new System.Drawing.Point( control.ClientSize.Width - 90, 5 );

                    // The plot gets the client area without the toolbar strip.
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
            // The flag is cleared on every path, so only the one resize right after it was set is
            // treated as coming from code.
            resizeMutex_ = false;
        }

        public override Control Control
        {
            get
            {
                return this;
            }
        }

        private void ImageForm_MouseDown( object sender, MouseEventArgs e )
        {
            if ( e.Button == MouseButtons.Left )
            {
                isButtonLeftDown_ = true;
            }
            // This dereferences edgePlot_, so the pointer must be set before any mouse-down
            // reaches this handler.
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
        unsafe public EdgePointPlotController( Form parentForm, Viz.Engine* engine, Viz.AnyVariable* variable, int argumentNode, int argumentIndex, int operationID, bool reset )
            : base( parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset )
        {
            try
            {
                edgePlot_ = Viz.EdgePlot.Construct( (Viz.EdgePlot*)Marshal.AllocHGlobal( sizeof( Viz.EdgePlot ) ) );
                stepValue_ = 1;
                slopeValue_ = 2;
                edgePlot_->visible_ = stepValue_ | slopeValue_;

                checkBox2 = new System.Windows.Forms.CheckBox();
                checkBox2.Name = "checkBox2";
                checkBox2.Size = new System.Drawing.Size( 70, 17 );
                checkBox2.Text = "Profile";
                checkBox2.Checked = true;
                checkBox2.UseVisualStyleBackColor = true;
                checkBox2.CheckedChanged += new EventHandler( checkBox_CheckedChanged );
                panel1.Controls.Add( checkBox2 );

                checkBox1 = new System.Windows.Forms.CheckBox();
                checkBox1.Name = "checkBox1";
                checkBox1.Size = new System.Drawing.Size( 70, 17 );
                checkBox1.Text = "Slope";
                checkBox1.Checked = true;
                checkBox1.UseVisualStyleBackColor = true;
                checkBox1.CheckedChanged += new EventHandler( checkBox_CheckedChanged );
                panel1.Controls.Add( checkBox1 );

                pictureBox2.MouseDown += new MouseEventHandler( ImageForm_MouseDown );
                pictureBox2.MouseDown += new MouseEventHandler( ImageForm_HitTest );
                pictureBox2.MouseMove += new MouseEventHandler( ImageForm_MouseMove );
                pictureBox2.MouseUp += new MouseEventHandler( ImageForm_MouseUp );

                Location = new System.Drawing.Point( 672, 190 );
                SetSize( 320, 180 );
            }
            catch
            {
                base.Dispose( true );
                throw;
            }
        }

        /// <summary>
        /// Draws the grey-value profile along the gauge, its derivative and the threshold, with
        /// the edges found, as the checkboxes ask.
        /// </summary>
        public override void UpdateControl( bool isChildCall, bool isMouseLeftButtonDown )
        {
            Text = Viz.AnyVariable.GetName( currentVariable_ ) + " plot";
            System.Drawing.Bitmap canvas = pictureBox2.Image as System.Drawing.Bitmap;
            if( canvas == null || canvas.Width != pictureBox2.Width || canvas.Height != pictureBox2.Height )
                canvas = new System.Drawing.Bitmap( pictureBox2.Width, pictureBox2.Height );
            Viz.EdgePlot.SetRect( edgePlot_, 0, 0, canvas.Width, canvas.Height );
            Viz.EdgePlot.Draw( edgePlot_, (Viz.EdgePoint*)Viz.AnyVariable.GetTool( currentVariable_ ), canvas );
            pictureBox2.Image = canvas;
            pictureBox2.Invalidate();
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

        /// <summary>
        /// A left press on a threshold line grabs it (the engine keeps the handle for the drags).
        /// </summary>
        private void ImageForm_HitTest( object sender, MouseEventArgs e )
        {
            if ( e.Button == MouseButtons.Left )
                dragHandle_ = Viz.EdgePlot.HitTest( edgePlot_, e.X, e.Y, (Viz.EdgePoint*)Viz.AnyVariable.GetTool( currentVariable_ ) );
        }

        /// <summary>
        /// While the button is down, the grabbed threshold line follows the mouse: the engine sets
        /// the gauge's threshold, and the run that follows only updates the controls.
        /// </summary>
        private void ImageForm_MouseMove( object sender, MouseEventArgs e )
        {
            if ( isButtonLeftDown_ && dragHandle_ != Viz.DraggingHandles.None )
            {
                Viz.EdgePlot.Drag( edgePlot_, e.X, e.Y, (Viz.EdgePoint*)Viz.AnyVariable.GetTool( currentVariable_ ) );
                if ( controllerEventDelegate_ != null )
                    controllerEventDelegate_( currentOperation_, currentVariable_, true, false, true, IsExternalWidget );
            }
        }

        /// <summary>The release puts the line down and ends the drag.</summary>
        private void ImageForm_MouseUp( object sender, MouseEventArgs e )
        {
            isButtonLeftDown_ = false;
            pictureBox2.Cursor = Cursors.Default;
            if ( dragHandle_ != Viz.DraggingHandles.None )
            {
                dragHandle_ = Viz.DraggingHandles.None;
                if ( controllerEventDelegate_ != null )
                    controllerEventDelegate_( currentOperation_, currentVariable_, true, false, false, IsExternalWidget );
            }
        }

        /// <summary>The handle of the plot grabbed by the last press, None when it grabbed nothing.</summary>
        private Viz.DraggingHandles dragHandle_;
    }
}
