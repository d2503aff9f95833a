/*
 * Builds the parameter sheet of a profile tool, with an extra "Plot" page that holds a plot
 * picture box taken from the first property controller. BuildPropertySheet grabs that box, wires
 * its resize, paint and right-click handlers, and selects the Plot page. ChangePage rebuilds
 * whichever node is chosen and puts the box back only while the Plot page is selected. The context
 * menu copies the profile values to the clipboard.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace obroRex
{
    unsafe partial class ProfilePropertyPageController : PropertySheetController
    {
        public static void AddNode(int node)
        {
            propertyPageNodes_.Add(node);
        }

        public override System.Collections.ObjectModel.Collection<int> GetPropertyPageNodes()
        {
            return propertyPageNodes_;
        }

        public ProfilePropertyPageController(Form parentForm, Viz.Engine* engine, Viz.AnyVariable* variable, int argumentNode, int argumentIndex, int operationID, [MarshalAs(UnmanagedType.U1)]bool reset)
            : base(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset)
        {
            try
            {
                this.numberPages_  = propertyPageNodes_.Count;
                this.menuType_ = PropertySheetController.menuType.param_;

                this.CreateSubMenu(propertyPageNodes_);
                this.AddPage("Plot");
                subTabMenu_.pageChanged_ += new TabGroupWidget.PageChanged(SubTabMenuChangeEvent);

                // The menu is built once here and shown on right clicks on the plot box.
                MenuItem menu = new MenuItem();
                menu.Text = "&Copy values to Clipboard";
                menu.Click += new EventHandler(ProfilPlot_CopyMenuClick);
                contextMenu = new ContextMenu();
                contextMenu.MenuItems.Add(menu);
            }
            catch
            {
                base.Dispose(true);
                throw;
            }

        }

        public void BuildPropertySheet()
        {
            // The first property controller's control must be a PictureBox, or the cast throws.
            this.pictureBox_ = (PictureBox)this.propertyControllers_[0].Control;

            this.pictureBox_.Margin = new Padding(0, 0, 0, 0);

            // A resize rebuilds the page, so the layout follows the plot box's new size.
            pictureBox_.SizeChanged += new EventHandler(pictureBox_SizeChanged);
            this.pictureBox_.Paint += new PaintEventHandler(PropertySheetController_Paint);
            pictureBox_.MouseClick += new MouseEventHandler(ProfilPlot_MouseClick);

            this.SelectPage("Plot", PropertySheetController.menuType.param_);
        }

        public void AddControlFromExternalController(String controllerName, String targetPageName)
        {
            // controllerName is unused; the plot box joins the page only when the selected
            // parameter page's name equals targetPageName.
            if (this.GetSelectedPageName(PropertySheetController.menuType.param_).CompareTo(targetPageName) == 0)
            {
                this.AddPropertyExternalControl(this.pictureBox_,true);
            }
        }

        public void ChangePage(ValueType node)
        {
            this.ResetPage();
            this.SetPageTitle((int)node, "Plot");
            this.AddProperties((int)node);
            // With "Plot" as the target, the box is added only while the Plot page is the selected
            // one; other node pages get just their properties.
            this.AddControlFromExternalController("", "Plot");
            this.BuildPage();
            if (controllerEventDelegate_ != null)
            { 
                controllerEventDelegate_(CurrentOperation, currentVariable_, false, false, false, IsExternalWidget);
            }
        }

        public void pictureBox_SizeChanged(object sender, EventArgs e)
        {
            BuildPage();
        }

        void ProfilPlot_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                contextMenu.Show(pictureBox_, e.Location);
            }
        }

        /// <summary>
        /// Copies the plotted profile values to the clipboard: a line per sample, its index, its
        /// place on the image and its grey level apart by tabs.
        /// </summary>
        void ProfilPlot_CopyMenuClick(object sender, EventArgs e)
        {
            Viz.Profile* profile = (Viz.Profile*)Viz.AnyVariable.GetTool(currentVariable_);
            System.Text.StringBuilder text = new System.Text.StringBuilder();
            // Writes one line per element of the profile line's samples, and Label gives each
            // line's text.
            for (int sample = 0; sample < Viz.Profile.Line(profile).Profile.Length; sample++)
                text.AppendLine(new string(Viz.Profile.Label(profile, sample)));
            // Passing true keeps the text on the clipboard after the program exits.
            Clipboard.SetDataObject(text.ToString(), true);
        }
    }
}
