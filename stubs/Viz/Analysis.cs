// Stand-in for the native image-processing engine (not the real engine): what the analysis tools
// (histogram, profile, blobs, mask, geometry) share: their place in the catalogue, the state behind
// their native structures, the plot of a curve and the text of a label.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Viz
{
    public static partial class Catalogue
    {
        /// <summary>
        /// Image Analysis > Histogram, Profile, Blobs; Regional > Mask; Image Calibration >
        /// Geometry.
        /// </summary>
        private static void AddAnalysis()
        {
            AddHistogram();
            AddProfile();
            AddBlobs();
            AddMask();
            AddGeometry();
        }

        /// <summary>The first property of that name on the tool type's pages.</summary>
        public static int PropertyNode(parameterType tool, string name)
        {
            foreach (int page in GetPages(tool))
                foreach (int property in GetChildren(page))
                    if (nodes_[property].Name == name)
                        return property;
            throw new ArgumentException(tool + " has no property " + name);
        }

        /// <summary>The input image of a run, which must not be empty.</summary>
        private static ImageData InputImage(Variable image, string operation)
        {
            if (image.Image == null)
                throw new EngineException(ErrorCodes.BadArgument, operation + ": the input image is empty.");
            return image.Image;
        }
    }

    /// <summary>What the analysis tools share.</summary>
    internal static unsafe class Analysis
    {
        private static IntPtr label_ = Marshal.StringToHGlobalAnsi("");

        /// <summary>A label as the engine hands it out: 8-bit text it keeps until the next label.</summary>
        public static sbyte* Label(string text)
        {
            Marshal.FreeHGlobal(label_);
            label_ = Marshal.StringToHGlobalAnsi(text);
            return (sbyte*)label_;
        }

        /// <summary>
        /// A curve of values in the rectangle (x, y, width, height): white ground, grey frame, the
        /// values from first to last as bars (or a line), low to high from the bottom up (on a
        /// logarithmic scale when asked), and a red line at each of the count marks.
        /// </summary>
        public static void Plot(double[] values, bool bars, int x, int y, int width, int height, bool logarithmic,
                                double low, double high, int first, int last, int* marks, int count, Bitmap target)
        {
            using (Graphics graphics = Graphics.FromImage(target))
            {
                Rectangle area = new Rectangle(x, y, width, height);
                graphics.FillRectangle(Brushes.White, area);
                graphics.DrawRectangle(Pens.Gray, x, y, width - 1, height - 1);
                last = Math.Min(last, values.Length - 1);
                if (last < first || high <= low)
                    return;
                Func<double, double> scale = v => logarithmic ? Math.Log(1 + Math.Max(0, v - low)) / Math.Log(1 + high - low) : (v - low) / (high - low);
                float step = (float)(width - 2) / Math.Max(1, last - first + (bars ? 1 : 0));
                List<PointF> line = new List<PointF>();
                for (int k = first; k <= last; k++)
                {
                    float top = y + height - 1 - (float)(Math.Max(0, Math.Min(1, scale(values[k]))) * (height - 2));
                    float left = x + 1 + (k - first) * step;
                    if (bars)
                        graphics.FillRectangle(Brushes.Black, left, top, Math.Max(1, step), y + height - 1 - top);
                    else
                        line.Add(new PointF(left, top));
                }
                if (line.Count > 1)
                    graphics.DrawLines(Pens.Black, line.ToArray());
                for (int m = 0; m < count; m++)
                {
                    float at = x + 1 + (marks[m] - first + (bars ? 0.5f : 0)) * step;
                    graphics.DrawLine(Pens.Red, at, y, at, y + height - 1);
                }
            }
        }
    }
}
