using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace obroRex
{
    partial class SiteController : XYController
    {
        /// <summary>
        /// Image size and origin begin at -1, meaning not yet known, until a position is computed.
        /// </summary>
        public unsafe SiteController(Viz.Engine* engine, Viz.AnyVariable *variable, int argumentNode, int argumentIndex,
            int operationID, [MarshalAs(UnmanagedType.U1)]bool reset, [MarshalAs(UnmanagedType.U1)]bool isProperty)
            :
            base(engine, variable, argumentNode, argumentIndex, operationID, reset, isProperty)
        {
            
            imageHeight_ = -1;
            imageWidth_ = -1;
            orgX_ = -1;
            orgY_ = -1;

        }

        /// <summary>
        /// Recomputes the site position instead of the base ResetLocation whenever a different
        /// parent is attached.
        /// </summary>
        public override void SetMotherController(IController motherController)
        {
            if (motherController_ != motherController)
            {
                motherController_ = motherController;
                ResetSitePosition();
            }
        }

        #region Fields

        private int imageHeight_;
        private int imageWidth_;
        private int orgX_;
        private int orgY_;
        #endregion

        /// <summary>
        /// Places the site on the mother controller's image after the mother changes: it is drawn
        /// and dragged there from now on, and when the image is not the size the site was placed
        /// on (image size and origin in imageWidth_, imageHeight_, orgX_, orgY_), the site goes to
        /// its middle. An empty image leaves the placing to the engine's first measure.
        /// </summary>
        public unsafe void ResetSitePosition()
        {
            if (!GaugeViews.IsNewImage(motherController_, this, ref imageWidth_, ref imageHeight_, ref orgX_, ref orgY_))
                return;

            Viz.Point2D center;
            center.x_ = imageWidth_ / 2.0;
            center.y_ = imageHeight_ / 2.0;
            Viz.AnyVariable.Set(currentVariable_, argumentNode_, center);
        }

        /// <summary>
        /// Draws the path's sites on the mother controller's image, the current one (this
        /// controller's point, dragged on the image) with its handle.
        /// </summary>
        public override unsafe void UpdateChildControl()
        {
            Viz.Site.Draw((Viz.Site*)Viz.AnyVariable.GetTool(currentVariable_), true, GaugeViews.Canvas(motherController_));
        }
    }
}
