// Stand-in for the native image-processing engine (not the real engine): the profile, the grey
// levels along a segment laid on the image, one sample per pixel of its length from its start (its
// anchor), each the mean of a band of Thickness pixels across the segment. The segment is held,
// dragged and drawn as the edge point gauge's is.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace Viz
{
    public static partial class Catalogue
    {
        /// <summary>
        /// Image Analysis > Profile > Profile: an image in, the profile (its segment, its plot), the
        /// anchor its segment starts from, the thickness of its band and a position marked on it.
        /// </summary>
        private static void AddProfile()
        {
            int operation = Operation(MenuClass("Image Analysis", "Measures taken from the image's grey levels.", "Profile", "The grey levels along a segment of the image."),
                "Profile", "Samples the grey levels along a segment, averaged across a band as thick as asked.", MeasureProfile);
            Argument(operation, "Image", parameterType.Image, true, null, "The image to measure.");
            Argument(operation, "Profile", parameterType.Profile, true, null, "The segment, dragged on the image by its ends or its middle, and the values along it; right-click the plot to copy them.");
            Argument(operation, "Anchor", parameterType.XYProfil, true, new Point2D(), "Where the segment starts: its first sample.");
            Node thickness = Argument(operation, "Thickness", parameterType.IntThicknessProfil, true, 1, "How many pixels across the segment each sample averages.");
            thickness.Min = 1;
            thickness.Max = 51;
            Node position = Argument(operation, "Position", parameterType.IntProfil, true, 0, "A sample marked on the segment and on the plot, counted from the anchor.");
            position.Max = 4096;

            int page = Page(parameterType.Profile, "Profile", "The plot shows the samples from the anchor on the left to the end of the segment on the right.");
            Node scale = Property(page, "Scale", parameterType.Enum, "Fixed", "Fixed plots the grey levels from 0 to 255, Fitted from the lowest to the highest sample.");
            scale.Items = new[] { "Fixed", "Fitted" };
        }

        private static unsafe void MeasureProfile(Variable[] arguments)
        {
            ImageData image = InputImage(arguments[0], "Profile");
            Profile* tool = (Profile*)arguments[1].Native->tool_;
            EdgePointGauge line = Viz.Profile.Line(tool);
            Point2D anchor = (Point2D)arguments[2].Value;
            if (line.Length == 0)
                line.SetEnds(anchor.x_, anchor.y_, anchor.x_ + image.Width / 2.0, anchor.y_);
            else
            {
                line.X += anchor.x_ - line.StartX;
                line.Y += anchor.y_ - line.StartY;
            }
            ProfileBand band = Viz.Profile.Band(tool);
            band.Thickness = Math.Max(1, Convert.ToInt32(arguments[3].Value));
            band.Position = Convert.ToInt32(arguments[4].Value);
            Viz.Profile.Measure(tool, arguments[0].Native->image_);
        }
    }

    /// <summary>The band of a profile and the sample marked on it, as its last run took them.</summary>
    public sealed class ProfileBand
    {
        public int Thickness = 1;
        public int Position;
    }

    public unsafe partial struct Profile
    {
        private static readonly Dictionary<int, ProfileBand> bands_ = new Dictionary<int, ProfileBand>();

        /// <summary>The segment: the value of the profile's variable, as an edge point gauge's, with the samples as its Profile.</summary>
        public static EdgePointGauge Line(Profile* tool)
        {
            return EdgePointGauge.Of((EdgePoint*)tool);
        }

        public static ProfileBand Band(Profile* tool)
        {
            ProfileBand band;
            if (!bands_.TryGetValue(*(int*)tool, out band))
                bands_[*(int*)tool] = band = new ProfileBand();
            return band;
        }

        /// <summary>Lays the segment from start to end (its anchor is then start).</summary>
        public static void Set(Profile* tool, Point2D* start, Point2D* end)
        {
            Line(tool).SetEnds(start->x_, start->y_, end->x_, end->y_);
            Variable.OfTool(tool).Version++;
        }

        /// <summary>ProfileHitTest: the start, the end or the segment under (x, y), as EdgePointHitTest.</summary>
        public static DraggingHandles HitTest(Profile* tool, int x, int y)
        {
            return EdgePoint.HitTest((EdgePoint*)tool, x, y);
        }

        /// <summary>ProfileDrag: moves the handle the last hit test found, as EdgePointDrag.</summary>
        public static void Drag(Profile* tool, int x, int y)
        {
            EdgePoint.Drag((EdgePoint*)tool, x, y);
        }

        /// <summary>
        /// ProfileMeasure: one sample per pixel of the segment's length from its start; each is the
        /// mean of the Thickness pixels (nearest to the points one pixel apart across the segment,
        /// centred on it) within the image.
        /// </summary>
        public static void Measure(Profile* tool, Image* image)
        {
            ImageData data = ImageData.Of(image);
            EdgePointGauge line = Line(tool);
            int thickness = Band(tool).Thickness;
            double ux = Math.Cos(line.Angle * Math.PI / 180);
            double uy = Math.Sin(line.Angle * Math.PI / 180);
            line.Profile = new double[(int)Math.Floor(line.Length) + 1];
            for (int k = 0; k < line.Profile.Length; k++)
            {
                double sum = 0;
                int count = 0;
                for (int j = -(thickness - 1) / 2; j <= thickness / 2; j++)
                {
                    int px = (int)Math.Round(line.StartX + k * ux - j * uy);
                    int py = (int)Math.Round(line.StartY + k * uy + j * ux);
                    if (px < 0 || py < 0 || px >= data.Width || py >= data.Height)
                        continue;
                    sum += data[px, py];
                    count++;
                }
                line.Profile[k] = count == 0 ? 0 : sum / count;
            }
        }

        /// <summary>
        /// ProfileDraw: the segment as an edge point gauge's (an arrow at its end, its handles when
        /// drawHandles) and, for a band thicker than a pixel, the band's two sides.
        /// </summary>
        public static void Draw(Profile* tool, bool drawHandles, Bitmap target)
        {
            EdgePoint.Draw((EdgePoint*)tool, drawHandles, false, target);
            EdgePointGauge line = Line(tool);
            int thickness = Band(tool).Thickness;
            if (thickness < 2)
                return;
            float nx = (float)(-Math.Sin(line.Angle * Math.PI / 180) * thickness / 2);
            float ny = (float)(Math.Cos(line.Angle * Math.PI / 180) * thickness / 2);
            using (Graphics graphics = Graphics.FromImage(target))
            using (Pen pen = new Pen(Color.Lime) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dot })
                for (int side = -1; side <= 1; side += 2)
                    graphics.DrawLine(pen, (float)line.StartX + side * nx, (float)line.StartY + side * ny, (float)line.EndX + side * nx, (float)line.EndY + side * ny);
        }

        /// <summary>
        /// ProfileDrawPlot: the samples first to last as a curve in the rectangle (x, y, width,
        /// height), grey levels 0 to 255 from the bottom (fitted: the lowest to the highest
        /// sample), with a red line on each of the count samples in marks.
        /// </summary>
        public static void DrawPlot(Profile* tool, int x, int y, int width, int height, bool fitted, int first, int last, int* marks, int count, Bitmap target)
        {
            double[] values = Line(tool).Profile;
            double low = 0;
            double high = 255;
            if (fitted && values.Length > 0)
            {
                low = Math.Min(255, values.Min());
                high = Math.Max(low + 1, values.Max());
            }
            Analysis.Plot(values, false, x, y, width, height, false, low, high, first, last, marks, count, target);
        }

        /// <summary>ProfileLabel: "sample&lt;tab&gt;x&lt;tab&gt;y&lt;tab&gt;grey level" for the sample.</summary>
        public static sbyte* Label(Profile* tool, int sample)
        {
            EdgePointGauge line = Line(tool);
            PointF at = At(tool, sample);
            return Analysis.Label(string.Format(CultureInfo.InvariantCulture, "{0}\t{1:0.##}\t{2:0.##}\t{3:0.##}", sample, at.X, at.Y, line.Profile[sample]));
        }

        /// <summary>Where the sample lies on the image.</summary>
        public static PointF At(Profile* tool, int sample)
        {
            EdgePointGauge line = Line(tool);
            double radians = line.Angle * Math.PI / 180;
            return new PointF((float)(line.StartX + sample * Math.Cos(radians)), (float)(line.StartY + sample * Math.Sin(radians)));
        }
    }
}
