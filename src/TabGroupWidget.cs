/*
 * Stacks a label, a tab row and a page container in a one-column table that grows and shrinks to
 * fit them. Pages made by AddPage carry an integer tag, and selecting one, by the user or through
 * SelectPage, passes that tag to pageChanged_. Callers fill the container with AddControl,
 * RemoveControl and ClearTabControl, can wrap that in SuspendTabGroupLayout and
 * ResumeTabGroupLayout, and then call UpdateTabControl.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace obroRex
{
    /// <summary>
    /// A labelled row of tabs over one page container. The tabs only choose: the controls of the
    /// chosen page are added to the container under them (AddControl), and pageChanged_ reports
    /// the tag of the tab the user selects.
    /// </summary>
    public class TabGroupWidget : UserControl
    {
        /// <summary>
        /// The tag arrives boxed as an int.
        /// </summary>
        public delegate void PageChanged(ValueType node);
        public PageChanged pageChanged_;

        protected Label label1;
        protected TabControl tabControl1;
        protected PageContainer pageContainer1;
        private TableLayoutPanel tableLayoutPanel1;

        public TabGroupWidget()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            label1 = new Label();
            tabControl1 = new TabControl();
            pageContainer1 = new PageContainer();
            tableLayoutPanel1 = new TableLayoutPanel();
            SuspendLayout();

            label1.AutoSize = true;
            label1.Visible = false;
            tabControl1.Height = 22;
            tabControl1.Dock = DockStyle.Fill;
            tabControl1.SelectedIndexChanged += new EventHandler(tabControl1_SelectedIndexChanged);

            tableLayoutPanel1.AutoSize = true;
            tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Controls.Add(label1, 0, 0);
            tableLayoutPanel1.Controls.Add(tabControl1, 0, 1);
            tableLayoutPanel1.Controls.Add(pageContainer1, 0, 2);

            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Controls.Add(tableLayoutPanel1);
            Name = "TabGroupWidget";
            ResumeLayout(false);
            PerformLayout();
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The (int) cast requires every tab to come from AddPage; a tab with another tag would
            // throw here.
            if (pageChanged_ != null && tabControl1.SelectedTab != null)
                pageChanged_((int)tabControl1.SelectedTab.Tag);
        }

        public string Label
        {
            get { return label1.Text; }
            set { label1.Text = value; label1.Visible = !string.IsNullOrEmpty(value); }
        }

        public void AddControl(Control control)
        {
            pageContainer1.Controls.Add(control);
        }

        public void RemoveControl(Control control)
        {
            pageContainer1.Controls.Remove(control);
        }

        public void SuspendTabGroupLayout()
        {
            pageContainer1.SuspendLayout();
            SuspendLayout();
        }

        public void ResumeTabGroupLayout()
        {
            // The container resumes first, so its new size is known when this control lays out;
            // each suspend needs a matching resume.
            pageContainer1.ResumeLayout();
            ResumeLayout();
        }

        /// <summary>Widens the tab row to the page under it.</summary>
        public void UpdateTabControl()
        {
            // The tab row is never narrower than 200: a page width of 150 gives 200, while 320
            // gives 320.
            tabControl1.Width = Math.Max(pageContainer1.PreferredSize.Width, 200);
        }

        /// <summary>Empties the page container; the tabs stay.</summary>
        public void ClearTabControl()
        {
            pageContainer1.Controls.Clear();
        }

        public void AddPage(string name, int tag)
        {
            TabPage page = new TabPage(name);
            page.Name = name;
            page.Tag = tag;
            tabControl1.TabPages.Add(page);
        }

        /// <summary>Selects the named tab; a change raises pageChanged_.</summary>
        public bool SelectPage(string name)
        {
            // IndexOfKey matches the Name that AddPage sets to the tab's text.
            int index = tabControl1.TabPages.IndexOfKey(name);
            if (index < 0)
                return false;
            return SelectPage(index);
        }

        public bool SelectPage(int index)
        {
            if (index < 0 || index >= tabControl1.TabPages.Count)
                return false;
            // Mono raises no SelectedIndexChanged before the tabs have a handle.
            bool isUnseen = !tabControl1.IsHandleCreated && tabControl1.SelectedIndex != index;
            tabControl1.SelectedIndex = index;
            if (isUnseen && pageChanged_ != null)
                pageChanged_((int)tabControl1.SelectedTab.Tag);
            return true;
        }

        public string GetSelectedPageName()
        {
            return tabControl1.SelectedTab == null ? "" : tabControl1.SelectedTab.Text;
        }

        public int GetSelectedPageIndex()
        {
            // This is -1 when no tab is selected.
            return tabControl1.SelectedIndex;
        }
    }
}
