using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace obroRex
{
    unsafe partial class ProfilPlotController : GenericPlotController
    {
        /// <summary>
        /// Fixed 512x256 plot. If setup fails, the base part is disposed before rethrowing.
        /// </summary>
        public ProfilPlotController(Form parentForm, Viz.Engine* engine, Viz.AnyVariable* variable, int argumentNode, int argumentIndex, int operationID, [MarshalAs(UnmanagedType.U1)]bool reset)
            : base(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset)
        {
            try
            {
                this.SetSize(512, 256);
            }
            catch
            {
                base.Dispose(true);
                throw;
            }
        }

        /// <summary>
        /// Draws the grey-value profile on the canvas.
        /// </summary>
        public override void UpdateControl([MarshalAs(UnmanagedType.U1)]bool isChildCall, [MarshalAs(UnmanagedType.U1)]bool isMouseLeftButtonDown)
        {
            throw new System.NotImplementedException();
        }
    }
}
