namespace obroRex
{
    /// <summary>
    /// Child controller for edge arcs; it passes updates on to its parent view.
    /// </summary>
    class EdgeArcController : GenericChildController
    {
        /// <summary>
        /// The property sheet whose "Show Sample Points" box tells whether the sample points are
        /// drawn; set by whoever makes the sheet.
        /// </summary>
        public EdgeArcPropertyPageController propertySheet_;

        private int imageHeight_;
        private int imageWidth_;
        private int orgX_;
        private int orgY_;

        unsafe public EdgeArcController( Viz.Engine* engine, Viz.AnyVariable* variable, int argumentNode, int argumentIndex, int operationID, bool reset )
            : base( engine, variable, argumentNode, argumentIndex, operationID, reset )
        {
            // A value of -1 marks the image size and origin as not yet known.
            imageHeight_ = -1;
            imageWidth_ = -1;
            orgX_ = -1;
            orgY_ = -1;
        }

        public override void UpdateControl( bool isChildCall, bool isMouseLeftButtonDown )
        {
            if( motherController_ != null )
                motherController_.UpdateControl( true, isMouseLeftButtonDown );
        }

        public override void SetMotherController( IController motherController )
        {
            // The arc position is reset only when the parent really changes.
            if ( motherController_ != motherController )
            {
                motherController_ = motherController;
                ResetEdgeArcPosition();
            }
        }

        /// <summary>
        /// Places the tool on the mother controller's image after the mother changes: it draws
        /// there from now on, and when the image is not the size the tool was placed on (image size
        /// and origin in imageWidth_, imageHeight_, orgX_, orgY_), the arc is laid round its
        /// middle, its radius a quarter of the image's smaller side. An empty image leaves the
        /// placing to the engine's first measure.
        /// </summary>
        unsafe public void ResetEdgeArcPosition()
        {
            if( !GaugeViews.IsNewImage( motherController_, this, ref imageWidth_, ref imageHeight_, ref orgX_, ref orgY_ ) )
                return;

            Viz.Point2D center;
            center.x_ = imageWidth_ / 2.0;
            center.y_ = imageHeight_ / 2.0;
            Viz.EdgeArc.Set( Tool, &center, System.Math.Min( imageWidth_, imageHeight_ ) / 4.0, System.Math.Min( imageWidth_, imageHeight_ ) / 8.0 );
        }

        unsafe private Viz.EdgeArc* Tool
        {
            get { return (Viz.EdgeArc*)Viz.AnyVariable.GetTool( currentVariable_ ); }
        }

        /// <summary>
        /// Draws the gauge with its handles and the edges found, and its sample points while the
        /// sheet's "Show Sample Points" box is checked.
        /// </summary>
        public override unsafe void UpdateChildControl()
        {
            Viz.EdgeArc.Draw( Tool, true, propertySheet_.VisibleSamples, GaugeViews.Canvas( motherController_ ) );
        }

        public override unsafe Viz.DraggingHandles HitTest( int x, int y )
        {
            return Viz.EdgeArc.HitTest( Tool, x, y );
        }

        /// <summary>
        /// Moves the grabbed handle and reports the change: the engine already holds the new
        /// place, so the run only updates the controls.
        /// </summary>
        public override unsafe void Drag( int x, int y, bool isMouseLeftButtonDown )
        {
            Viz.EdgeArc.Drag( Tool, x, y );
            if( controllerEventDelegate_ != null )
                controllerEventDelegate_( currentOperation_, currentVariable_, true, false, isMouseLeftButtonDown, IsExternalWidget );
        }
    }
}
