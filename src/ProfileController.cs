using System.Runtime.InteropServices;

namespace obroRex
{
    /// <summary>
    /// The profile's segment on the image: drawn with its band, dragged by its ends or its middle.
    /// Its start is the profile's anchor, so a drag that moves it moves the anchor too. It is also
    /// the manipulator the profile's anchor, thickness and position controllers read the segment
    /// from.
    /// </summary>
    class ProfileController : GenericChildController
    {
        unsafe public ProfileController(Viz.Engine* engine, Viz.AnyVariable* variable, int argumentNode, int argumentIndex, int operationID, [MarshalAs(UnmanagedType.U1)]bool reset)
            : base(engine, variable, argumentNode, argumentIndex, operationID, reset)
        {
        }

        /// <summary>The profile's native structure.</summary>
        public unsafe Viz.Profile* Profile
        {
            get { return (Viz.Profile*)Viz.AnyVariable.GetTool(currentVariable_); }
        }

        /// <summary>The segment is drawn on the mother's image from now on.</summary>
        public override void SetMotherController(IController motherController)
        {
            if (motherController_ != motherController)
            {
                motherController_ = motherController;
                motherController_.AddChild(this);
            }
        }

        public override unsafe void UpdateChildControl()
        {
            Viz.Profile.Draw(Profile, true, (System.Drawing.Bitmap)((ImageForm)motherController_.Control).pictureBox2.Image);
        }

        public override unsafe Viz.DraggingHandles HitTest(int x, int y)
        {
            return Viz.Profile.HitTest(Profile, x, y);
        }

        /// <summary>
        /// Moves the grabbed handle, writes the segment's start into the operation's anchor and
        /// reports the change: the engine already holds both, so the run only updates the
        /// controls.
        /// </summary>
        public override unsafe void Drag(int x, int y, [MarshalAs(UnmanagedType.U1)]bool isMouseLeftButtonDown)
        {
            Viz.Profile.Drag(Profile, x, y);
            Viz.EdgePointGauge line = Viz.Profile.Line(Profile);
            Viz.Point2D start;
            start.x_ = line.StartX;
            start.y_ = line.StartY;
            int[] arguments = Viz.Catalogue.GetChildren(Viz.Catalogue.Get(argumentNode_).Parent);
            for (int i = 0; i < arguments.Length; i++)
                if (Viz.Catalogue.Get(arguments[i]).Type == parameterType.XYProfil)
                    Viz.AnyVariable.Set(Viz.Engine.GetArgument(engine_, Viz.Engine.IndexOf(engine_, currentOperation_), i), arguments[i], start);
            if (controllerEventDelegate_ != null)
                controllerEventDelegate_(currentOperation_, currentVariable_, true, false, isMouseLeftButtonDown, IsExternalWidget);
        }
    }
}
