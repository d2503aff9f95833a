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

        /// <summary>
        /// Registers with the mother when it changes, so the window is drawn on its image and
        /// dragged there from now on.
        /// </summary>
        public override void SetMotherController(IController motherController)
        {
            if (motherController_ != motherController)
            {
                motherController_ = motherController;
                motherController_.AddChild(this);
            }
        }

        /// <summary>
        /// Draws the window with its handles and the character cells, the selected one in red, on
        /// the mother's image.
        /// </summary>
        public override void UpdateChildControl()
        {
            System.Drawing.Bitmap canvas = (System.Drawing.Bitmap)((ImageForm)motherController_.Control).pictureBox2.Image;
            Viz.CharReader* reader = (Viz.CharReader*)Viz.AnyVariable.GetTool(currentVariable_);
            Viz.CharReader.Draw(reader, true, canvas);
            Viz.CharReader.DrawResults(reader, true, canvas);
        }

        public override Viz.DraggingHandles HitTest(int x, int y)
        {
            return Viz.CharReader.HitTest((Viz.CharReader*)Viz.AnyVariable.GetTool(currentVariable_), x, y);
        }

        /// <summary>
        /// Moves the grabbed handle of the window to (x, y); the reader holds the new window, so
        /// the run only updates the controls.
        /// </summary>
        public override void Drag(int x, int y, [MarshalAs(UnmanagedType.U1)]bool isMouseLeftButtonDown)
        {
            Viz.CharReader.Drag((Viz.CharReader*)Viz.AnyVariable.GetTool(currentVariable_), x, y);
            if (controllerEventDelegate_ != null)
                controllerEventDelegate_(currentOperation_, currentVariable_, true, false, isMouseLeftButtonDown, IsExternalWidget);
        }
    }
}
