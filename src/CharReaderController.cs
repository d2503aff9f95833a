using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace obroRex
{
    unsafe partial class CharReaderController : GenericChildController
    {
        /// <summary>
        /// All setup happens in the base controller.
        /// </summary>
        public CharReaderController(Viz.Engine* engine, Viz.AnyVariable* variable, int argumentNode, int argumentIndex, int operationID, [MarshalAs(UnmanagedType.U1)]bool reset)
            : base(engine, variable, argumentNode, argumentIndex, operationID, reset)
        {
        }
    }
}
