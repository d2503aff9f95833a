using System;
using System.Drawing;
using System.Windows.Forms;

namespace obroRex
{
    /// <summary>
    /// The window of an image or a plot: a toolbar (panel1, with the pin icon pictureBox1 at its
    /// right) over the canvas pictureBox2, in a one-column table (panel1 at row 0, pictureBox2 at
    /// row 1). Subclasses own the resize handling: this form neither keeps a resize flag nor wires
    /// ImageForm_Resize.
    /// </summary>
    public partial class ImageForm : Form
    {
        public PictureBox pictureBox1;
        public PictureBox pictureBox2;
        public ImageList imageList1;
        public Panel panel1;
        public TableLayoutPanel tableLayoutPanel1;
        protected bool isActiveForm_;
        protected int minImageWidth_;
        protected int toolBarHeight_;

        public ImageForm()
        {
            minImageWidth_ = 200;
            toolBarHeight_ = 24;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            pictureBox1 = new PictureBox();
            pictureBox2 = new PictureBox();
            imageList1 = new ImageList();
            panel1 = new Panel();
            tableLayoutPanel1 = new TableLayoutPanel();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();

            imageList1.ImageSize = new Size(16, 16);
            imageList1.Images.Add("open", OperationForm.PinImage(false));
            imageList1.Images.Add("pinned", OperationForm.PinImage(true));

            pictureBox1.Size = new Size(16, 16);
            pictureBox1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            pictureBox1.Visible = false;

            panel1.Dock = DockStyle.Fill;
            panel1.Margin = new Padding(0);
            panel1.Height = toolBarHeight_;
            panel1.Name = "panel1";
            panel1.Controls.Add(pictureBox1);
            pictureBox1.Location = new Point(panel1.Width - 20, 4);

            pictureBox2.Margin = new Padding(0);
            pictureBox2.Location = new Point(0, 0);
            pictureBox2.Size = new Size(minImageWidth_, 100);
            pictureBox2.Name = "pictureBox2";

            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.RowCount = 2;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, toolBarHeight_));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Controls.Add(panel1, 0, 0);
            tableLayoutPanel1.Controls.Add(pictureBox2, 0, 1);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Margin = new Padding(0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";

            ClientSize = new Size(minImageWidth_, 100 + toolBarHeight_);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ControlBox = false;
            StartPosition = FormStartPosition.Manual;
            Controls.Add(tableLayoutPanel1);
            Name = "ImageForm";
            // With no close box, a window without a title has no caption: the sizes set before
            // the real title would lose the caption's height once it comes.
            Text = Name;
            tableLayoutPanel1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Sizes the canvas to width x height and the window's client area to the canvas plus the
        /// toolbar above it.
        /// </summary>
        public void SetSize(int width, int height)
        {
            // The window first, so that the canvas's cell of the table is as large as the canvas.
            ClientSize = new Size(width, height + toolBarHeight_);
            pictureBox2.Size = new Size(width, height);
        }
    }
}
