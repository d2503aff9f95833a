/*
 * Builds the parameter sheet of a 2D code reader from the static node list that AddNode fills,
 * opening on the first node's page. ChangePage rebuilds the page for the node given and tells the
 * listener, with all three flags false.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace obroRex
{
    unsafe partial class Code2DReaderPropertyPageController : PropertySheetController
    {
        public static void AddNode(int node)
        {
            propertyPageNodes_.Add(node);
        }

        public override System.Collections.ObjectModel.Collection<int> GetPropertyPageNodes()
        {
            return propertyPageNodes_;
        }

        public Code2DReaderPropertyPageController(Form parentForm, Viz.Engine* engine, Viz.AnyVariable* variable, int argumentNode, int argumentIndex, int operationID, [MarshalAs(UnmanagedType.U1)]bool reset)
            : base(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset)
        {
            // At least one node must be registered first, or propertyPageNodes_[0] throws and the
            // sheet is disposed before the exception goes on.
            try
            {
                this.numberPages_ = propertyPageNodes_.Count;
                this.menuType_ = PropertySheetController.menuType.param_;

                this.CreateSubMenu(propertyPageNodes_);
                this.SelectPage(0, this.menuType_);
                this.SetPageTitle(propertyPageNodes_[0], "");
                this.AddProperties(propertyPageNodes_[0]);
                this.BuildPage();
                subTabMenu_.pageChanged_ += new TabGroupWidget.PageChanged(SubTabMenuChangeEvent);
            }
            catch
            {
                base.Dispose(true);
                throw;
            }
        }

    public void ChangePage(ValueType node)
    {
        this.ResetPage();
        // The node arrives boxed, and unboxing to int throws if it holds any other value type.
        this.SetPageTitle((int)node, "");
        this.AddProperties((int)node);
        this.BuildPage();
        if (controllerEventDelegate_ != null)
        {
            controllerEventDelegate_(CurrentOperation, currentVariable_, false, false, false, IsExternalWidget);
        }
    }
    }
}
