namespace obroRex
{
    /// <summary>
    /// Child controller for the comparator operation; everything it does comes from
    /// GenericChildController.
    /// </summary>
    class ComparatorController : GenericChildController
    {
        unsafe public ComparatorController( Viz.Engine* engine, Viz.AnyVariable* variable, int argumentNode, int argumentIndex, int operationID, bool reset )
            :
            base( engine, variable, argumentNode, argumentIndex, operationID, reset )
        {
        }
    }
}
