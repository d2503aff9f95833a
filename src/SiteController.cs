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
        /// Places the site on the mother controller's image after the mother changes.
        /// </summary>
        public void ResetSitePosition()
        {
            throw new System.NotImplementedException();
        }
    }
}
