// Stand-in for the native image-processing engine (not the real engine): the edge point gauge, its
// plot and the point an XY argument is dragged by. The gauge is a segment laid on the image: it
// samples the grey levels under it, one sample per pixel of its length, smooths them with its
// filter, takes their derivative and reports the places where the derivative passes the contrast
// threshold with the chosen polarity. Drawing goes into a bitmap the caller gives.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;

namespace Viz
{
    public static partial class Catalogue
    {
        /// <summary>The edge point gauge's property nodes, read by the gauge when it measures.</summary>
        internal static int edgePointThreshold_;
        internal static int edgePointPolarity_;
        internal static int edgePointFilter_;

        /// <summary>
        /// Edge Gauging > Gauges: the class every edge gauge is an operation of, found by name or
        /// made the first time.
        /// </summary>
        private static int GaugesClass()
        {
            return MenuClass("Edge Gauging", "Gauges laid on the image that find the edges under them.",
                "Gauges", "Gauges dragged on the image by their handles; each finds the edges along its shape.");
        }

        /// <summary>
        /// Edge Gauging > Gauges > Edge Point: an image in and the gauge, which holds its place on
        /// the image, its settings (one page) and the edges it found.
        /// </summary>
        private static void AddEdgePoint()
        {
            int operation = Operation(GaugesClass(), "Edge Point", "Finds the edges along a segment laid on the image.", MeasureEdgePoint);
            Argument(operation, "Image", parameterType.Image, true, null, "The image to measure.");
            Argument(operation, "Edge Point", parameterType.EdgePoint, true, null, "The gauge: its segment on the image, its settings and the edges found.");

            int page = Page(parameterType.EdgePoint, "Edge Point", "An edge is where the derivative of the grey levels along the gauge passes the threshold.");
            Node threshold = Property(page, "Contrast Threshold", parameterType.Int, 20, "The least change of grey level from one sample to the next that makes an edge.");
            threshold.Min = 1;
            threshold.Max = 255;
            Node polarity = Property(page, "Polarity", parameterType.Enum, "Any", "Rising finds dark to bright along the gauge, Falling bright to dark, Any both.");
            polarity.Items = Enum.GetNames(typeof(Polarities));
            Node filter = Property(page, "Filter", parameterType.Int, 1, "Width of the mean filter the grey levels are smoothed with, in samples.");
            filter.Min = 1;
            filter.Max = 15;
            edgePointThreshold_ = threshold.Id;
            edgePointPolarity_ = polarity.Id;
            edgePointFilter_ = filter.Id;
        }

        private static unsafe void MeasureEdgePoint(Variable[] arguments)
        {
            if (arguments[0].Image == null)
                throw new EngineException(ErrorCodes.BadArgument, "Edge Point: the input image is empty.");
            Viz.EdgePoint.Measure((EdgePoint*)arguments[1].Native->tool_, arguments[0].Native->image_);
        }
    }

    /// <summary>
    /// The gauge behind an EdgePoint: its segment (centre, length, angle in degrees), the handle
    /// being dragged, and what its last measure found. It is the value of the gauge's variable.
    /// </summary>
    public sealed class EdgePointGauge
    {
        public double X;
        public double Y;
        public double Length;
        public double Angle;

        public DraggingHandles Handle;
        public double LastX;
        public double LastY;

        /// <summary>Smoothed grey levels, one per sample, and their derivative between samples.</summary>
        public double[] Profile = new double[0];
        public double[] Derivative = new double[0];
        public readonly List<Edge> Edges = new List<Edge>();
        /// <summary>Where each edge lies along the gauge, in samples from its start.</summary>
        public readonly List<double> Positions = new List<double>();

        public double StartX { get { return X - Math.Cos(Radians) * Length / 2; } }
        public double StartY { get { return Y - Math.Sin(Radians) * Length / 2; } }
        public double EndX { get { return X + Math.Cos(Radians) * Length / 2; } }
        public double EndY { get { return Y + Math.Sin(Radians) * Length / 2; } }
        private double Radians { get { return Angle * Math.PI / 180; } }

        /// <summary>The segment from its two ends.</summary>
        public void SetEnds(double startX, double startY, double endX, double endY)
        {
            X = (startX + endX) / 2;
            Y = (startY + endY) / 2;
            Length = Math.Sqrt((endX - startX) * (endX - startX) + (endY - startY) * (endY - startY));
            Angle = Math.Atan2(endY - startY, endX - startX) * 180 / Math.PI;
        }

        /// <summary>As a script shows the gauge: where it lies.</summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "Center = ({0:0.##}, {1:0.##}), Length = {2:0.##}, Angle = {3:0.##}", X, Y, Length, Angle);
        }

        public static unsafe EdgePointGauge Of(EdgePoint* tool)
        {
            Variable variable = Variable.OfTool(tool);
            EdgePointGauge gauge = variable.Value as EdgePointGauge;
            if (gauge == null)
            {
                gauge = new EdgePointGauge();
                variable.Value = gauge;
            }
            return gauge;
        }
    }

    public unsafe partial struct EdgePoint
    {
        /// <summary>How near to a handle, in pixels, a press grabs it.</summary>
        private const double HandleReach = 5;

        /// <summary>EdgePointSet: the segment's centre, length and angle (degrees, clockwise on the screen).</summary>
        public static void Set(EdgePoint* tool, Point2D* center, double length, double angle)
        {
            EdgePointGauge gauge = EdgePointGauge.Of(tool);
            gauge.X = center->x_;
            gauge.Y = center->y_;
            gauge.Length = length;
            gauge.Angle = angle;
            Variable.OfTool(tool).Version++;
        }

        /// <summary>
        /// EdgePointHitTest: the handle under (x, y) — the start, the end, or the segment to move it
        /// whole — remembered for the drags that follow.
        /// </summary>
        public static DraggingHandles HitTest(EdgePoint* tool, int x, int y)
        {
            EdgePointGauge gauge = EdgePointGauge.Of(tool);
            gauge.Handle = DraggingHandles.None;
            if (Distance(x, y, gauge.StartX, gauge.StartY) <= HandleReach)
                gauge.Handle = DraggingHandles.Start;
            else if (Distance(x, y, gauge.EndX, gauge.EndY) <= HandleReach)
                gauge.Handle = DraggingHandles.End;
            else if (DistanceToSegment(x, y, gauge) <= HandleReach)
                gauge.Handle = DraggingHandles.Move;
            gauge.LastX = x;
            gauge.LastY = y;
            return gauge.Handle;
        }

        /// <summary>EdgePointDrag: moves the handle the last hit test found to (x, y).</summary>
        public static void Drag(EdgePoint* tool, int x, int y)
        {
            EdgePointGauge gauge = EdgePointGauge.Of(tool);
            switch (gauge.Handle)
            {
                case DraggingHandles.Start:
                    gauge.SetEnds(x, y, gauge.EndX, gauge.EndY);
                    break;
                case DraggingHandles.End:
                    gauge.SetEnds(gauge.StartX, gauge.StartY, x, y);
                    break;
                case DraggingHandles.Move:
                    gauge.X += x - gauge.LastX;
                    gauge.Y += y - gauge.LastY;
                    break;
                default:
                    return;
            }
            gauge.LastX = x;
            gauge.LastY = y;
            Variable.OfTool(tool).Version++;
        }

        /// <summary>
        /// EdgePointMeasure: samples the image along the segment (the nearest pixel to each point
        /// one pixel apart, from the start), smooths with the filter, and keeps each peak of the
        /// derivative's magnitude that reaches the threshold and has the chosen polarity. A gauge
        /// never placed first lies across the middle of the image, half its width long.
        /// </summary>
        public static void Measure(EdgePoint* tool, Image* image)
        {
            ImageData data = ImageData.Of(image);
            Variable variable = Variable.OfTool(tool);
            EdgePointGauge gauge = EdgePointGauge.Of(tool);
            if (gauge.Length == 0)
            {
                gauge.X = data.Width / 2.0;
                gauge.Y = data.Height / 2.0;
                gauge.Length = data.Width / 2.0;
                gauge.Angle = 0;
            }
            int threshold = Convert.ToInt32(variable.Get(Catalogue.edgePointThreshold_));
            Polarities polarity = (Polarities)Enum.Parse(typeof(Polarities), (string)variable.Get(Catalogue.edgePointPolarity_));
            int filter = Math.Max(1, Convert.ToInt32(variable.Get(Catalogue.edgePointFilter_)));

            int count = (int)Math.Floor(gauge.Length) + 1;
            double dx = Math.Cos(gauge.Angle * Math.PI / 180);
            double dy = Math.Sin(gauge.Angle * Math.PI / 180);
            double[] raw = new double[count];
            for (int k = 0; k < count; k++)
            {
                int px = (int)Math.Round(gauge.StartX + k * dx);
                int py = (int)Math.Round(gauge.StartY + k * dy);
                raw[k] = data[Math.Min(Math.Max(px, 0), data.Width - 1), Math.Min(Math.Max(py, 0), data.Height - 1)];
            }

            gauge.Profile = new double[count];
            for (int k = 0; k < count; k++)
            {
                int from = Math.Max(0, k - (filter - 1) / 2);
                int to = Math.Min(count - 1, k + filter / 2);
                double sum = 0;
                for (int j = from; j <= to; j++)
                    sum += raw[j];
                gauge.Profile[k] = sum / (to - from + 1);
            }
            gauge.Derivative = new double[Math.Max(0, count - 1)];
            for (int k = 0; k + 1 < count; k++)
                gauge.Derivative[k] = gauge.Profile[k + 1] - gauge.Profile[k];

            gauge.Edges.Clear();
            gauge.Positions.Clear();
            double[] d = gauge.Derivative;
            for (int k = 0; k < d.Length; k++)
            {
                double left = k > 0 ? Math.Abs(d[k - 1]) : 0;
                double right = k + 1 < d.Length ? Math.Abs(d[k + 1]) : 0;
                double peak = Math.Abs(d[k]);
                if (peak < threshold || peak <= left || peak < right)
                    continue;
                Polarities found = d[k] > 0 ? Polarities.Rising : Polarities.Falling;
                if (polarity != Polarities.Any && polarity != found)
                    continue;
                double curvature = left - 2 * peak + right;
                double offset = curvature == 0 ? 0 : Math.Max(-0.5, Math.Min(0.5, (left - right) / (2 * curvature)));
                double position = k + 0.5 + offset;
                Edge edge = new Edge();
                edge.x_ = gauge.StartX + position * dx;
                edge.y_ = gauge.StartY + position * dy;
                edge.contrast_ = peak;
                edge.polarity_ = (int)found;
                gauge.Edges.Add(edge);
                gauge.Positions.Add(position);
            }
        }

        /// <summary>EdgePointGetCount: how many edges the last measure found.</summary>
        public static int GetCount(EdgePoint* tool)
        {
            return EdgePointGauge.Of(tool).Edges.Count;
        }

        /// <summary>EdgePointCount: how many of them have that polarity (Any: all).</summary>
        public static int Count(EdgePoint* tool, Polarities polarity)
        {
            int count = 0;
            foreach (Edge edge in EdgePointGauge.Of(tool).Edges)
                if (polarity == Polarities.Any || edge.polarity_ == (int)polarity)
                    count++;
            return count;
        }

        /// <summary>EdgePointGetEdge: the index-th edge of that polarity, copied into edge.</summary>
        public static Edge* GetEdge(EdgePoint* tool, Edge* edge, int index, Polarities polarity)
        {
            foreach (Edge found in EdgePointGauge.Of(tool).Edges)
                if (polarity == Polarities.Any || found.polarity_ == (int)polarity)
                {
                    if (index == 0)
                    {
                        *edge = found;
                        return edge;
                    }
                    index--;
                }
            throw new EngineException(ErrorCodes.BadArgument, "Edge Point: no edge of that index.");
        }

        /// <summary>
        /// EdgePointDraw: the segment with an arrow at its end (the direction polarities are read
        /// in), its handles when drawHandles, and a cross on each edge found when drawEdges (red
        /// rising, blue falling).
        /// </summary>
        public static void Draw(EdgePoint* tool, bool drawHandles, bool drawEdges, Bitmap target)
        {
            EdgePointGauge gauge = EdgePointGauge.Of(tool);
            using (Graphics graphics = Graphics.FromImage(target))
            using (Pen pen = new Pen(Color.Lime))
            {
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                PointF start = new PointF((float)gauge.StartX, (float)gauge.StartY);
                PointF end = new PointF((float)gauge.EndX, (float)gauge.EndY);
                graphics.DrawLine(pen, start, end);
                double radians = gauge.Angle * Math.PI / 180;
                for (int side = -1; side <= 1; side += 2)
                {
                    double back = radians + Math.PI + side * 0.5;
                    graphics.DrawLine(pen, end, new PointF(end.X + (float)(7 * Math.Cos(back)), end.Y + (float)(7 * Math.Sin(back))));
                }
                if (drawHandles)
                    foreach (PointF handle in new[] { start, end, new PointF((float)gauge.X, (float)gauge.Y) })
                        graphics.DrawRectangle(pen, handle.X - 2, handle.Y - 2, 4, 4);
                if (drawEdges)
                    foreach (Edge edge in gauge.Edges)
                        using (Pen mark = new Pen(edge.polarity_ == (int)Polarities.Rising ? Color.Red : Color.DodgerBlue, 2))
                        {
                            graphics.DrawLine(mark, (float)edge.x_ - 4, (float)edge.y_ - 4, (float)edge.x_ + 4, (float)edge.y_ + 4);
                            graphics.DrawLine(mark, (float)edge.x_ - 4, (float)edge.y_ + 4, (float)edge.x_ + 4, (float)edge.y_ - 4);
                        }
            }
        }

        private static double Distance(double x, double y, double px, double py)
        {
            return Math.Sqrt((x - px) * (x - px) + (y - py) * (y - py));
        }

        private static double DistanceToSegment(double x, double y, EdgePointGauge gauge)
        {
            double vx = gauge.EndX - gauge.StartX;
            double vy = gauge.EndY - gauge.StartY;
            double squared = vx * vx + vy * vy;
            double t = squared == 0 ? 0 : Math.Max(0, Math.Min(1, ((x - gauge.StartX) * vx + (y - gauge.StartY) * vy) / squared));
            return Distance(x, y, gauge.StartX + t * vx, gauge.StartY + t * vy);
        }
    }

    /// <summary>
    /// The plot of a gauge: visible_ tells which curves it shows (1 the grey levels, 2 their
    /// derivative, with the threshold), in the rectangle set last.
    /// </summary>
    public unsafe partial struct EdgePlot
    {
        private static readonly Dictionary<int, Rectangle> rectangles_ = new Dictionary<int, Rectangle>();
        private static readonly Dictionary<int, DraggingHandles> handles_ = new Dictionary<int, DraggingHandles>();
        private static int nextId_ = 1;

        /// <summary>How near to a threshold line, in pixels, a press grabs it.</summary>
        private const int HandleReach = 4;

        /// <summary>ConstructEdgePlot: a plot showing both curves, in memory the caller gives.</summary>
        public static EdgePlot* Construct(EdgePlot* plot)
        {
            plot->visible_ = 3;
            plot->id_ = nextId_++;
            rectangles_[plot->id_] = Rectangle.Empty;
            handles_[plot->id_] = DraggingHandles.None;
            return plot;
        }

        /// <summary>EdgePlotSetRect: where in the target the plot is drawn.</summary>
        public static void SetRect(EdgePlot* plot, int x, int y, int width, int height)
        {
            rectangles_[plot->id_] = new Rectangle(x, y, width, height);
        }

        /// <summary>
        /// EdgePlotDraw: the grey levels along the gauge (black, 0 to 255 from the bottom), their
        /// derivative (blue, -255 to 255 about the middle) between the threshold lines (red), and a
        /// line at each edge found (red rising, blue falling).
        /// </summary>
        public static void Draw(EdgePlot* plot, EdgePoint* tool, Bitmap target)
        {
            EdgePointGauge gauge = EdgePointGauge.Of(tool);
            Rectangle area = rectangles_[plot->id_];
            using (Graphics graphics = Graphics.FromImage(target))
            {
                graphics.FillRectangle(Brushes.White, area);
                graphics.DrawRectangle(Pens.Gray, area.X, area.Y, area.Width - 1, area.Height - 1);
                int samples = gauge.Profile.Length;
                if (samples < 2)
                    return;
                if ((plot->visible_ & 2) != 0)
                {
                    int threshold = Convert.ToInt32(Variable.OfTool(tool).Get(Catalogue.edgePointThreshold_));
                    using (Pen dashed = new Pen(Color.Red) { DashStyle = DashStyle.Dash })
                    {
                        graphics.DrawLine(Pens.LightGray, area.Left, DerivativeY(area, 0), area.Right, DerivativeY(area, 0));
                        graphics.DrawLine(dashed, area.Left, DerivativeY(area, threshold), area.Right, DerivativeY(area, threshold));
                        graphics.DrawLine(dashed, area.Left, DerivativeY(area, -threshold), area.Right, DerivativeY(area, -threshold));
                    }
                    PointF[] derivative = new PointF[gauge.Derivative.Length];
                    for (int k = 0; k < derivative.Length; k++)
                        derivative[k] = new PointF(SampleX(area, samples, k + 0.5), DerivativeY(area, gauge.Derivative[k]));
                    if (derivative.Length > 1)
                        graphics.DrawLines(Pens.Blue, derivative);
                }
                if ((plot->visible_ & 1) != 0)
                {
                    PointF[] profile = new PointF[samples];
                    for (int k = 0; k < samples; k++)
                        profile[k] = new PointF(SampleX(area, samples, k), area.Bottom - 1 - (float)(gauge.Profile[k] * (area.Height - 2) / 255));
                    graphics.DrawLines(Pens.Black, profile);
                }
                for (int e = 0; e < gauge.Edges.Count; e++)
                {
                    float x = SampleX(area, samples, gauge.Positions[e]);
                    graphics.DrawLine(gauge.Edges[e].polarity_ == (int)Polarities.Rising ? Pens.Red : Pens.DodgerBlue, x, area.Top, x, area.Bottom);
                }
            }
        }

        /// <summary>
        /// EdgePlotHitTest: with the derivative shown, a press on a threshold line grabs it
        /// (Height), remembered for the drags that follow.
        /// </summary>
        public static DraggingHandles HitTest(EdgePlot* plot, int x, int y, EdgePoint* tool)
        {
            Rectangle area = rectangles_[plot->id_];
            int threshold = Convert.ToInt32(Variable.OfTool(tool).Get(Catalogue.edgePointThreshold_));
            DraggingHandles handle = DraggingHandles.None;
            if ((plot->visible_ & 2) != 0 && area.Contains(x, y)
                && (Math.Abs(y - DerivativeY(area, threshold)) <= HandleReach || Math.Abs(y - DerivativeY(area, -threshold)) <= HandleReach))
                handle = DraggingHandles.Height;
            handles_[plot->id_] = handle;
            return handle;
        }

        /// <summary>EdgePlotDrag: a grabbed threshold line follows y; the gauge's threshold becomes its height.</summary>
        public static void Drag(EdgePlot* plot, int x, int y, EdgePoint* tool)
        {
            if (handles_[plot->id_] != DraggingHandles.Height)
                return;
            Rectangle area = rectangles_[plot->id_];
            Node node = Catalogue.Get(Catalogue.edgePointThreshold_);
            double height = Math.Abs((area.Top + area.Height / 2.0 - y) * 255 / (area.Height / 2.0));
            int threshold = (int)Math.Max(node.Min, Math.Min(node.Max, Math.Round(height)));
            Variable.OfTool(tool).Set(node.Id, threshold);
        }

        private static float SampleX(Rectangle area, int samples, double position)
        {
            return area.Left + (float)(position * (area.Width - 1) / (samples - 1));
        }

        private static float DerivativeY(Rectangle area, double value)
        {
            return area.Top + area.Height / 2f - (float)(value * (area.Height / 2.0 - 1) / 255);
        }
    }

    public unsafe partial struct Point2D
    {
        /// <summary>PointHitTest: Point when (x, y) is within 5 pixels of the point.</summary>
        public static DraggingHandles HitTest(Point2D* point, int x, int y)
        {
            double dx = x - point->x_;
            double dy = y - point->y_;
            return dx * dx + dy * dy <= 25 ? DraggingHandles.Point : DraggingHandles.None;
        }

        /// <summary>PointDrag: the point goes to (x, y).</summary>
        public static void Drag(Point2D* point, int x, int y)
        {
            point->x_ = x;
            point->y_ = y;
        }

        /// <summary>PointDraw: a cross on the point, with a square handle round it when drawHandle.</summary>
        public static void Draw(Point2D* point, bool drawHandle, Bitmap target)
        {
            using (Graphics graphics = Graphics.FromImage(target))
            {
                float x = (float)point->x_;
                float y = (float)point->y_;
                graphics.DrawLine(Pens.Lime, x - 5, y, x + 5, y);
                graphics.DrawLine(Pens.Lime, x, y - 5, x, y + 5);
                if (drawHandle)
                    graphics.DrawRectangle(Pens.Lime, x - 3, y - 3, 6, 6);
            }
        }
    }
}
