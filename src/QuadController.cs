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

        /// <summary>The corner a press grabbed, for the drags that follow.</summary>
        private int corner_;

        /// <summary>The quad of the variable's tool (a geometry's points).</summary>
        private unsafe Viz.Quad* Quad
        {
            get { return (Viz.Quad*)Viz.AnyVariable.GetTool(currentVariable_); }
        }

        /// <summary>The quad is drawn and dragged on the mother's image from now on.</summary>
        public override void SetMotherController(IController motherController)
        {
            if (motherController_ != motherController)
            {
                motherController_ = motherController;
                motherController_.AddChild(this);
            }
        }

        /// <summary>Draws the quad's sides, its diagonals and a handle on each corner.</summary>
        public override unsafe void UpdateChildControl()
        {
            Viz.Quad.Draw(Quad, true, true, (System.Drawing.Bitmap)((ImageForm)motherController_.Control).pictureBox2.Image);
        }

        /// <summary>Point when (x, y) grabs one of the corners, the last drawn first.</summary>
        public override unsafe Viz.DraggingHandles HitTest(int x, int y)
        {
            for (corner_ = 3; corner_ >= 0; corner_--)
                if (Viz.Point2D.HitTest(Viz.Quad.Point(Quad, corner_), x, y) != Viz.DraggingHandles.None)
                    return Viz.DraggingHandles.Point;
            return Viz.DraggingHandles.None;
        }

        /// <summary>
        /// The grabbed corner goes to (x, y) and the change is reported: the engine already holds
        /// the new corner, so the run only updates the controls.
        /// </summary>
        public override unsafe void Drag(int x, int y, [MarshalAs(UnmanagedType.U1)]bool isMouseLeftButtonDown)
        {
            Viz.Point2D.Drag(Viz.Quad.Point(Quad, corner_), x, y);
            if (controllerEventDelegate_ != null)
                controllerEventDelegate_(currentOperation_, currentVariable_, true, false, isMouseLeftButtonDown, IsExternalWidget);
        }
    }
}
