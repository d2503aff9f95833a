/*
 * Builds the parameter sheet of a 1D code reader from the nodes registered through AddNode, which
 * are static and so shared by every sheet of this type. The constructor opens the first node's
 * page and adds a toolbar button that flips every boolean control whose name starts with "Det".
 * ChangePage rebuilds the page for another node and reports the change through
 * controllerEventDelegate_.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace obroRex
{
    unsafe partial class Code1DReaderPropertyPageController : PropertySheetController
    {
        /// <summary>
        /// Nodes must be added before any sheet is built. The collection keeps duplicates, and each
        /// one counts in numberPages_.
        /// </summary>
        public static void AddNode(int node)
        {
            propertyPageNodes_.Add(node);
        }

        public override System.Collections.ObjectModel.Collection<int> GetPropertyPageNodes()
        {
            return propertyPageNodes_;
        }

        public Code1DReaderPropertyPageController(Form parentForm, Viz.Engine* engine, Viz.AnyVariable* variable, int argumentNode, int argumentIndex, int operationID, [MarshalAs(UnmanagedType.U1)]bool reset)
            : base(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset)
        {
            // Needs at least one registered node: with none, propertyPageNodes_[0] throws, and the
            // catch disposes the half-built sheet before rethrowing.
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

                ToggleSymbologies_ = new Button();
                ToggleSymbologies_.AutoSize = true;
                this.ToggleSymbologies_.Location = new System.Drawing.Point(30, 2);
                this.ToggleSymbologies_.Margin = new System.Windows.Forms.Padding(0);
                this.ToggleSymbologies_.TabIndex = 0;
                this.ToggleSymbologies_.Text = "Toggle Symbologies";
                this.ToggleSymbologies_.UseVisualStyleBackColor = true;
                this.ToggleSymbologies_.Click += new System.EventHandler(this.button1_Click);
                panel1.Controls.Add(this.ToggleSymbologies_);
            }
            catch
            {
                base.Dispose(true);
                throw;
            }
        }

        public void button1_Click(object sender, EventArgs e)
        {
            // Every local controller's name must have at least three characters, since
            // Substring(0, 3) throws on shorter ones. Each name starting with "Det" must belong to
            // a BoolController, or the cast throws.
            int i = 0;
            while (i < this.propertySheet_.localControllers_.Count)
            {
                if (this.propertySheet_.localControllers_[i].ControllerName.Substring(0, 3) == "Det")
                {
                    BoolController controller = (BoolController)propertySheet_.localControllers_[i];
                    controller.checkBox1.Checked = !controller.checkBox1.Checked;
                }
                i++;
            }
        }

        public void ChangePage(ValueType node)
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
    }
}
