namespace obroRex
{
    /// <summary>
    /// Child controller for edge arcs; it passes updates on to its parent view.
    /// </summary>
    class EdgeArcController : GenericChildController
    {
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
        /// Places the tool on the mother controller's image after the mother changes (image size
        /// and origin in imageWidth_, imageHeight_, orgX_, orgY_).
        /// </summary>
        public void ResetEdgeArcPosition()
        {
            throw new System.NotImplementedException();
        }
    }
}
