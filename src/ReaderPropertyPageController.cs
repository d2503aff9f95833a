/*
 * Builds the parameter sheet of a character reader, with an extra "Font" page that shows a raw
 * check box and a font picture box taken from the first property controller's table.
 * BuildPropertySheet finds those two controls and makes sure a Font page exists and is selected.
 * ChangePage rebuilds the chosen node's page and adds both controls back only when the Font page
 * is the selected one.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace obroRex
{
    unsafe partial class ReaderPropertyPageController : PropertySheetController
    {
        private PictureBox fontPictureBox_;
        private CheckBox rawCheckBox_;

        public static void AddNode(int node)
        {
            propertyPageNodes_.Add(node);
        }

        public override System.Collections.ObjectModel.Collection<int> GetPropertyPageNodes()
        {
            return propertyPageNodes_;
        }

        public ReaderPropertyPageController(Form parentForm, Viz.Engine* engine, Viz.AnyVariable* variable, int argumentNode, int argumentIndex, int operationID, [MarshalAs(UnmanagedType.U1)]bool reset)
            : base(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset)
        {
            try
            {
                // Both stay null until BuildPropertySheet finds them, and
                // AddControlFromExternalController skips whichever is still null.
                this.rawCheckBox_ = null;
                this.fontPictureBox_ = null;

                this.numberPages_ = propertyPageNodes_.Count;
                this.menuType_ = PropertySheetController.menuType.param_;

                this.CreateSubMenu(propertyPageNodes_);
                subTabMenu_.pageChanged_ += new TabGroupWidget.PageChanged(SubTabMenuChangeEvent);
            }
            catch
            {
                base.Dispose(true);
                throw;
            }
        }

        public void BuildPropertySheet()
        {
            // The first property controller's control must be a TableLayoutPanel whose cell (0, 0)
            // is a Panel and whose cell (0, 1) is a PictureBox; the casts throw otherwise.
            TableLayoutPanel table = (TableLayoutPanel)this.propertyControllers_[0].Control;
            Panel panel = (Panel)table.GetControlFromPosition(0, 0);
            int i = 0;
            while (i < panel.Controls.Count)
            {
                // The first child with any Tag is taken as the raw check box and the search stops,
                // so that child must be a CheckBox. If no child has a Tag, rawCheckBox_ stays
                // null.
                if (panel.Controls[i].Tag != null)
                {
                    string tag = (string)panel.Controls[i].Tag;
                    this.rawCheckBox_ = (CheckBox)panel.Controls[i];
                    this.rawCheckBox_.Margin = new Padding(12, 3, 0, 0);
                    break;
                }
                i++;
            }
            this.fontPictureBox_ = (PictureBox)table.GetControlFromPosition(0, 1);
            this.fontPictureBox_.Margin = new Padding(12, 3, 0, 0);
            this.fontPictureBox_.Paint += new PaintEventHandler(PropertySheetController_Paint);
            // SelectPage reports false when no Font page exists; the page is then added and
            // selected.
            if (!this.SelectPage("Font", PropertySheetController.menuType.param_))
            {
                this.AddPage("Font");
                this.SelectPage("Font", PropertySheetController.menuType.param_);
            }
        }

        public void AddControlFromExternalController(String controllerName, String targetPageName)
        {

            if (this.GetSelectedPageName(PropertySheetController.menuType.param_).CompareTo(targetPageName) == 0)
            {
                if (this.rawCheckBox_ != null)
                {
                    this.AddPropertyExternalControl(this.rawCheckBox_, true);
                }
                if (this.fontPictureBox_ != null)
                {
                    this.AddPropertyExternalControl(this.fontPictureBox_,true);
                }
            }
        }

        public void ChangePage(ValueType node)
        {
            this.ResetPage();
            this.SetPageTitle((int)node, "");
            this.AddProperties((int)node);
            // The controls are added only while the Font page is selected, whatever node is given.
            this.AddControlFromExternalController("", "Font");
            this.BuildPage();
            if (controllerEventDelegate_ != null)
            {
                controllerEventDelegate_(CurrentOperation, currentVariable_, false, false, false, IsExternalWidget);
            }
        }
    }
}
