/*
 * Single-column, auto-sizing table layout panel with zero margin, painted with double buffering to
 * reduce flicker.
 */
using System.Drawing;
using System.Windows.Forms;

namespace obroRex
{
    public class PageContainer : TableLayoutPanel
    {
        public PageContainer()
        {
            SetStyle(ControlStyles.UserPaint |
            ControlStyles.AllPaintingInWmPaint |
            ControlStyles.OptimizedDoubleBuffer, true);

            InitializeComponent();
        }

        private void InitializeComponent()
        {
            AutoSize = true;
            Location = new Point(0, 0);
            Margin = new Padding(0);
            Name = "PageContainer";
            Size = new Size(200, 100);
            ColumnCount = 1;
            ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            TabIndex = 0;
        }
    }
}
