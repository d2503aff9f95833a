namespace obroRex
{
    /// <summary>
    /// Child controller for the edge-map operation: the edge pixels drawn on its mother's image.
    /// </summary>
    class EdgeMapController : GenericChildController
    {
        unsafe public EdgeMapController( Viz.Engine* engine, Viz.AnyVariable* variable, int argumentNode, int argumentIndex, int operationID, bool reset )
            : 
            base( engine, variable, argumentNode, argumentIndex, operationID, reset )
        {
        }

        /// <summary>
        /// The property sheet whose "View Vector Endpoints" box tells what the drawing shows; set
        /// by whoever makes the sheet.
        /// </summary>
        public EdgeMapPropertyPageController propertySheet_;

        /// <summary>The edge map is drawn on the mother's image from now on.</summary>
        public override void SetMotherController( IController motherController )
        {
            if( motherController_ != motherController )
            {
                motherController_ = motherController;
                motherController_.AddChild( this );
            }
        }

        /// <summary>
        /// Draws the edge pixels on the mother's image, with the ends of their gradient vectors
        /// while the sheet's "View Vector Endpoints" box is checked.
        /// </summary>
        public override unsafe void UpdateChildControl()
        {
            Viz.EdgeMap* edgeMap = (Viz.EdgeMap*)Viz.AnyVariable.GetTool( currentVariable_ );
            Viz.EdgeMap.Select( edgeMap, propertySheet_.VisibleEndpoints ? 1 : 0 );
            Viz.EdgeMap.Draw( edgeMap, GaugeViews.Canvas( motherController_ ) );
        }

        /// <summary>The edge map has nothing to drag: a press never grabs it.</summary>
        public override Viz.DraggingHandles HitTest( int x, int y )
        {
            return Viz.DraggingHandles.None;
        }
    }
}
