/*
 * Builds the MDI parent and joins its windows to one engine and one shared controller collection.
 * The operation handler is created first, with the list window and the parameters panel. The
 * operation list is created next, with the handler. The handler's list delegates and the list's
 * identifier callback are then pointed at each other. The catalogue's menus start new operations
 * through the handler, and the help menu flips the shared IsHelp flag and asks the handler to
 * refresh the help.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace obroRex
{
    /// <summary>
    /// The MDI parent: it creates the engine, the shared controller collection, the parameters
    /// panel, the operation list and the operation handler, and joins them.
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>Contextual help on or off, shared by every form's help checkbox.</summary>
        public static bool IsHelp = true;

        public ToolStripStatusLabel toolStripStatusLabel1;
        private StatusStrip statusStrip1;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem helpMenu_;
        private ToolStripMenuItem contextualHelpMenuItem_;

        private unsafe Viz.Engine* engine_;
        private Collection<IController> controllers_;
        private ParametersPanel parametersPanel_;
        private MainListForm mainListForm_;
        private OperationList2 operationList_;
        private OperationHandler operationHandler_;

        public unsafe MainForm()
        {
            // The menus are built before the handler exists; their click handlers read
            // operationHandler_ only when clicked, after the constructor has set it.
            InitializeComponent();

            engine_ = Viz.Engine.New();
            controllers_ = new Collection<IController>();

            parametersPanel_ = new ParametersPanel();
            parametersPanel_.MdiParent = this;

            mainListForm_ = new MainListForm();
            mainListForm_.MdiParent = this;

            // The handler comes first because the list's constructor takes it; the links from the
            // handler back to the list are set once the list exists.
            operationHandler_ = new OperationHandler(this, engine_, controllers_, mainListForm_, parametersPanel_);
            operationList_ = new OperationList2(engine_, mainListForm_, operationHandler_, controllers_);
            mainListForm_.SetOperationList(operationList_);

            operationHandler_.operationList_ = operationList_;
            operationHandler_.operationListAddDelegate_ = new OperationHandler.OperationListAddDelegate(operationList_.AddOperation);
            operationHandler_.operationListRemoveDelegate_ = new OperationHandler.OperationListRemoveDelegate(operationList_.RemoveOperation);
            operationHandler_.operationListSelectDelegate_ = new OperationHandler.OperationListSelectDelegate(operationList_.SelectOperation);
            // This closes the loop: the list calls back into the handler to update a controller's
            // identifier.
            operationList_.updateControllerIdentifier_ = new OperationList2.UpdateControllerIdentifier(operationHandler_.UpdateControllerIdentifier);

            Load += new EventHandler(MainForm_Load);
        }

        private void InitializeComponent()
        {
            statusStrip1 = new StatusStrip();
            toolStripStatusLabel1 = new ToolStripStatusLabel();
            menuStrip1 = new MenuStrip();
            helpMenu_ = new ToolStripMenuItem("&Help");
            contextualHelpMenuItem_ = new ToolStripMenuItem("Contextual Help");
            SuspendLayout();

            toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            toolStripStatusLabel1.Text = "";
            statusStrip1.Items.Add(toolStripStatusLabel1);

            contextualHelpMenuItem_.CheckOnClick = true;
            contextualHelpMenuItem_.Checked = IsHelp;
            contextualHelpMenuItem_.Click += new EventHandler(contextualHelpMenuItem_Click);
            helpMenu_.DropDownItems.Add(contextualHelpMenuItem_);
            helpMenu_.DropDownItems.Add(new ToolStripMenuItem("Getting Started", null, new EventHandler(gettingStartedMenuItem_Click)));
            helpMenu_.DropDownItems.Add(new ToolStripMenuItem("License...", null, new EventHandler(licenseMenuItem_Click)));
            foreach (int menu in Viz.Catalogue.GetMenus())
                menuStrip1.Items.Add(CreateOperationMenu(menu));
            menuStrip1.Items.Add(helpMenu_);

            menuStrip1.LayoutStyle = ToolStripLayoutStyle.Flow;
            IsMdiContainer = true;
            MainMenuStrip = menuStrip1;
            Controls.Add(statusStrip1);
            Controls.Add(menuStrip1);
            ClientSize = new Size(1024, 720);
            Name = "MainForm";
            Text = "miriRex+";
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>A menu of the catalogue: its classes as submenus holding their operations.</summary>
        private ToolStripMenuItem CreateOperationMenu(int menu)
        {
            ToolStripMenuItem menuItem = new ToolStripMenuItem(Viz.Catalogue.Get(menu).Name);
            foreach (int classNode in Viz.Catalogue.GetChildren(menu))
            {
                ToolStripMenuItem classItem = new ToolStripMenuItem(Viz.Catalogue.Get(classNode).Name);
                foreach (int choiceNode in Viz.Catalogue.GetChildren(classNode))
                {
                    ToolStripMenuItem choiceItem = new ToolStripMenuItem(Viz.Catalogue.Get(choiceNode).Name);
                    // Each click handler keeps its own copies of the three catalogue nodes.
                    int menuNode = menu, operationClass = classNode, operationChoice = choiceNode;
                    choiceItem.Click += delegate { operationHandler_.NewOperation(menuNode, operationClass, operationChoice); };
                    classItem.DropDownItems.Add(choiceItem);
                }
                menuItem.DropDownItems.Add(classItem);
            }
            return menuItem;
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            mainListForm_.Show();
            operationHandler_.ShowGettingStarted();
        }

        private void contextualHelpMenuItem_Click(object sender, EventArgs e)
        {
            // With CheckOnClick, Checked has already flipped when Click is raised, so it holds the
            // new state.
            IsHelp = contextualHelpMenuItem_.Checked;
            operationHandler_.UpdateHelp();
            operationHandler_.UpdateContextualHelpForm();
        }

        private void gettingStartedMenuItem_Click(object sender, EventArgs e)
        {
            operationHandler_.ShowGettingStarted();
        }

        /// <summary>Shows the licence as the engine's licence reader reports it.</summary>
        private unsafe void licenseMenuItem_Click(object sender, EventArgs e)
        {
            int mask;
            int version;
            bool allowed;
            // The reader fills the three locals through their addresses.
            Viz.License.Read(&mask, &version, &allowed);
            // The using block disposes the dialog once the modal ShowDialog returns.
            using (LicenseSet licenseSet = new LicenseSet())
            {
                licenseSet.GetMask(mask, version, allowed);
                licenseSet.ShowDialog(this);
            }
        }
    }
}
