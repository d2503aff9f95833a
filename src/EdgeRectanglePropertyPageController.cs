/*
 * Builds the parameter sheet of the edge rectangle gauge from the static nodes that AddNode
 * collects, opening on the second node's page. It owns the "Show Sample Points" box, which the
 * gauge's drawing reads through VisibleSamples. Ticking the box makes the mother controller
 * redraw.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace obroRex
{
    unsafe partial class EdgeRectanglePropertyPageController : PropertySheetController
    {
        public static void AddNode(int node)
        {
            propertyPageNodes_.Add(node);
        }
        public override System.Collections.ObjectModel.Collection<int> GetPropertyPageNodes()
        {
            return propertyPageNodes_;
        }
        private void ChangePage(ValueType node)
        {
            this.ResetPage();
            this.SetPageTitle((int)node, "");
            this.AddProperties((int)node);
            this.BuildPage();
            if (controllerEventDelegate_ != null)
            {
                controllerEventDelegate_(CurrentOperation, currentVariable_, false, false, false, IsExternalWidget);
            }
        }
        public EdgeRectanglePropertyPageController(Form parentForm, Viz.Engine* engine, Viz.AnyVariable* variable, int argumentNode, int argumentIndex, int operationID, [MarshalAs(UnmanagedType.U1)]bool reset)
            : base(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset)
        {
            // SelectPage(1) and propertyPageNodes_[1] need at least two registered nodes. With
            // fewer, the indexer throws and the catch disposes the sheet before rethrowing.
            try
            {
                this.numberPages_ = propertyPageNodes_.Count;
                this.menuType_ = PropertySheetController.menuType.param_;

                this.CreateSubMenu(propertyPageNodes_);
                this.SelectPage(1, this.menuType_);
                this.SetPageTitle(propertyPageNodes_[1], "");
                this.AddProperties(propertyPageNodes_[1]);
                this.BuildPage();
                subTabMenu_.pageChanged_ += new TabGroupWidget.PageChanged(SubTabMenuChangeEvent);
            }
            catch
            {
                base.Dispose(true);
                throw;
            }
        }
        /// <summary>
        /// Must run before VisibleSamples is read, since checkBox1 stays null until here. The box
        /// starts checked, so sample points show by default.
        /// </summary>
        public void BuildPropertySheet()
        {
            checkBox1 = new CheckBox();
            checkBox1.AutoSize = true;
            this.checkBox1.Checked = true;
            this.checkBox1.Location = new System.Drawing.Point(0, 0);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(80, 17);
            this.checkBox1.Text = "Show Sample Points";
            this.checkBox1.UseVisualStyleBackColor = true;
            // This second Location is the one that holds; the (0, 0) set above is overwritten.
            this.checkBox1.Location = new System.Drawing.Point(85, 3);
            this.panel1.Controls.Add(this.checkBox1);
            checkBox1.CheckedChanged += new EventHandler(checkBox1_CheckedChanged);
        }

        public System.Boolean VisibleSamples
        {
            // U1 marshals the result as a single byte for native callers.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return checkBox1.Checked;
            }
        }
    }
}
