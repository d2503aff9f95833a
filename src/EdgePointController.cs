namespace obroRex
{
    /// <summary>
    /// Child controller for edge points; it passes updates on to its parent view.
    /// </summary>
    class EdgePointController : GenericChildController
    {
        private int imageHeight_;
        private int imageWidth_;
        private int orgX_;
        private int orgY_;

        unsafe public EdgePointController( Viz.Engine* engine, Viz.AnyVariable* variable, int argumentNode, int argumentIndex, int operationID, bool reset )
            : base( engine, variable, argumentNode, argumentIndex, operationID, reset )
        {
            // A value of -1 marks the image size and origin as not yet known.
            orgX_ = -1;
            orgY_ = -1;
            imageHeight_ = -1;
            imageWidth_ = -1;
        }

        public override void UpdateControl( bool isChildCall, bool isMouseLeftButtonDown )
        {
            // Every update goes to the parent with isChildCall set, so the parent redraws the
            // whole view.
            if( motherController_ != null )
                motherController_.UpdateControl( true, isMouseLeftButtonDown );
        }

        public override void SetMotherController( IController motherController )
        {
            // The position is reset only when the parent really changes, so setting the same
            // parent again keeps the current point.
            if( motherController_ != motherController )
            {
                motherController_ = motherController;
                ResetEdgePointPosition();
            }
        }

        /// <summary>
        /// Places the tool on the mother controller's image after the mother changes: it draws
        /// there from now on, and when the image is not the size the tool was placed on (image
        /// size and origin in imageWidth_, imageHeight_, orgX_, orgY_), the gauge is laid across
        /// its middle, half its width long; the gauge of an operation that is not new (reset_
        /// false) keeps its place on the image it first gets. An empty image leaves the placing
        /// to the engine's first measure.
        /// </summary>
        unsafe public void ResetEdgePointPosition()
        {
            motherController_.AddChild( this );

            Viz.Image* image = Viz.AnyVariable.GetImage( motherController_.CurrentVariable );
            if( image->width_ == 0 || ( image->width_ == imageWidth_ && image->height_ == imageHeight_ ) )
                return;

            ImageForm imageForm = (ImageForm)motherController_.Control;
            bool isPlaced = imageWidth_ < 0 && !reset_;
            imageWidth_ = image->width_;
            imageHeight_ = image->height_;
            orgX_ = imageForm.pictureBox2.Left;
            orgY_ = imageForm.pictureBox2.Top;
            if( isPlaced )
                return;

            Viz.Point2D center;
            center.x_ = imageWidth_ / 2.0;
            center.y_ = imageHeight_ / 2.0;
            Viz.EdgePoint.Set( (Viz.EdgePoint*)Viz.AnyVariable.GetTool( currentVariable_ ), &center, imageWidth_ / 2.0, 0 );
        }
    }
}
