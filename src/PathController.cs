using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace obroRex
{
    unsafe partial class PathController : GenericChildController
    {
        /// <summary>
        /// All setup happens in the base controller.
        /// </summary>
        public PathController(Viz.Engine* engine, Viz.AnyVariable* variable, int argumentNode, int argumentIndex, int operationID, [MarshalAs(UnmanagedType.U1)]bool reset)
            : base(engine, variable, argumentNode, argumentIndex, operationID, reset)
        {
        }

        /// <summary>The path is drawn on the mother's image from now on.</summary>
        public override void SetMotherController(IController motherController)
        {
            if (motherController_ != motherController)
            {
                motherController_ = motherController;
                motherController_.AddChild(this);
            }
        }

        /// <summary>Draws the path in green and the edges found on it; its sites are the site controller's to draw.</summary>
        public override void UpdateChildControl()
        {
            Viz.Path.Draw((Viz.Path*)Viz.AnyVariable.GetTool(currentVariable_), (int)Viz.PredefinedColors.Lime, true, GaugeViews.Canvas(motherController_));
        }

        /// <summary>The path is moved by its sites: a press never grabs the path itself.</summary>
        public override Viz.DraggingHandles HitTest(int x, int y)
        {
            return Viz.DraggingHandles.None;
        }
    }
}
