/*
 * Builds the type sheet of the histogram. The constructor only records the page count and menu
 * kind; BuildPropertySheet later fills the page from the first registered node and indents the
 * first property's control.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace obroRex
{
    unsafe partial class HistogramPropertyPageController : PropertySheetController
    {
        public static void AddNode(int node)
        {
            propertyPageNodes_.Add(node);
        }

        public override System.Collections.ObjectModel.Collection<int> GetPropertyPageNodes()
        {
            return propertyPageNodes_;
        }

        public HistogramPropertyPageController(Form parentForm, Viz.Engine* engine, Viz.AnyVariable* variable, int argumentNode, int argumentIndex, int operationID, [MarshalAs(UnmanagedType.U1)]bool reset)
            : base(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset)
        {
            try
            {
                this.numberPages_  = propertyPageNodes_.Count;
                this.menuType_ = PropertySheetController.menuType.type_;
            }
            catch
            {
                base.Dispose(true);
                throw;
            }
        }

        public void BuildPropertySheet()
        {
            this.SetPageTitle(propertyPageNodes_[0], "");
            this.AddProperties(propertyPageNodes_[0]);
            // The empty names are passed on, but AddControlFromExternalController ignores both.
            String externalController = "";
            this.AddControlFromExternalController(externalController, externalController);
            this.BuildPage();
        }

        public void AddControlFromExternalController(String controllerName, String targetPageName)
        {
            // Requires AddProperties to have made at least one property controller. Its control is
            // moved 12 pixels right and added again as an external control.
            this.propertyControllers_[0].Control.Margin = new Padding(12, 3, 0, 0);
            this.AddPropertyExternalControl(propertyControllers_[0].Control, true);
        }
    }
}
