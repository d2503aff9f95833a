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
        /// The property sheet whose "Show Sample Points" box tells whether the sample points are
        /// drawn; set by whoever makes the sheet.
        /// </summary>
        public EdgeRectanglePropertyPageController propertySheet_;

        /// <summary>
        /// Places the rectangle on the mother controller's image after the mother changes: it is
        /// drawn there from now on, and when the image is not the size it was placed on (image
        /// size and origin in imageWidth_, imageHeight_, orgX_, orgY_), it is laid round the
        /// image's middle, half its width and height. An empty image leaves the placing to the
        /// engine's first measure.
        /// </summary>
        public void ResetEdgeRectanglePosition()
        {
            if (!GaugeViews.IsNewImage(motherController_, this, ref imageWidth_, ref imageHeight_, ref orgX_, ref orgY_))
                return;

            Viz.Point2D center;
            center.x_ = imageWidth_ / 2.0;
            center.y_ = imageHeight_ / 2.0;
            Viz.Point2D size;
            size.x_ = imageWidth_ / 2.0;
            size.y_ = imageHeight_ / 2.0;
            Viz.EdgeRectangle.Set(Tool, &center, &size, 0, System.Math.Min(size.x_, size.y_) / 4);
        }

        private Viz.EdgeRectangle* Tool
        {
            get { return (Viz.EdgeRectangle*)Viz.AnyVariable.GetTool(currentVariable_); }
        }

        /// <summary>
        /// Draws the gauge with its handles and the edges found, and its sample points while the
        /// sheet's "Show Sample Points" box is checked.
        /// </summary>
        public override void UpdateChildControl()
        {
            Viz.EdgeRectangle.Draw(Tool, true, propertySheet_.VisibleSamples, GaugeViews.Canvas(motherController_));
        }

        public override Viz.DraggingHandles HitTest(int x, int y)
        {
            return Viz.EdgeRectangle.HitTest(Tool, x, y);
        }

        /// <summary>
        /// Moves the grabbed handle, the centre kept on the image, and reports the change: the
        /// engine already holds the new place, so the run only updates the controls.
        /// </summary>
        public override void Drag(int x, int y, [MarshalAs(UnmanagedType.U1)]bool isMouseLeftButtonDown)
        {
            Viz.EdgeRectangle.Drag(Tool, x, y, imageWidth_, imageHeight_);
            if (controllerEventDelegate_ != null)
                controllerEventDelegate_(currentOperation_, currentVariable_, true, false, isMouseLeftButtonDown, IsExternalWidget);
        }
    }
}
