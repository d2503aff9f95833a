namespace obroRex
{
    /// <summary>
    /// Child controller for the snake-gauge operation; everything it does comes from
    /// GenericChildController.
    /// </summary>
    class SnakeGaugeController : GenericChildController
    {
        unsafe public SnakeGaugeController( Viz.Engine* engine, Viz.AnyVariable* variable, int argumentNode, int argumentIndex, int operationID, bool reset )
            :
            base( engine, variable, argumentNode, argumentIndex, operationID, reset )
        {
        }
    }
}
