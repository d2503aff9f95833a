// Stand-in for the native image-processing engine (not the real engine): the edge line, edge arc,
// edge ellipse and edge rectangle gauges, the snake gauge and the path. Each lays scan lines on
// the image — segments across the edges it looks for — and measures every one with the edge point
// gauge's sampling and edge detection: the gauges share the edge point's Contrast Threshold,
// Polarity and Filter settings, and a gauge's variable holds, as its value, the edge point of the
// scan line its plot shows. The edges of a gauge are those of its scan lines, line after line,
// each line's from its start to its end. Drawing goes into a bitmap the caller gives.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Viz
{
    public static partial class Catalogue
    {
        /// <summary>The "Scan Lines" property node of each gauge type that has one.</summary>
        internal static readonly Dictionary<parameterType, int> gaugeScanLines_ = new Dictionary<parameterType, int>();
        /// <summary>The path's "Sites" page: the place of its current site and that site's index.</summary>
        internal static int pathSite_;
        internal static int pathCurrentSite_;

        /// <summary>
        /// Edge Gauging > Gauges > Edge Line, Edge Arc, Edge Ellipse, Edge Rectangle, Snake Gauge
        /// and Path: an image in and the gauge, which holds its place on the image, its settings
        /// and the edges it found; then Edge Gauging > Edge Map and Inspection > Comparator.
        /// </summary>
        private static void AddGauging()
        {
            int gauges = GaugesClass();
            AddGauge(gauges, "Edge Line", parameterType.EdgeLine, 7, MeasureGauge<EdgeLineShape>,
                "Finds the edges along parallel scan lines laid over a band of the image.",
                "The scan lines run along the band, in the direction of its arrow, spread evenly across its width.");
            AddGauge(gauges, "Edge Arc", parameterType.EdgeArc, 9, MeasureGauge<EdgeArcShape>,
                "Finds the edges across an arc of a circle.",
                "The scan lines cross the arc's band from the inside out, spread evenly along the arc.");
            AddGauge(gauges, "Edge Ellipse", parameterType.EdgeEllipse, 16, MeasureGauge<EdgeEllipseShape>,
                "Finds the edges across an ellipse.",
                "The scan lines cross the ellipse's band from the inside out, spread evenly around it.");
            AddGauge(gauges, "Edge Rectangle", parameterType.EdgeRectangle, 5, MeasureGauge<EdgeRectangleShape>,
                "Finds the edges across the sides of a rectangle.",
                "On each side, that many scan lines cross the side's band from the inside out.");

            int snake = Operation(gauges, "Snake Gauge", "Finds the edges along a polyline drawn point by point on the image.", MeasureGauge<PolylineShape>);
            Argument(snake, "Image", parameterType.Image, true, null, "The image to measure.");
            Argument(snake, "Snake Gauge", parameterType.SnakeGauge, true, null, "The gauge: its points on the image (a press adds one, or takes the one under it), its settings and the edges found.");
            EdgeSettings(Page(parameterType.SnakeGauge, "Snake Gauge", "An edge is where the derivative of the grey levels along the polyline passes the threshold."));

            int path = Operation(gauges, "Path", "Finds the grey levels and the edges along a path through sites of the image.", MeasureGauge<PathShape>);
            Argument(path, "Image", parameterType.Image, true, null, "The image to measure.");
            Argument(path, "Path", parameterType.Path, true, null, "The path: its sites on the image, its settings and the edges found.");
            EdgeSettings(Page(parameterType.Path, "Path", "An edge is where the derivative of the grey levels along the path passes the threshold."));
            int sites = Page(parameterType.Path, "Sites", "The path runs through its sites in order; the current one is the one placed and dragged.");
            pathSite_ = Property(sites, "Site", parameterType.XY, new Point2D(), "The place of the current site.").Id;
            Node current = Property(sites, "Current Site", parameterType.Int, 0, "Which site is the current one, 0 for the first.");
            current.Max = PathShape.SiteCount - 1;
            pathCurrentSite_ = current.Id;

            AddEdgeMap();
            AddComparator();
        }

        /// <summary>
        /// A gauge measured along scan lines: an image in and the gauge, with two pages, how many
        /// scan lines, and the edge point's settings.
        /// </summary>
        private static void AddGauge(int gauges, string name, parameterType type, int scanLines, Action<Variable[]> measure, string legend, string scanLegend)
        {
            int operation = Operation(gauges, name, legend, measure);
            Argument(operation, "Image", parameterType.Image, true, null, "The image to measure.");
            Argument(operation, name, type, true, null, "The gauge: its place on the image, its settings and the edges found.");
            Node count = Property(Page(type, "Scan Lines", scanLegend), "Scan Lines", parameterType.Int, scanLines, "How many scan lines the gauge measures along.");
            count.Min = 1;
            count.Max = 50;
            gaugeScanLines_[type] = count.Id;
            EdgeSettings(Page(type, "Edges", "An edge is where the derivative of the grey levels along a scan line passes the threshold."));
        }

        /// <summary>The edge point's settings, shared by the page of another gauge.</summary>
        private static void EdgeSettings(int page)
        {
            nodes_[page].Children.AddRange(new[] { edgePointThreshold_, edgePointPolarity_, edgePointFilter_ });
        }

        private static unsafe void MeasureGauge<T>(Variable[] arguments) where T : GaugeShape, new()
        {
            if (arguments[0].Image == null)
                throw new EngineException(ErrorCodes.BadArgument, Get(arguments[1].Node).Name + ": the input image is empty.");
            GaugeShape.Of<T>(arguments[1].Native->tool_).Measure(arguments[1], arguments[0].Native->image_);
        }
    }

    /// <summary>
    /// The shape of a gauge measured along scan lines, kept by its variable's id, with the scan
    /// lines and the edges of its last measure.
    /// </summary>
    public abstract unsafe class GaugeShape
    {
        private static readonly Dictionary<int, GaugeShape> all_ = new Dictionary<int, GaugeShape>();

        /// <summary>How near to a handle or a point, in pixels, a press grabs it.</summary>
        protected const double HandleReach = 5;

        /// <summary>Start and end of each scan line of the last measure.</summary>
        public readonly List<Point2D[]> Lines = new List<Point2D[]>();
        /// <summary>The grey levels (smoothed) of every scan line, line after line.</summary>
        public readonly List<double> GreyLevels = new List<double>();
        public readonly List<Edge> Edges = new List<Edge>();

        /// <summary>
        /// The shape of the gauge's variable. A variable new or reset (its value is no edge point)
        /// gets a new shape, which its next measure places.
        /// </summary>
        public static T Of<T>(void* tool) where T : GaugeShape, new()
        {
            Variable variable = Variable.OfTool(tool);
            GaugeShape shape;
            if (!(variable.Value is EdgePointGauge) || !all_.TryGetValue(variable.Id, out shape))
            {
                shape = new T();
                all_[variable.Id] = shape;
                variable.Value = new EdgePointGauge();
            }
            return (T)shape;
        }

        /// <summary>The scan lines the shape lays: start and end of each, count of them when the shape has a count.</summary>
        protected abstract List<Point2D[]> ScanLines(int count);

        /// <summary>The shape itself, with its handles when drawHandles.</summary>
        protected abstract void DrawShape(Graphics graphics, Pen pen, bool drawHandles);

        /// <summary>What the shape sets up from its variable and the image before it measures.</summary>
        protected virtual void Prepare(Variable variable, ImageData image)
        {
        }

        /// <summary>
        /// Measures each scan line at least a pixel long as the edge point measures its segment,
        /// with the gauge's settings, and keeps their grey levels and edges in order. The line
        /// the plot shows (the middle one) is measured again last, so that the gauge's edge point
        /// holds it.
        /// </summary>
        public void Measure(Variable variable, Image* image)
        {
            Prepare(variable, ImageData.Of(image));
            int node;
            Lines.Clear();
            foreach (Point2D[] line in ScanLines(Catalogue.gaugeScanLines_.TryGetValue(variable.Type, out node) ? Convert.ToInt32(variable.Get(node)) : 0))
                if (Distance(line[0], line[1].x_, line[1].y_) >= 1)
                    Lines.Add(line);
            GreyLevels.Clear();
            Edges.Clear();
            EdgePoint* scan = (EdgePoint*)variable.Native->tool_;
            EdgePointGauge gauge = EdgePointGauge.Of(scan);
            foreach (Point2D[] line in Lines)
            {
                gauge.SetEnds(line[0].x_, line[0].y_, line[1].x_, line[1].y_);
                EdgePoint.Measure(scan, image);
                GreyLevels.AddRange(gauge.Profile);
                Edges.AddRange(gauge.Edges);
            }
            if (Lines.Count == 0)
                return;
            Point2D[] shown = Lines[Lines.Count / 2];
            gauge.SetEnds(shown[0].x_, shown[0].y_, shown[1].x_, shown[1].y_);
            EdgePoint.Measure(scan, image);
        }

        /// <summary>
        /// The shape in that colour (and its handles), a dot on every sample of the scan lines when drawSamples,
        /// and a cross on each edge found when drawEdges (red rising, blue falling).
        /// </summary>
        public void Draw(Color color, bool drawHandles, bool drawEdges, bool drawSamples, Bitmap target)
        {
            using (Graphics graphics = Graphics.FromImage(target))
            using (Pen pen = new Pen(color))
            {
                if (drawSamples)
                    foreach (Point2D[] line in Lines)
                    {
                        double length = Distance(line[0], line[1].x_, line[1].y_);
                        for (int k = 0; k <= (int)Math.Floor(length); k++)
                            graphics.FillRectangle(Brushes.Yellow, (float)Math.Round(line[0].x_ + k * (line[1].x_ - line[0].x_) / length),
                                (float)Math.Round(line[0].y_ + k * (line[1].y_ - line[0].y_) / length), 1, 1);
                    }
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                DrawShape(graphics, pen, drawHandles);
                if (drawEdges)
                    foreach (Edge edge in Edges)
                        using (Pen mark = new Pen(edge.polarity_ == (int)Polarities.Rising ? Color.Red : Color.DodgerBlue, 2))
                        {
                            graphics.DrawLine(mark, (float)edge.x_ - 4, (float)edge.y_ - 4, (float)edge.x_ + 4, (float)edge.y_ + 4);
                            graphics.DrawLine(mark, (float)edge.x_ - 4, (float)edge.y_ + 4, (float)edge.x_ + 4, (float)edge.y_ - 4);
                        }
            }
        }

        public static Point2D P(double x, double y)
        {
            Point2D point;
            point.x_ = x;
            point.y_ = y;
            return point;
        }

        protected static PointF F(Point2D point)
        {
            return new PointF((float)point.x_, (float)point.y_);
        }

        protected static double Distance(Point2D point, double x, double y)
        {
            return Math.Sqrt((x - point.x_) * (x - point.x_) + (y - point.y_) * (y - point.y_));
        }

        /// <summary>The point (along, across) of the frame centred on (x, y) and turned by angle degrees, clockwise on the screen.</summary>
        protected static Point2D Frame(double x, double y, double angle, double along, double across)
        {
            double radians = angle * Math.PI / 180;
            return P(x + along * Math.Cos(radians) - across * Math.Sin(radians), y + along * Math.Sin(radians) + across * Math.Cos(radians));
        }

        /// <summary>(px, py) in that frame: x_ along, y_ across.</summary>
        protected static Point2D Local(double x, double y, double angle, double px, double py)
        {
            double radians = angle * Math.PI / 180;
            return P((px - x) * Math.Cos(radians) + (py - y) * Math.Sin(radians), -(px - x) * Math.Sin(radians) + (py - y) * Math.Cos(radians));
        }

        protected static void DrawHandle(Graphics graphics, Pen pen, Point2D point)
        {
            graphics.DrawRectangle(pen, (float)point.x_ - 2, (float)point.y_ - 2, 4, 4);
        }

        /// <summary>A segment with an arrow at its end: the direction scan lines are read in.</summary>
        protected static void DrawArrow(Graphics graphics, Pen pen, Point2D start, Point2D end)
        {
            graphics.DrawLine(pen, F(start), F(end));
            double radians = Math.Atan2(end.y_ - start.y_, end.x_ - start.x_);
            for (int side = -1; side <= 1; side += 2)
                graphics.DrawLine(pen, F(end), F(P(end.x_ + 7 * Math.Cos(radians + Math.PI + side * 0.5), end.y_ + 7 * Math.Sin(radians + Math.PI + side * 0.5))));
        }
    }

    /// <summary>
    /// A gauge dragged on the image by its handles: a press grabs the handle under it,
    /// remembered for the drags that follow. A gauge never placed is laid across the middle of the
    /// image by its first measure.
    /// </summary>
    public abstract unsafe class DraggedShape : GaugeShape
    {
        /// <summary>The centre of the shape, and its angle in degrees, clockwise on the screen.</summary>
        public double X;
        public double Y;
        public double Angle;
        public bool IsPlaced;
        public DraggingHandles Handle;
        public double LastX;
        public double LastY;

        /// <summary>The size of a shape never placed, on an image of that size.</summary>
        protected abstract void Place(int width, int height);
        /// <summary>The handle under (x, y), None when the press misses the shape.</summary>
        protected abstract DraggingHandles Find(double x, double y);
        /// <summary>Moves the grabbed handle, other than Move, to (x, y).</summary>
        protected abstract void MoveHandle(double x, double y);

        /// <summary>The point (along, across) of the shape's frame.</summary>
        protected Point2D At(double along, double across)
        {
            return Frame(X, Y, Angle, along, across);
        }

        /// <summary>A shape never placed is centred on the image, unturned, and sized by Place.</summary>
        protected override void Prepare(Variable variable, ImageData image)
        {
            if (IsPlaced)
                return;
            X = image.Width / 2.0;
            Y = image.Height / 2.0;
            Angle = 0;
            Place(image.Width, image.Height);
            IsPlaced = true;
        }

        public DraggingHandles Grab(double x, double y)
        {
            Handle = Find(x, y);
            LastX = x;
            LastY = y;
            return Handle;
        }

        public void Drag(void* tool, double x, double y)
        {
            if (Handle == DraggingHandles.None)
                return;
            if (Handle == DraggingHandles.Move)
            {
                X += x - LastX;
                Y += y - LastY;
            }
            else
                MoveHandle(x, y);
            LastX = x;
            LastY = y;
            Variable.OfTool(tool).Version++;
        }

        /// <summary>
        /// Places the shape's centre and angle (its size is the caller's to set): its variable
        /// measures it anew.
        /// </summary>
        public void Place(void* tool, Point2D* center, double angle)
        {
            X = center->x_;
            Y = center->y_;
            Angle = angle;
            IsPlaced = true;
            Variable.OfTool(tool).Version++;
        }
    }

    /// <summary>
    /// The edge line: a band (centre, length along its angle in degrees, width across) measured
    /// along parallel scan lines, in the direction of the angle, spread evenly across the width.
    /// </summary>
    public sealed class EdgeLineShape : DraggedShape
    {
        public double Length;
        public double Width;

        protected override void Place(int width, int height)
        {
            Length = width / 2.0;
            Width = height / 4.0;
        }

        protected override List<Point2D[]> ScanLines(int count)
        {
            List<Point2D[]> lines = new List<Point2D[]>();
            for (int i = 0; i < count; i++)
            {
                double across = count == 1 ? 0 : Width * i / (count - 1) - Width / 2;
                lines.Add(new[] { At(-Length / 2, across), At(Length / 2, across) });
            }
            return lines;
        }

        /// <summary>The ends of the axis, the handle on the band's side (its width), or the band to move it whole.</summary>
        protected override DraggingHandles Find(double x, double y)
        {
            Point2D local = Local(X, Y, Angle, x, y);
            if (Distance(At(-Length / 2, 0), x, y) <= HandleReach)
                return DraggingHandles.Start;
            if (Distance(At(Length / 2, 0), x, y) <= HandleReach)
                return DraggingHandles.End;
            if (Distance(At(0, Width / 2), x, y) <= HandleReach)
                return DraggingHandles.Width;
            if (Math.Abs(local.x_) <= Length / 2 && Math.Abs(local.y_) <= Width / 2 + HandleReach)
                return DraggingHandles.Move;
            return DraggingHandles.None;
        }

        protected override void MoveHandle(double x, double y)
        {
            switch (Handle)
            {
                case DraggingHandles.Start:
                    SetEnds(P(x, y), At(Length / 2, 0));
                    break;
                case DraggingHandles.End:
                    SetEnds(At(-Length / 2, 0), P(x, y));
                    break;
                case DraggingHandles.Width:
                    Width = 2 * Math.Abs(Local(X, Y, Angle, x, y).y_);
                    break;
            }
        }

        private void SetEnds(Point2D start, Point2D end)
        {
            X = (start.x_ + end.x_) / 2;
            Y = (start.y_ + end.y_) / 2;
            Length = Distance(start, end.x_, end.y_);
            Angle = Math.Atan2(end.y_ - start.y_, end.x_ - start.x_) * 180 / Math.PI;
        }

        protected override void DrawShape(Graphics graphics, Pen pen, bool drawHandles)
        {
            graphics.DrawPolygon(pen, new[] { F(At(-Length / 2, -Width / 2)), F(At(Length / 2, -Width / 2)), F(At(Length / 2, Width / 2)), F(At(-Length / 2, Width / 2)) });
            DrawArrow(graphics, pen, At(-Length / 2, 0), At(Length / 2, 0));
            if (drawHandles)
                foreach (Point2D handle in new[] { At(-Length / 2, 0), At(Length / 2, 0), At(0, Width / 2), P(X, Y) })
                    DrawHandle(graphics, pen, handle);
        }
    }

    /// <summary>
    /// The edge arc: an arc of a circle (centre, radius, from Start through Span degrees,
    /// clockwise on the screen) in a band Width wide, measured along radial scan lines from the
    /// inside out, spread evenly along the arc.
    /// </summary>
    public sealed class EdgeArcShape : DraggedShape
    {
        public double Radius;
        public double Width;
        public double Start = 180;
        public double Span = 180;

        /// <summary>The point at that angle (degrees) and distance from the centre.</summary>
        private Point2D Polar(double angle, double radius)
        {
            return Frame(X, Y, angle, radius, 0);
        }

        private double AngleOf(double x, double y)
        {
            return Math.Atan2(y - Y, x - X) * 180 / Math.PI;
        }

        /// <summary>An angle turned into (0, 360].</summary>
        private static double Clockwise(double angle)
        {
            angle %= 360;
            return angle <= 0 ? angle + 360 : angle;
        }

        /// <summary>At first the upper half of a circle round the middle of the image.</summary>
        protected override void Place(int width, int height)
        {
            Radius = Math.Min(width, height) / 4.0;
            Width = Radius / 2;
            Start = 180;
            Span = 180;
        }

        protected override List<Point2D[]> ScanLines(int count)
        {
            List<Point2D[]> lines = new List<Point2D[]>();
            for (int i = 0; i < count; i++)
            {
                double angle = Start + Span * (count == 1 ? 0.5 : (double)i / (count - 1));
                lines.Add(new[] { Polar(angle, Math.Max(0, Radius - Width / 2)), Polar(angle, Radius + Width / 2) });
            }
            return lines;
        }

        /// <summary>The arc's ends, its middle (the radius), the band's outer middle (its width), or the band to move it whole.</summary>
        protected override DraggingHandles Find(double x, double y)
        {
            if (Distance(Polar(Start, Radius), x, y) <= HandleReach)
                return DraggingHandles.Start;
            if (Distance(Polar(Start + Span, Radius), x, y) <= HandleReach)
                return DraggingHandles.End;
            if (Distance(Polar(Start + Span / 2, Radius), x, y) <= HandleReach)
                return DraggingHandles.Radius;
            if (Distance(Polar(Start + Span / 2, Radius + Width / 2), x, y) <= HandleReach)
                return DraggingHandles.Width;
            double offset = (AngleOf(x, y) - Start) % 360;
            if (Math.Abs(Distance(P(X, Y), x, y) - Radius) <= Width / 2 && (offset < 0 ? offset + 360 : offset) <= Span)
                return DraggingHandles.Move;
            return DraggingHandles.None;
        }

        protected override void MoveHandle(double x, double y)
        {
            switch (Handle)
            {
                case DraggingHandles.Start:
                    double end = Start + Span;
                    Start = AngleOf(x, y);
                    Span = Clockwise(end - Start);
                    break;
                case DraggingHandles.End:
                    Span = Clockwise(AngleOf(x, y) - Start);
                    break;
                case DraggingHandles.Radius:
                    Radius = Distance(P(X, Y), x, y);
                    break;
                case DraggingHandles.Width:
                    Width = 2 * Math.Abs(Distance(P(X, Y), x, y) - Radius);
                    break;
            }
        }

        protected override void DrawShape(Graphics graphics, Pen pen, bool drawHandles)
        {
            double inner = Math.Max(0, Radius - Width / 2);
            foreach (double radius in new[] { inner, Radius + Width / 2 })
                if (radius > 0)
                    graphics.DrawArc(pen, (float)(X - radius), (float)(Y - radius), (float)(2 * radius), (float)(2 * radius), (float)Start, (float)Span);
            DrawArrow(graphics, pen, Polar(Start, inner), Polar(Start, Radius + Width / 2));
            graphics.DrawLine(pen, F(Polar(Start + Span, inner)), F(Polar(Start + Span, Radius + Width / 2)));
            if (drawHandles)
                foreach (Point2D handle in new[] { Polar(Start, Radius), Polar(Start + Span, Radius), Polar(Start + Span / 2, Radius), Polar(Start + Span / 2, Radius + Width / 2) })
                    DrawHandle(graphics, pen, handle);
        }
    }

    /// <summary>
    /// The edge ellipse: an ellipse (centre, radii, angle in degrees) in a band Width wide,
    /// measured along scan lines from its centre's side out, spread evenly around it.
    /// </summary>
    public sealed class EdgeEllipseShape : DraggedShape
    {
        public double RadiusX;
        public double RadiusY;
        public double Width;

        /// <summary>The point of the ellipse at parameter t (degrees), moved by offset away from the centre.</summary>
        private Point2D OnEllipse(double t, double offset)
        {
            Point2D point = At(RadiusX * Math.Cos(t * Math.PI / 180), RadiusY * Math.Sin(t * Math.PI / 180));
            double distance = Math.Max(1e-9, Distance(point, X, Y));
            return P(point.x_ + (point.x_ - X) * offset / distance, point.y_ + (point.y_ - Y) * offset / distance);
        }

        protected override void Place(int width, int height)
        {
            RadiusX = width / 4.0;
            RadiusY = height / 4.0;
            Width = Math.Min(RadiusX, RadiusY) / 2;
        }

        protected override List<Point2D[]> ScanLines(int count)
        {
            List<Point2D[]> lines = new List<Point2D[]>();
            for (int i = 0; i < count; i++)
                lines.Add(new[] { OnEllipse(360.0 * i / count, -Width / 2), OnEllipse(360.0 * i / count, Width / 2) });
            return lines;
        }

        /// <summary>The ends of its axes (the radii, the first one turning it), the band's outer handle (its width), or the inside to move it whole.</summary>
        protected override DraggingHandles Find(double x, double y)
        {
            if (Distance(OnEllipse(0, 0), x, y) <= HandleReach)
                return DraggingHandles.Radius;
            if (Distance(OnEllipse(90, 0), x, y) <= HandleReach)
                return DraggingHandles.Height;
            if (Distance(OnEllipse(180, Width / 2), x, y) <= HandleReach)
                return DraggingHandles.Width;
            Point2D local = Local(X, Y, Angle, x, y);
            if (Math.Pow(local.x_ / RadiusX, 2) + Math.Pow(local.y_ / RadiusY, 2) <= 1)
                return DraggingHandles.Move;
            return DraggingHandles.None;
        }

        protected override void MoveHandle(double x, double y)
        {
            switch (Handle)
            {
                case DraggingHandles.Radius:
                    RadiusX = Math.Max(1, Distance(P(X, Y), x, y));
                    Angle = Math.Atan2(y - Y, x - X) * 180 / Math.PI;
                    break;
                case DraggingHandles.Height:
                    RadiusY = Math.Max(1, Math.Abs(Local(X, Y, Angle, x, y).y_));
                    break;
                case DraggingHandles.Width:
                    Width = 2 * Math.Abs(Distance(P(X, Y), x, y) - Distance(OnEllipse(180, 0), X, Y));
                    break;
            }
        }

        protected override void DrawShape(Graphics graphics, Pen pen, bool drawHandles)
        {
            GraphicsState state = graphics.Save();
            graphics.TranslateTransform((float)X, (float)Y);
            graphics.RotateTransform((float)Angle);
            foreach (double offset in new[] { -Width / 2, Width / 2 })
                if (RadiusX + offset > 0 && RadiusY + offset > 0)
                    graphics.DrawEllipse(pen, (float)-(RadiusX + offset), (float)-(RadiusY + offset), (float)(2 * (RadiusX + offset)), (float)(2 * (RadiusY + offset)));
            graphics.Restore(state);
            DrawArrow(graphics, pen, OnEllipse(0, -Width / 2), OnEllipse(0, Width / 2));
            if (drawHandles)
                foreach (Point2D handle in new[] { OnEllipse(0, 0), OnEllipse(90, 0), OnEllipse(180, Width / 2), P(X, Y) })
                    DrawHandle(graphics, pen, handle);
        }
    }

    /// <summary>
    /// The edge rectangle: a rectangle (centre, width, height, angle in degrees) whose sides lie
    /// in a band Band wide, measured along scan lines across each side from the inside out, side
    /// after side clockwise from the top.
    /// </summary>
    public sealed class EdgeRectangleShape : DraggedShape
    {
        public double Width;
        public double Height;
        public double Band;

        /// <summary>The corners, clockwise from the top left, of the rectangle grown by grow on every side.</summary>
        private PointF[] Corners(double grow)
        {
            double w = Width / 2 + grow;
            double h = Height / 2 + grow;
            return new[] { F(At(-w, -h)), F(At(w, -h)), F(At(w, h)), F(At(-w, h)) };
        }

        protected override void Place(int width, int height)
        {
            Width = width / 2.0;
            Height = height / 2.0;
            Band = Math.Min(Width, Height) / 4;
        }

        protected override List<Point2D[]> ScanLines(int count)
        {
            List<Point2D[]> lines = new List<Point2D[]>();
            double[] xs = { -Width / 2, Width / 2, Width / 2, -Width / 2 };
            double[] ys = { -Height / 2, -Height / 2, Height / 2, Height / 2 };
            for (int side = 0; side < 4; side++)
            {
                double dx = xs[(side + 1) % 4] - xs[side];
                double dy = ys[(side + 1) % 4] - ys[side];
                double length = Math.Max(1e-9, Math.Sqrt(dx * dx + dy * dy));
                // Clockwise on the screen, the outward normal of a side is its direction turned left.
                double nx = dy / length * Band / 2;
                double ny = -dx / length * Band / 2;
                for (int i = 0; i < count; i++)
                {
                    double t = (i + 0.5) / count;
                    double px = xs[side] + t * dx;
                    double py = ys[side] + t * dy;
                    lines.Add(new[] { At(px - nx, py - ny), At(px + nx, py + ny) });
                }
            }
            return lines;
        }

        /// <summary>The bottom right corner (its size), the band's handle above the top (its width), or the inside to move it whole.</summary>
        protected override DraggingHandles Find(double x, double y)
        {
            if (Distance(At(Width / 2, Height / 2), x, y) <= HandleReach)
                return DraggingHandles.Corner;
            if (Distance(At(0, -Height / 2 - Band / 2), x, y) <= HandleReach)
                return DraggingHandles.Width;
            Point2D local = Local(X, Y, Angle, x, y);
            if (Math.Abs(local.x_) <= Width / 2 && Math.Abs(local.y_) <= Height / 2)
                return DraggingHandles.Move;
            return DraggingHandles.None;
        }

        protected override void MoveHandle(double x, double y)
        {
            Point2D local = Local(X, Y, Angle, x, y);
            switch (Handle)
            {
                case DraggingHandles.Corner:
                    Width = Math.Max(2, 2 * Math.Abs(local.x_));
                    Height = Math.Max(2, 2 * Math.Abs(local.y_));
                    break;
                case DraggingHandles.Width:
                    Band = 2 * Math.Abs(Math.Abs(local.y_) - Height / 2);
                    break;
            }
        }

        protected override void DrawShape(Graphics graphics, Pen pen, bool drawHandles)
        {
            graphics.DrawPolygon(pen, Corners(0));
            using (Pen band = new Pen(Color.Lime) { DashStyle = DashStyle.Dot })
            {
                if (Band < Math.Min(Width, Height))
                    graphics.DrawPolygon(band, Corners(-Band / 2));
                graphics.DrawPolygon(band, Corners(Band / 2));
            }
            if (drawHandles)
                foreach (Point2D handle in new[] { At(Width / 2, Height / 2), At(0, -Height / 2 - Band / 2), P(X, Y) })
                    DrawHandle(graphics, pen, handle);
        }
    }

    /// <summary>
    /// A gauge along a polyline, measured along each of its segments, from its first point to its
    /// last: the snake gauge's, drawn point by point and empty at first, and the path's. Current
    /// is the point placed and dragged, -1 when none.
    /// </summary>
    public class PolylineShape : GaugeShape
    {
        public readonly List<Point2D> Points = new List<Point2D>();
        public int Current = -1;

        protected override List<Point2D[]> ScanLines(int count)
        {
            List<Point2D[]> lines = new List<Point2D[]>();
            for (int k = 0; k + 1 < Points.Count; k++)
                lines.Add(new[] { Points[k], Points[k + 1] });
            return lines;
        }

        /// <summary>The polyline, with an arrow on its last segment, and a handle on each point when drawHandles.</summary>
        protected override void DrawShape(Graphics graphics, Pen pen, bool drawHandles)
        {
            for (int k = 0; k + 1 < Points.Count; k++)
                if (k + 2 == Points.Count)
                    DrawArrow(graphics, pen, Points[k], Points[k + 1]);
                else
                    graphics.DrawLine(pen, F(Points[k]), F(Points[k + 1]));
            if (drawHandles)
                foreach (Point2D point in Points)
                    DrawHandle(graphics, pen, point);
        }

        /// <summary>A cross on each point when drawPoints, and a square round the current one when drawCurrent.</summary>
        public void DrawPoints(bool drawPoints, bool drawCurrent, Bitmap target)
        {
            using (Graphics graphics = Graphics.FromImage(target))
            {
                if (drawPoints)
                    foreach (Point2D point in Points)
                    {
                        graphics.DrawLine(Pens.Lime, (float)point.x_ - 4, (float)point.y_, (float)point.x_ + 4, (float)point.y_);
                        graphics.DrawLine(Pens.Lime, (float)point.x_, (float)point.y_ - 4, (float)point.x_, (float)point.y_ + 4);
                    }
                if (drawCurrent && Current >= 0)
                    graphics.DrawRectangle(Pens.Orange, (float)Points[Current].x_ - 3, (float)Points[Current].y_ - 3, 6, 6);
            }
        }
    }

    /// <summary>
    /// The path: a polyline through SiteCount sites, at first zigzagging across the image.
    /// The current site (the "Current Site" property) is the one the "Site" property places.
    /// </summary>
    public sealed class PathShape : PolylineShape
    {
        public const int SiteCount = 4;

        /// <summary>
        /// Lays the sites the first time; then a new current site shows its place in "Site", and
        /// otherwise "Site" places the current site.
        /// </summary>
        protected override void Prepare(Variable variable, ImageData image)
        {
            int current = Math.Max(0, Math.Min(SiteCount - 1, Convert.ToInt32(variable.Get(Catalogue.pathCurrentSite_))));
            double[] heights = { 0.5, 0.25, 0.75, 0.5 };
            if (Points.Count == 0)
                for (int k = 0; k < SiteCount; k++)
                    Points.Add(P(image.Width * (2 * k + 1) / (2.0 * SiteCount), image.Height * heights[k]));
            else if (current == Current)
                Points[current] = (Point2D)variable.Get(Catalogue.pathSite_);
            if (current != Current)
                variable.Properties[Catalogue.pathSite_] = Points[current];
            Current = current;
        }
    }

    public unsafe partial struct EdgeLine
    {
        /// <summary>EdgeLineSet: the band's centre, length, angle (degrees, clockwise on the screen) and width.</summary>
        public static void Set(EdgeLine* tool, Point2D* center, double length, double angle, double width)
        {
            EdgeLineShape shape = GaugeShape.Of<EdgeLineShape>(tool);
            shape.Length = length;
            shape.Width = width;
            shape.Place(tool, center, angle);
        }

        /// <summary>EdgeLineHitTest: the handle under (x, y), remembered for the drags that follow.</summary>
        public static DraggingHandles HitTest(EdgeLine* tool, int x, int y)
        {
            return GaugeShape.Of<EdgeLineShape>(tool).Grab(x, y);
        }

        /// <summary>EdgeLineDrag: moves the handle the last hit test found to (x, y).</summary>
        public static void Drag(EdgeLine* tool, int x, int y)
        {
            GaugeShape.Of<EdgeLineShape>(tool).Drag(tool, x, y);
        }

        /// <summary>EdgeLineGetCount: how many edges the last measure found.</summary>
        public static int GetCount(EdgeLine* tool)
        {
            return GaugeShape.Of<EdgeLineShape>(tool).Edges.Count;
        }

        /// <summary>EdgeLineDraw: the band and its axis, its handles, the edges found, and the sample points when drawSamples.</summary>
        public static void Draw(EdgeLine* tool, bool drawHandles, bool drawSamples, Bitmap target)
        {
            GaugeShape.Of<EdgeLineShape>(tool).Draw(Color.Lime, drawHandles, true, drawSamples, target);
        }
    }

    public unsafe partial struct EdgeArc
    {
        /// <summary>EdgeArcSet: the circle's centre and radius, and the width of the arc's band.</summary>
        public static void Set(EdgeArc* tool, Point2D* center, double radius, double width)
        {
            EdgeArcShape shape = GaugeShape.Of<EdgeArcShape>(tool);
            shape.Radius = radius;
            shape.Width = width;
            shape.Place(tool, center, 0);
        }

        /// <summary>EdgeArcHitTest: the handle under (x, y), remembered for the drags that follow.</summary>
        public static DraggingHandles HitTest(EdgeArc* tool, int x, int y)
        {
            return GaugeShape.Of<EdgeArcShape>(tool).Grab(x, y);
        }

        /// <summary>EdgeArcDrag: moves the handle the last hit test found to (x, y).</summary>
        public static void Drag(EdgeArc* tool, int x, int y)
        {
            GaugeShape.Of<EdgeArcShape>(tool).Drag(tool, x, y);
        }

        /// <summary>EdgeArcGetCount: how many edges the last measure found.</summary>
        public static int GetCount(EdgeArc* tool)
        {
            return GaugeShape.Of<EdgeArcShape>(tool).Edges.Count;
        }

        /// <summary>EdgeArcDraw: the arc's band, its handles, the edges found, and the sample points when drawSamples.</summary>
        public static void Draw(EdgeArc* tool, bool drawHandles, bool drawSamples, Bitmap target)
        {
            GaugeShape.Of<EdgeArcShape>(tool).Draw(Color.Lime, drawHandles, true, drawSamples, target);
        }
    }

    public unsafe partial struct EdgeEllipse
    {
        /// <summary>EdgeEllipseSet: the centre, the two radii, the angle (degrees) and the width of the band.</summary>
        public static void Set(EdgeEllipse* tool, Point2D* center, double radiusX, double radiusY, double angle, double width)
        {
            EdgeEllipseShape shape = GaugeShape.Of<EdgeEllipseShape>(tool);
            shape.RadiusX = radiusX;
            shape.RadiusY = radiusY;
            shape.Width = width;
            shape.Place(tool, center, angle);
        }

        /// <summary>EdgeEllipseHitTest: the handle under (x, y), remembered for the drags that follow.</summary>
        public static DraggingHandles HitTest(EdgeEllipse* tool, int x, int y)
        {
            return GaugeShape.Of<EdgeEllipseShape>(tool).Grab(x, y);
        }

        /// <summary>EdgeEllipseDrag: moves the handle the last hit test found to (x, y).</summary>
        public static void Drag(EdgeEllipse* tool, int x, int y)
        {
            GaugeShape.Of<EdgeEllipseShape>(tool).Drag(tool, x, y);
        }

        /// <summary>EdgeEllipseGetCount: how many edges the last measure found.</summary>
        public static int GetCount(EdgeEllipse* tool)
        {
            return GaugeShape.Of<EdgeEllipseShape>(tool).Edges.Count;
        }

        /// <summary>EdgeEllipseDraw: the ellipse's band, its handles, the edges found, and the sample points when drawSamples.</summary>
        public static void Draw(EdgeEllipse* tool, bool drawHandles, bool drawSamples, Bitmap target)
        {
            GaugeShape.Of<EdgeEllipseShape>(tool).Draw(Color.Lime, drawHandles, true, drawSamples, target);
        }
    }

    public unsafe partial struct EdgeRectangle
    {
        /// <summary>EdgeRectangleSet: the centre, the size (width, height), the angle (degrees) and the width of the sides' band.</summary>
        public static void Set(EdgeRectangle* tool, Point2D* center, Point2D* size, double angle, double band)
        {
            EdgeRectangleShape shape = GaugeShape.Of<EdgeRectangleShape>(tool);
            shape.Width = size->x_;
            shape.Height = size->y_;
            shape.Band = band;
            shape.Place(tool, center, angle);
        }

        /// <summary>EdgeRectangleHitTest: the handle under (x, y), remembered for the drags that follow.</summary>
        public static DraggingHandles HitTest(EdgeRectangle* tool, double x, double y)
        {
            return GaugeShape.Of<EdgeRectangleShape>(tool).Grab(x, y);
        }

        /// <summary>
        /// EdgeRectangleDrag: moves the handle the last hit test found to (x, y), the centre kept
        /// on the image of that width and height.
        /// </summary>
        public static void Drag(EdgeRectangle* tool, double x, double y, int width, int height)
        {
            EdgeRectangleShape shape = GaugeShape.Of<EdgeRectangleShape>(tool);
            shape.Drag(tool, x, y);
            shape.X = Math.Max(0, Math.Min(width, shape.X));
            shape.Y = Math.Max(0, Math.Min(height, shape.Y));
        }

        /// <summary>EdgeRectangleGetCount: how many edges the last measure found.</summary>
        public static int GetCount(EdgeRectangle* tool)
        {
            return GaugeShape.Of<EdgeRectangleShape>(tool).Edges.Count;
        }

        /// <summary>EdgeRectangleDraw: the rectangle and its band, its handles, the edges found, and the sample points when drawSamples.</summary>
        public static void Draw(EdgeRectangle* tool, bool drawHandles, bool drawSamples, Bitmap target)
        {
            GaugeShape.Of<EdgeRectangleShape>(tool).Draw(Color.Lime, drawHandles, true, drawSamples, target);
        }
    }

    public unsafe partial struct SnakeGauge
    {
        /// <summary>
        /// SnakeGaugeAddPoint: the point within reach of point becomes the current one; with none
        /// there, point is added at the end of the polyline and becomes the current one.
        /// </summary>
        public static void AddPoint(SnakeGauge* tool, Point2D point)
        {
            PolylineShape shape = GaugeShape.Of<PolylineShape>(tool);
            shape.Current = shape.Points.FindIndex(p => (p.x_ - point.x_) * (p.x_ - point.x_) + (p.y_ - point.y_) * (p.y_ - point.y_) <= 25);
            if (shape.Current < 0)
            {
                shape.Points.Add(point);
                shape.Current = shape.Points.Count - 1;
            }
            Variable.OfTool(tool).Version++;
        }

        /// <summary>SnakeGaugeMovePoint: the current point goes to point.</summary>
        public static void MovePoint(SnakeGauge* tool, Point2D point)
        {
            PolylineShape shape = GaugeShape.Of<PolylineShape>(tool);
            if (shape.Current < 0)
                return;
            shape.Points[shape.Current] = point;
            Variable.OfTool(tool).Version++;
        }

        /// <summary>SnakeGaugeDraw: the polyline, its handles when drawHandles, the edges when drawEdges and the sample points when drawSamples.</summary>
        public static void Draw(SnakeGauge* tool, bool drawHandles, bool drawEdges, bool drawSamples, Bitmap target)
        {
            GaugeShape.Of<PolylineShape>(tool).Draw(Color.Lime, drawHandles, drawEdges, drawSamples, target);
        }

        /// <summary>SnakeGaugeDrawPoints: a cross on each point when drawPoints, the current one marked when drawCurrent.</summary>
        public static void DrawPoints(SnakeGauge* tool, bool drawPoints, bool drawCurrent, Bitmap target)
        {
            GaugeShape.Of<PolylineShape>(tool).DrawPoints(drawPoints, drawCurrent, target);
        }
    }

    public unsafe partial struct Path
    {
        /// <summary>PathDraw: the path in that colour (a PredefinedColors), and the edges found when drawEdges.</summary>
        public static void Draw(Path* tool, int color, bool drawEdges, Bitmap target)
        {
            GaugeShape.Of<PathShape>(tool).Draw(Color.FromName(((PredefinedColors)color).ToString()), false, drawEdges, false, target);
        }
    }

    /// <summary>The sites of a path: a stand-in Site is the path's structure, its sites the path's.</summary>
    public unsafe partial struct Site
    {
        /// <summary>SiteDraw: a cross on each site, and a square handle round the current one when drawHandle.</summary>
        public static void Draw(Site* tool, bool drawHandle, Bitmap target)
        {
            GaugeShape.Of<PathShape>(tool).DrawPoints(true, drawHandle, target);
        }
    }
}
