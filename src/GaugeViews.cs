using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace obroRex
{
    /// <summary>
    /// What the views of the gauges measured along scan lines (edge line, arc, ellipse,
    /// rectangle) share: placing the gauge on a new image, and their plots, which show the grey
    /// levels of the scan line the engine keeps as the gauge's edge point, with the edge point
    /// plot's check boxes and its threshold lines dragged with the mouse.
    /// </summary>
    static unsafe class GaugeViews
    {
        /// <summary>
        /// The child is drawn on the mother's image from now on. True when that image is not empty
        /// and not the size the gauge was placed on (width, height), which then take its size and
        /// the origin (orgX, orgY) of its canvas: the gauge is to be placed anew.
        /// </summary>
        public static bool IsNewImage(IController mother, IController child, ref int width, ref int height, ref int orgX, ref int orgY)
        {
            mother.AddChild(child);
            Viz.Image* image = Viz.AnyVariable.GetImage(mother.CurrentVariable);
            if (image->width_ == 0 || (image->width_ == width && image->height_ == height))
                return false;
            width = image->width_;
            height = image->height_;
            orgX = ((ImageForm)mother.Control).pictureBox2.Left;
            orgY = ((ImageForm)mother.Control).pictureBox2.Top;
            return true;
        }

        /// <summary>The canvas of the mother's image window, which its children draw on.</summary>
        public static System.Drawing.Bitmap Canvas(IController mother)
        {
            return (System.Drawing.Bitmap)((ImageForm)mother.Control).pictureBox2.Image;
        }

        /// <summary>The plot as a window of its own.</summary>
        public static GenericPlotController InWindow(GenericPlotController plot)
        {
            plot.WindowFormMode = true;
            return plot;
        }

        /// <summary>The engine's edge plot, showing both curves (1 the grey levels, 2 their derivative).</summary>
        public static Viz.EdgePlot* ConstructPlot()
        {
            return Viz.EdgePlot.Construct((Viz.EdgePlot*)Marshal.AllocHGlobal(sizeof(Viz.EdgePlot)));
        }

        /// <summary>A check box of the plot's toolbar, checked at first.</summary>
        public static CheckBox AddCheckBox(GenericPlotController plot, string name, string text, EventHandler checkedChanged)
        {
            CheckBox checkBox = new CheckBox();
            checkBox.Name = name;
            checkBox.Size = new System.Drawing.Size(70, 17);
            checkBox.Text = text;
            checkBox.Checked = true;
            checkBox.UseVisualStyleBackColor = true;
            checkBox.CheckedChanged += checkedChanged;
            plot.panel1.Controls.Add(checkBox);
            return checkBox;
        }

        /// <summary>
        /// Draws the gauge's scan line: its grey levels, their derivative and the threshold, with
        /// the edges found, as the plot's visible_ asks.
        /// </summary>
        public static void DrawPlot(GenericPlotController plot, Viz.EdgePlot* edgePlot)
        {
            plot.Text = Viz.AnyVariable.GetName(plot.CurrentVariable) + " plot";
            System.Drawing.Bitmap canvas = plot.pictureBox2.Image as System.Drawing.Bitmap;
            if (canvas == null || canvas.Width != plot.pictureBox2.Width || canvas.Height != plot.pictureBox2.Height)
                canvas = new System.Drawing.Bitmap(plot.pictureBox2.Width, plot.pictureBox2.Height);
            Viz.EdgePlot.SetRect(edgePlot, 0, 0, canvas.Width, canvas.Height);
            Viz.EdgePlot.Draw(edgePlot, (Viz.EdgePoint*)Viz.AnyVariable.GetTool(plot.CurrentVariable), canvas);
            plot.pictureBox2.Image = canvas;
            plot.pictureBox2.Invalidate();
        }

        /// <summary>
        /// A left press on a threshold line grabs it (the engine keeps the handle); while the
        /// button is down the line follows the mouse and sets the gauge's threshold, and the
        /// release puts it down. Each move and the release report the change through the plot's
        /// delegate: the engine already holds the threshold, so the runs only update the controls.
        /// </summary>
        public static void DragThreshold(GenericPlotController plot, Viz.EdgePlot* edgePlot)
        {
            IntPtr plotPointer = (IntPtr)edgePlot;
            Viz.DraggingHandles handle = Viz.DraggingHandles.None;
            plot.pictureBox2.MouseDown += (sender, e) =>
            {
                if (e.Button == MouseButtons.Left)
                    handle = Viz.EdgePlot.HitTest((Viz.EdgePlot*)plotPointer, e.X, e.Y, (Viz.EdgePoint*)Viz.AnyVariable.GetTool(plot.CurrentVariable));
            };
            plot.pictureBox2.MouseMove += (sender, e) =>
            {
                if (e.Button != MouseButtons.Left || handle == Viz.DraggingHandles.None)
                    return;
                Viz.EdgePlot.Drag((Viz.EdgePlot*)plotPointer, e.X, e.Y, (Viz.EdgePoint*)Viz.AnyVariable.GetTool(plot.CurrentVariable));
                if (plot.controllerEventDelegate_ != null)
                    plot.controllerEventDelegate_(plot.CurrentOperation, plot.CurrentVariable, true, false, true, plot.IsExternalWidget);
            };
            plot.pictureBox2.MouseUp += (sender, e) =>
            {
                plot.pictureBox2.Cursor = Cursors.Default;
                if (handle == Viz.DraggingHandles.None)
                    return;
                handle = Viz.DraggingHandles.None;
                if (plot.controllerEventDelegate_ != null)
                    plot.controllerEventDelegate_(plot.CurrentOperation, plot.CurrentVariable, true, false, false, plot.IsExternalWidget);
            };
        }
    }
}
