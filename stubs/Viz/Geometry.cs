// Stand-in for the native image-processing engine (not the real engine): the geometry, a
// quadrilateral of four points placed on the image (its quad), with the lengths of its sides and
// the angles at its corners, in the unit of the pixel size; the distance and the angle from its
// first point to its second are its outputs.
using System;
using System.Drawing;
using System.Globalization;

namespace Viz
{
    public static partial class Catalogue
    {
        /// <summary>Image Calibration > Geometry > Geometry: an image in, the geometry (its points), the distance and angle out.</summary>
        private static void AddGeometry()
        {
            int operation = Operation(MenuClass("Image Calibration", "Measures of the image in a unit of length.", "Geometry", "Distances and angles between points placed on the image."),
                "Geometry", "Measures the sides and corners of a quadrilateral whose four points are dragged on the image.", MeasureGeometry);
            Argument(operation, "Image", parameterType.Image, true, null, "The image the points are placed on.");
            Argument(operation, "Geometry", parameterType.Geometry, true, null, "The four points, dragged on the image, with their sides' lengths and corners' angles.");
            Argument(operation, "Distance", parameterType.Float, false, 0.0, "From the first point to the second, in the unit of the pixel size.");
            Argument(operation, "Angle", parameterType.Float, false, 0.0, "Of the line from the first point to the second, in degrees, clockwise from the x axis.");

            int page = Page(parameterType.Geometry, "Geometry", "Drag the four points on the image; the sides and angles are written beside them.");
            Node size = Property(page, "Pixel Size", parameterType.Float, 1.0, "The length of a pixel in the unit wanted.");
            size.Min = 0.001;
            size.Max = 1000;
        }

        private static unsafe void MeasureGeometry(Variable[] arguments)
        {
            ImageData image = InputImage(arguments[0], "Geometry");
            Quad* quad = (Quad*)arguments[1].Native->tool_;
            QuadPoints points = ToolState.Of<QuadPoints>(quad);
            if (points.Width == 0)
                Viz.Quad.Set(quad, image.Width / 4, image.Height / 4, image.Width / 2, image.Height / 2);
            points.Scale = Convert.ToDouble(arguments[1].Get(PropertyNode(parameterType.Geometry, "Pixel Size")));
            arguments[2].Value = points.Side(0);
            arguments[3].Value = Math.Atan2(points.Points[1].y_ - points.Points[0].y_, points.Points[1].x_ - points.Points[0].x_) * 180 / Math.PI;
        }
    }

    /// <summary>The four points of a quad, corner by corner, with the pixel size its lengths are given in.</summary>
    public sealed unsafe class QuadPoints
    {
        /// <summary>In unmanaged memory, so the point helpers can hold them while they drag.</summary>
        public readonly Point2D* Points = (Point2D*)System.Runtime.InteropServices.Marshal.AllocHGlobal(4 * sizeof(Point2D));
        public QuadPoints()
        {
            for (int k = 0; k < 4; k++)
                Points[k] = new Point2D();
        }

        /// <summary>The width it was set with; 0 means never placed.</summary>
        public int Width;
        public double Scale = 1;

        /// <summary>The length of side k, from point k to the next.</summary>
        public double Side(int k)
        {
            Point2D a = Points[k];
            Point2D b = Points[(k + 1) % 4];
            return Math.Sqrt((b.x_ - a.x_) * (b.x_ - a.x_) + (b.y_ - a.y_) * (b.y_ - a.y_)) * Scale;
        }

        /// <summary>The angle at corner k between its two sides, in degrees.</summary>
        public double Corner(int k)
        {
            Point2D p = Points[k];
            Point2D a = Points[(k + 3) % 4];
            Point2D b = Points[(k + 1) % 4];
            double angle = Math.Abs(Math.Atan2(a.y_ - p.y_, a.x_ - p.x_) - Math.Atan2(b.y_ - p.y_, b.x_ - p.x_)) * 180 / Math.PI;
            return angle > 180 ? 360 - angle : angle;
        }

        public override string ToString()
        {
            string[] points = new string[4];
            for (int k = 0; k < 4; k++)
                points[k] = string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", Points[k].x_, Points[k].y_);
            return "Points = " + string.Join(", ", points);
        }
    }

    public unsafe partial struct Quad
    {
        /// <summary>QuadSet: the quad becomes the rectangle (x, y, width, height), corners clockwise from the top left.</summary>
        public static void Set(Quad* quad, int x, int y, int width, int height)
        {
            QuadPoints points = ToolState.Of<QuadPoints>(quad);
            points.Width = width;
            for (int k = 0; k < 4; k++)
            {
                points.Points[k].x_ = x + (k == 1 || k == 2 ? width : 0);
                points.Points[k].y_ = y + (k >= 2 ? height : 0);
            }
            Variable.OfTool(quad).Version++;
        }

        /// <summary>The corner of the quad, for the point helpers to hit and drag.</summary>
        public static Point2D* Point(Quad* quad, int corner)
        {
            return ToolState.Of<QuadPoints>(quad).Points + corner;
        }

        /// <summary>QuadDraw: its four sides, with a handle on each corner when drawHandles and its diagonals when drawDiagonals.</summary>
        public static void Draw(Quad* quad, bool drawHandles, bool drawDiagonals, Bitmap target)
        {
            Point2D* points = ToolState.Of<QuadPoints>(quad).Points;
            using (Graphics graphics = Graphics.FromImage(target))
            {
                for (int k = 0; k < 4; k++)
                    graphics.DrawLine(Pens.Lime, (float)points[k].x_, (float)points[k].y_, (float)points[(k + 1) % 4].x_, (float)points[(k + 1) % 4].y_);
                if (drawDiagonals)
                    for (int k = 0; k < 2; k++)
                        graphics.DrawLine(Pens.DarkGreen, (float)points[k].x_, (float)points[k].y_, (float)points[k + 2].x_, (float)points[k + 2].y_);
            }
            if (drawHandles)
                for (int k = 0; k < 4; k++)
                    Point2D.Draw(Point(quad, k), true, target);
        }
    }

    public unsafe partial struct Geometry
    {
        /// <summary>
        /// GeometryDraw: the length of each side beside its middle (drawSides) and the angle at
        /// each corner beside it (drawAngles), with decimals digits, the first side in red when
        /// markFirst; the corners are its quad's.
        /// </summary>
        public static void Draw(Geometry* geometry, bool drawSides, bool drawAngles, int decimals, bool markFirst, Bitmap target)
        {
            QuadPoints points = ToolState.Of<QuadPoints>(geometry);
            string format = "F" + decimals;
            using (Graphics graphics = Graphics.FromImage(target))
            using (Font font = new Font(FontFamily.GenericSansSerif, 8))
                for (int k = 0; k < 4; k++)
                {
                    Point2D a = points.Points[k];
                    Point2D b = points.Points[(k + 1) % 4];
                    if (drawSides)
                        graphics.DrawString(points.Side(k).ToString(format, CultureInfo.InvariantCulture), font, k == 0 && markFirst ? Brushes.Red : Brushes.Yellow, (float)(a.x_ + b.x_) / 2, (float)(a.y_ + b.y_) / 2);
                    if (drawAngles)
                        graphics.DrawString(points.Corner(k).ToString(format, CultureInfo.InvariantCulture) + "°", font, Brushes.Cyan, (float)a.x_ + 4, (float)a.y_ + 4);
                }
        }
    }
}
