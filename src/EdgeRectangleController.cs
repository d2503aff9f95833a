using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace obroRex
{
    unsafe partial class EdgeRectangleController : GenericChildController
    {
        /// <summary>
        /// Image size and origin start at -1, so the first real values can be told apart from an
        /// unset state.
        /// </summary>
        public EdgeRectangleController(Viz.Engine* engine, Viz.AnyVariable* variable, int argumentNode, int argumentIndex, int operationID, [MarshalAs(UnmanagedType.U1)]bool reset)
            : base(engine, variable, argumentNode, argumentIndex, operationID, reset)
        {
            imageHeight_ = -1;
            imageWidth_  = -1;
            orgX_ = -1;
            orgY_ = -1;
        }

        /// <summary>
        /// Does not redraw itself; it forwards the update to its mother controller, flagged as a
        /// child call. Without a mother it does nothing.
        /// </summary>
        public override void UpdateControl([MarshalAs(UnmanagedType.U1)]bool isChildCall, [MarshalAs(UnmanagedType.U1)]bool isMouseLeftButtonDown)
        {
            IController motherController = this.motherController_;
            if (motherController != null)
            {
                motherController.UpdateControl(true, isMouseLeftButtonDown);
            }
        }

        public override void SetMotherController(IController motherController)
        {
            // The rectangle position is reset only when the mother actually changes, so assigning
            // the same mother twice keeps the current position.
            if (this.motherController_ != motherController)
            {
                this.motherController_ = motherController;
                ResetEdgeRectanglePosition();
            }
        }

        private int imageHeight_;
        private int imageWidth_;

        private int orgX_;
        private int orgY_;

        /// <summary>
        /// Places the rectangle on the mother controller's image after the mother changes (image
        /// size and origin in imageWidth_, imageHeight_, orgX_, orgY_).
        /// </summary>
        public void ResetEdgeRectanglePosition()
        {
            throw new System.NotImplementedException();
        }
    }
}
