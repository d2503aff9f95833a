namespace obroRex
{
    /// <summary>
    /// Child controller for the snake-gauge operation: the snake drawn point by point on its
    /// mother's image.
    /// </summary>
    class SnakeGaugeController : GenericChildController
    {
        unsafe public SnakeGaugeController( Viz.Engine* engine, Viz.AnyVariable* variable, int argumentNode, int argumentIndex, int operationID, bool reset )
            :
            base( engine, variable, argumentNode, argumentIndex, operationID, reset )
        {
        }

        unsafe private Viz.SnakeGauge* Tool
        {
            get { return (Viz.SnakeGauge*)Viz.AnyVariable.GetTool( currentVariable_ ); }
        }

        private static Viz.Point2D At( int x, int y )
        {
            Viz.Point2D point;
            point.x_ = x;
            point.y_ = y;
            return point;
        }

        /// <summary>The snake is drawn and drawn on, on the mother's image from now on.</summary>
        public override void SetMotherController( IController motherController )
        {
            if( motherController_ != motherController )
            {
                motherController_ = motherController;
                motherController_.AddChild( this );
            }
        }

        /// <summary>Draws the polyline and the edges found on it, then its points, the current one marked.</summary>
        public override unsafe void UpdateChildControl()
        {
            System.Drawing.Bitmap canvas = GaugeViews.Canvas( motherController_ );
            Viz.SnakeGauge.Draw( Tool, false, true, false, canvas );
            Viz.SnakeGauge.DrawPoints( Tool, true, true, canvas );
        }

        /// <summary>
        /// A press adds a point to the snake there, or takes its point under the press: either
        /// becomes the current point, which the drags that follow move.
        /// </summary>
        public override unsafe Viz.DraggingHandles HitTest( int x, int y )
        {
            Viz.SnakeGauge.AddPoint( Tool, At( x, y ) );
            return Viz.DraggingHandles.Point;
        }

        /// <summary>
        /// Moves the current point and reports the change: the engine already holds it, so the
        /// run only updates the controls.
        /// </summary>
        public override unsafe void Drag( int x, int y, bool isMouseLeftButtonDown )
        {
            Viz.SnakeGauge.MovePoint( Tool, At( x, y ) );
            if( controllerEventDelegate_ != null )
                controllerEventDelegate_( currentOperation_, currentVariable_, true, false, isMouseLeftButtonDown, IsExternalWidget );
        }
    }
}
