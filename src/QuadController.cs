using System.Runtime.InteropServices;

namespace obroRex
{
    /// <summary>
    /// Child controller that passes all of its updates up to its parent.
    /// </summary>
    class QuadController : GenericChildController
    {
        public unsafe QuadController(Viz.Engine* engine, Viz.AnyVariable* variable, int argumentNode, int argumentIndex, int operationID, [MarshalAs(UnmanagedType.U1)]bool reset)
            : base(engine, variable, argumentNode, argumentIndex, operationID, reset)
        {
            defaultSize_ = 512;
        }

        /// <summary>
        /// With no parent the update is dropped; otherwise the parent is refreshed as a child call,
        /// keeping the mouse state.
        /// </summary>
        public override void UpdateControl([MarshalAs(UnmanagedType.U1)]bool isChildCall, [MarshalAs(UnmanagedType.U1)]bool isMouseLeftButtonDown)
        {
            if (motherController_ != null)
            {
                motherController_.UpdateControl(true, isMouseLeftButtonDown);
            }
        }
        private int defaultSize_;
    }
}
