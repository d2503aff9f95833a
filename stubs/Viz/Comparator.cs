// Stand-in for the native image-processing engine (not the real engine): the comparator, the
// pixels of a region of the image whose grey level and the reference's at the same place are
// further apart than the tolerance. The region is a rectangle, or the ellipse inside it, dragged
// on the image. Drawing goes into a bitmap the caller gives.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

namespace Viz
{
    public static partial class Catalogue
    {
        /// <summary>The comparator's property nodes.</summary>
        internal static int comparatorTolerance_;
        internal static int comparatorRegion_;

        /// <summary>
        /// Inspection > Comparator > Comparator: the image, the reference it is compared with, and
        /// the comparator, which holds its region, its settings and the pixels that differ.
        /// </summary>
        private static void AddComparator()
        {
            int menu = -1;
            foreach (int m in menus_)
                if (nodes_[m].Name == "Inspection")
                    menu = m;
            if (menu < 0)
                menu = Menu("Inspection", "Checks of the image against what it should be.");
            int comparator = Class(menu, "Comparator", "Compares the image with a reference image.");
            int operation = Operation(comparator, "Comparator", "Finds the pixels of a region where the image differs from the reference.", CompareToReference);
            Argument(operation, "Image", parameterType.Image, true, null, "The image to check.");
            Argument(operation, "Reference", parameterType.Image, true, null, "The image it should look like.");
            Argument(operation, "Comparator", parameterType.Comparator, true, null, "The region compared, dragged on the image by its inside or its bottom right corner, and the pixels that differ.");
            int page = Page(parameterType.Comparator, "Comparator", "A pixel differs when its grey level and the reference's are further apart than the tolerance.");
            Node tolerance = Property(page, "Tolerance", parameterType.Int, 30, "The largest difference of grey level that still counts as the same.");
            tolerance.Max = 254;
            Node region = Property(page, "Region", parameterType.Enum, "Rectangle", "The region compared: the rectangle, or the ellipse inside it.");
            region.Items = Enum.GetNames(typeof(ROITypes));
            comparatorTolerance_ = tolerance.Id;
            comparatorRegion_ = region.Id;
        }

        /// <summary>A region never placed first covers the middle half of the image.</summary>
        private static void CompareToReference(Variable[] arguments)
        {
            ImageData image = arguments[0].Image;
            ImageData reference = arguments[1].Image;
            if (image == null || reference == null)
                throw new EngineException(ErrorCodes.BadArgument, "Comparator: the image or the reference is empty.");
            ComparatorRegion region = ComparatorRegion.Of(arguments[2]);
            if (region.Width == 0)
                region.Set(image.Width / 4.0, image.Height / 4.0, image.Width / 2.0, image.Height / 2.0);
            int tolerance = Convert.ToInt32(arguments[2].Get(comparatorTolerance_));
            ROITypes shape = (ROITypes)Enum.Parse(typeof(ROITypes), (string)arguments[2].Get(comparatorRegion_));
            region.Differences.Clear();
            for (int y = Math.Max(0, (int)Math.Ceiling(region.Y)); y < Math.Min(Math.Min(image.Height, reference.Height), region.Y + region.Height); y++)
                for (int x = Math.Max(0, (int)Math.Ceiling(region.X)); x < Math.Min(Math.Min(image.Width, reference.Width), region.X + region.Width); x++)
                    if (region.Contains(x, y, shape) && Math.Abs(image[x, y] - reference[x, y]) > tolerance)
                        region.Differences.Add(new Point(x, y));
        }
    }

    /// <summary>
    /// The region of a comparator (its rectangle: top left corner and size), the handle being
    /// dragged, and the pixels its last run found different. It is the value of the comparator's
    /// variable.
    /// </summary>
    public sealed class ComparatorRegion
    {
        public double X;
        public double Y;
        public double Width;
        public double Height;

        public DraggingHandles Handle;
        public double LastX;
        public double LastY;

        public readonly List<Point> Differences = new List<Point>();

        public void Set(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public bool Contains(double x, double y, ROITypes shape)
        {
            if (shape == ROITypes.Ellipse)
                return Math.Pow((x - X - Width / 2) / (Width / 2), 2) + Math.Pow((y - Y - Height / 2) / (Height / 2), 2) <= 1;
            return x >= X && x < X + Width && y >= Y && y < Y + Height;
        }

        /// <summary>The smallest rectangle round the pixels that differ (empty when none does).</summary>
        public Rectangle Bounds
        {
            get
            {
                if (Differences.Count == 0)
                    return Rectangle.Empty;
                int left = int.MaxValue, top = int.MaxValue, right = int.MinValue, bottom = int.MinValue;
                foreach (Point point in Differences)
                {
                    left = Math.Min(left, point.X);
                    top = Math.Min(top, point.Y);
                    right = Math.Max(right, point.X);
                    bottom = Math.Max(bottom, point.Y);
                }
                return Rectangle.FromLTRB(left, top, right + 1, bottom + 1);
            }
        }

        /// <summary>As a script shows the comparator: where its region lies.</summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "Region = ({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", X, Y, Width, Height);
        }

        public static ComparatorRegion Of(Variable variable)
        {
            ComparatorRegion region = variable.Value as ComparatorRegion;
            if (region == null)
                variable.Value = region = new ComparatorRegion();
            return region;
        }
    }

    public unsafe partial struct Comparator
    {
        /// <summary>How near to the corner, in pixels, a press grabs it.</summary>
        private const double HandleReach = 5;

        /// <summary>
        /// ComparatorHitTest: the bottom right corner (the size), or the inside of the region of
        /// that shape (a ROITypes) to move it whole, remembered for the drags that follow.
        /// </summary>
        public static DraggingHandles HitTest(Comparator* tool, int x, int y, int shape)
        {
            ComparatorRegion region = ComparatorRegion.Of(Variable.OfTool(tool));
            region.Handle = DraggingHandles.None;
            if (Math.Abs(x - region.X - region.Width) <= HandleReach && Math.Abs(y - region.Y - region.Height) <= HandleReach)
                region.Handle = DraggingHandles.Corner;
            else if (region.Contains(x, y, (ROITypes)shape))
                region.Handle = DraggingHandles.Move;
            region.LastX = x;
            region.LastY = y;
            return region.Handle;
        }

        /// <summary>ComparatorDrag: moves the handle the last hit test found to (x, y).</summary>
        public static void Drag(Comparator* tool, int x, int y)
        {
            ComparatorRegion region = ComparatorRegion.Of(Variable.OfTool(tool));
            if (region.Handle == DraggingHandles.Corner)
                region.Set(region.X, region.Y, Math.Max(1, x - region.X), Math.Max(1, y - region.Y));
            else if (region.Handle == DraggingHandles.Move)
                region.Set(region.X + x - region.LastX, region.Y + y - region.LastY, region.Width, region.Height);
            else
                return;
            region.LastX = x;
            region.LastY = y;
            Variable.OfTool(tool).Version++;
        }

        /// <summary>
        /// ComparatorDraw: the region in that shape (with its corner handle when drawHandles), the
        /// pixels that differ in red, the rectangle round them and how many they are.
        /// </summary>
        public static void Draw(Comparator* tool, ROITypes shape, bool drawHandles, Bitmap target)
        {
            ComparatorRegion region = ComparatorRegion.Of(Variable.OfTool(tool));
            using (Graphics graphics = Graphics.FromImage(target))
            {
                RectangleF bounds = new RectangleF((float)region.X, (float)region.Y, (float)region.Width, (float)region.Height);
                if (shape == ROITypes.Ellipse)
                    graphics.DrawEllipse(Pens.Lime, bounds);
                else
                    graphics.DrawRectangle(Pens.Lime, bounds.X, bounds.Y, bounds.Width, bounds.Height);
                if (drawHandles)
                    graphics.DrawRectangle(Pens.Lime, bounds.Right - 2, bounds.Bottom - 2, 4, 4);
                foreach (Point point in region.Differences)
                    graphics.FillRectangle(Brushes.Red, point.X, point.Y, 1, 1);
                if (region.Differences.Count > 0)
                    graphics.DrawRectangle(Pens.Red, Rectangle.Inflate(region.Bounds, 2, 2));
                using (Font font = new Font(FontFamily.GenericSansSerif, 8))
                    graphics.DrawString(region.Differences.Count + " pixels differ", font, Brushes.Lime, bounds.X, Math.Max(0, bounds.Y - 14));
            }
        }
    }
}
