using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace obroRex
{
    unsafe partial class HistogramPlotController : GenericPlotController
    {
        private ContextMenu contextMenu;

        /// <summary>
        /// Fixed 512x256 plot. A right click opens a menu that copies the frequencies to the
        /// clipboard. If setup fails, the base part is disposed before rethrowing.
        /// </summary>
        public HistogramPlotController(Form parentForm, Viz.Engine* engine, Viz.AnyVariable* variable, int argumentNode, int argumentIndex, int operationID, [MarshalAs(UnmanagedType.U1)]bool reset)
            : base(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset)
        {
            try
            {
                this.SetSize(512, 256);

                this.pictureBox2.MouseClick += new MouseEventHandler(HistogramPlot_MouseClick);

                MenuItem menu = new MenuItem();
                menu.Text = "&Copy frequencies to Clipboard";
                menu.Click += new EventHandler(HistogramPlot_CopyMenuClick);
                contextMenu = new ContextMenu();
                contextMenu.MenuItems.Add(menu);
            }
            catch
            {
                base.Dispose(true);
                throw;
            }
        }

        void HistogramPlot_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // The menu is shown at the click point, relative to the canvas clicked.
                contextMenu.Show(pictureBox2, e.Location);
            }
        }

        /// <summary>
        /// Draws the histogram of the current image on the canvas: a bar per grey level, 0 to 255,
        /// on the scale the histogram's Scale says.
        /// </summary>
        public override void UpdateControl([MarshalAs(UnmanagedType.U1)]bool isChildCall, [MarshalAs(UnmanagedType.U1)]bool isMouseLeftButtonDown)
        {
            Bitmap canvas = pictureBox2.Image as Bitmap;
            if (canvas == null || canvas.Width != pictureBox2.Width || canvas.Height != pictureBox2.Height)
                canvas = new Bitmap(pictureBox2.Width, pictureBox2.Height);
            bool logarithmic = (string)Viz.AnyVariable.Get(currentVariable_, Viz.Catalogue.PropertyNode(parameterType.Histogram, "Scale")) == "Logarithmic";
            Viz.Histogram.Draw((Viz.Histogram*)Viz.AnyVariable.GetTool(currentVariable_), 0, 0, canvas.Width, canvas.Height, logarithmic, 0, 255, null, 0, canvas);
            pictureBox2.Image = canvas;
            pictureBox2.Invalidate();
        }

        /// <summary>
        /// Copies the histogram frequencies to the clipboard: a line per grey level, the level and
        /// its count apart by a tab.
        /// </summary>
        void HistogramPlot_CopyMenuClick(object sender, EventArgs e)
        {
            System.Text.StringBuilder text = new System.Text.StringBuilder();
            for (int bin = 0; bin < 256; bin++)
                text.AppendLine(new string(Viz.Histogram.Label((Viz.Histogram*)Viz.AnyVariable.GetTool(currentVariable_), bin)));
            Clipboard.SetDataObject(text.ToString(), true);
        }
    }
}
