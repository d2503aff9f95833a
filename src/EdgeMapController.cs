namespace obroRex
{
    /// <summary>
    /// Child controller for the edge-map operation; everything it does comes from
    /// GenericChildController.
    /// </summary>
    class EdgeMapController : GenericChildController
    {
        unsafe public EdgeMapController( Viz.Engine* engine, Viz.AnyVariable* variable, int argumentNode, int argumentIndex, int operationID, bool reset )
            : 
            base( engine, variable, argumentNode, argumentIndex, operationID, reset )
        {
        }
    }
}
