/*
 * Shows a profile tool's grey values as a 512 by 256 plot window, redrawn on each UpdateControl.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace obroRex
{
    unsafe partial class ProfilPlotController : GenericPlotController
    {
        public ProfilPlotController(Form parentForm, Viz.Engine* engine, Viz.AnyVariable* variable, int argumentNode, int argumentIndex, int operationID, [MarshalAs(UnmanagedType.U1)]bool reset)
            : base(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset)
        {
            try
            {
                this.SetSize(512, 256);
            }
            catch
            {
                base.Dispose(true);
                throw;
            }
        }

        /// <summary>
        /// Draws the grey-value profile on the canvas, scaled as the profile's Scale says, with the
        /// position its last run marked.
        /// </summary>
        public override void UpdateControl([MarshalAs(UnmanagedType.U1)]bool isChildCall, [MarshalAs(UnmanagedType.U1)]bool isMouseLeftButtonDown)
        {
            Viz.Profile* profile = (Viz.Profile*)Viz.AnyVariable.GetTool(currentVariable_);
            System.Drawing.Bitmap canvas = pictureBox2.Image as System.Drawing.Bitmap;
            // The bitmap is reused while it matches the canvas size; after a resize, a new one of
            // the new size replaces it.
            if (canvas == null || canvas.Width != pictureBox2.Width || canvas.Height != pictureBox2.Height)
                canvas = new System.Drawing.Bitmap(pictureBox2.Width, pictureBox2.Height);
            // Any Scale other than "Fitted" draws the plot unfitted.
            bool fitted = (string)Viz.AnyVariable.Get(currentVariable_, Viz.Catalogue.PropertyNode(parameterType.Profile, "Scale")) == "Fitted";
            int position = Viz.Profile.Band(profile).Position;
            // The address of the local position, with the count 1, passes one marker to draw.
            Viz.Profile.DrawPlot(profile, 0, 0, canvas.Width, canvas.Height, fitted, 0, int.MaxValue, &position, 1, canvas);
            // Assigning the image and invalidating makes the canvas repaint with the new plot.
            pictureBox2.Image = canvas;
            pictureBox2.Invalidate();
        }
    }
}
