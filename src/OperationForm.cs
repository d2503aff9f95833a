/*
 * Builds a tool window with a 24-pixel toolbar docked at the top and an auto-sizing one-column
 * table beneath it, which callers fill through AddControl and RemoveControl. The toolbar holds the
 * help checkbox in a 30-pixel strip on the left and a hidden pin picture near its right edge.
 * Ticking or clearing the checkbox writes MainForm.IsHelp and then calls updateHelpDelegate_ if
 * one is set. The constructor flag only picks the start position and the title.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace obroRex
{
    /// <summary>
    /// The operation form: a toolbar (panel1 with the help checkbox and the pin icon) over a
    /// one-column table that holds the class tabs, the choice menu and the command panel. Built
    /// with true it is the contextual help form, which holds help widgets only.
    /// </summary>
    public partial class OperationForm : Form
    {
        public delegate void UpdateHelpDelegate();
        public UpdateHelpDelegate updateHelpDelegate_;

        public CheckBox checkBox1;
        public Panel panel1;
        public Panel panel2;
        public PictureBox pictureBox1;
        public ImageList imageList1;
        public TableLayoutPanel tableLayoutPanel1;
        protected bool isActiveForm_;
        private bool isHelpForm_;

        public OperationForm() : this(false)
        {
        }

        public OperationForm(bool isHelpForm)
        {
            // Must be set before InitializeComponent, which reads it for the window's location and
            // text.
            isHelpForm_ = isHelpForm;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            checkBox1 = new CheckBox();
            panel1 = new Panel();
            panel2 = new Panel();
            pictureBox1 = new PictureBox();
            imageList1 = new ImageList();
            tableLayoutPanel1 = new TableLayoutPanel();
            SuspendLayout();

            imageList1.ImageSize = new Size(16, 16);
            imageList1.Images.Add("open", PinImage(false));
            imageList1.Images.Add("pinned", PinImage(true));

            // "?" leaves the toolbar from x = 30 on to the sheets' own boxes.
            checkBox1.Text = "?";
            checkBox1.AutoSize = true;
            checkBox1.Location = new Point(3, 3);
            checkBox1.Checked = MainForm.IsHelp;
            checkBox1.CheckedChanged += new EventHandler(checkBox1_CheckedChanged);

            pictureBox1.Size = new Size(16, 16);
            pictureBox1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            pictureBox1.Visible = false;

            panel2.Dock = DockStyle.Left;
            panel2.Width = 30;
            panel2.Controls.Add(checkBox1);
            panel1.Dock = DockStyle.Top;
            panel1.Height = 24;
            panel1.Controls.Add(pictureBox1);
            panel1.Controls.Add(panel2);
            pictureBox1.Location = new Point(panel1.Width - 20, 4);

            tableLayoutPanel1.AutoSize = true;
            tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.Location = new Point(0, 24);
            tableLayoutPanel1.Name = "tableLayoutPanel1";

            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ControlBox = false;
            MinimumSize = new Size(200, 60);
            StartPosition = FormStartPosition.Manual;
            Location = isHelpForm_ ? new Point(0, 430) : new Point(230, 0);
            Controls.Add(tableLayoutPanel1);
            Controls.Add(panel1);
            Name = "OperationForm";
            Text = isHelpForm_ ? "miriRex+" : "Operation";
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>The pin icon drawn in code: open (the window closes with its operation) or pinned.</summary>
        internal static Bitmap PinImage(bool pinned)
        {
            // Both shapes fit the 16x16 bitmap. Pinned has a head at x 4-11, y 1-8 with a vertical
            // stem at x 7-8, y 8-14. Open has a head at x 7-14, y 4-11 with a horizontal stem at x
            // 1-7, y 7-8 on its left.
            Bitmap image = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(image))
            {
                g.Clear(Color.Transparent);
                Brush brush = pinned ? Brushes.Firebrick : Brushes.DimGray;
                if (pinned)
                {
                    g.FillEllipse(brush, 4, 1, 8, 8);
                    g.FillRectangle(brush, 7, 8, 2, 7);
                }
                else
                {
                    g.FillEllipse(brush, 7, 4, 8, 8);
                    g.FillRectangle(brush, 1, 7, 7, 2);
                }
            }
            return image;
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            MainForm.IsHelp = checkBox1.Checked;
            // The delegate is optional; without one, only the shared help flag changes.
            if (updateHelpDelegate_ != null)
                updateHelpDelegate_();
        }

        public void AddControl(Control control)
        {
            tableLayoutPanel1.Controls.Add(control);
        }

        public void RemoveControl(Control control)
        {
            tableLayoutPanel1.Controls.Remove(control);
        }

        public void SuspendOperationLayout()
        {
            // The table is suspended before the form and resumed before it, so a batch of
            // AddControl or RemoveControl calls between the pair is laid out once.
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
        }

        public void ResumeOperationLayout()
        {
            tableLayoutPanel1.ResumeLayout();
            ResumeLayout();
        }
    }
}
