using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace obroRex
{
    unsafe partial class PathPropertyPageController : PropertySheetController
    {
        /// <summary>
        /// Stores nodes in a static list shared across instances.
        /// </summary>
        public static void AddNode(int node)
        {
            propertyPageNodes_.Add(node);
        }

        public override System.Collections.ObjectModel.Collection<int> GetPropertyPageNodes()
        {
            return propertyPageNodes_;
        }

        /// <summary>
        /// Builds a single page from the first node, so the node list must not be empty.
        /// </summary>
        public PathPropertyPageController(Form parentForm, Viz.Engine* engine, Viz.AnyVariable* variable, int argumentNode, int argumentIndex, int operationID, [MarshalAs(UnmanagedType.U1)]bool reset)
            : base(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset)
        {
            try
            {
                this.numberPages_ = propertyPageNodes_.Count;
                this.menuType_ = PropertySheetController.menuType.type_;

                this.SetPageTitle(propertyPageNodes_[0], "");
                this.AddProperties(propertyPageNodes_[0]);
                this.BuildPage();
            }
            catch
            {
                base.Dispose(true);
                throw;
            }
        }

        /// <summary>
        /// Puts the controls of the external controllers (the current site's place and which site
        /// it is) on the page, under its properties, and builds the page again.
        /// </summary>
        public void BuildPropertySheet()
        {
            this.AddControlFromExternalController("", "");
            this.BuildPage();
        }

    }
}
