// Stand-in for the native image-processing engine (not the real engine): what the matching and
// reading tools share. The rectangle a tool lays on the image (the locator's model and search
// regions, the code and character readers' windows), dragged by its top-left corner (Start), its
// bottom-right corner (End) or its inside (Move) and drawn into a bitmap the caller gives; the
// managed state behind a tool; and the drawing of grey levels scaled into a plot.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;

namespace Viz
{
    internal static class ToolState
    {
        /// <summary>
        /// The managed state behind a tool's native structure: the value of the tool's variable,
        /// made the first time it is asked for.
        /// </summary>
        public static unsafe T Of<T>(void* tool) where T : class, new()
        {
            Variable variable = Variable.OfTool(tool);
            T state = variable.Value as T;
            if (state == null)
            {
                state = new T();
                variable.Value = state;
            }
            return state;
        }

        /// <summary>
        /// Draws the grey levels into area of a plot, scaled to fill it, or to fit it centred when
        /// keepProportions.
        /// </summary>
        public static void DrawScaled(Graphics graphics, ImageData image, Rectangle area, bool keepProportions)
        {
            if (image.Width == 0 || image.Height == 0 || area.Width <= 0 || area.Height <= 0)
                return;
            if (keepProportions)
            {
                double scale = Math.Min(area.Width / (double)image.Width, area.Height / (double)image.Height);
                int width = Math.Max(1, (int)(image.Width * scale));
                int height = Math.Max(1, (int)(image.Height * scale));
                area = new Rectangle(area.X + (area.Width - width) / 2, area.Y + (area.Height - height) / 2, width, height);
            }
            using (Bitmap bitmap = new Bitmap(image.Width, image.Height))
            {
                image.Draw(bitmap);
                graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
                graphics.PixelOffsetMode = PixelOffsetMode.Half;
                graphics.DrawImage(bitmap, area);
            }
        }
    }

    /// <summary>A rectangle on the image, in pixels; Width 0 means never placed.</summary>
    public sealed class Box
    {
        /// <summary>How near to a corner, in pixels, a press grabs it.</summary>
        private const int HandleReach = 5;

        public int Left;
        public int Top;
        public int Width;
        public int Height;

        public DraggingHandles Handle;
        private int lastX_;
        private int lastY_;

        public int Right { get { return Left + Width; } }
        public int Bottom { get { return Top + Height; } }

        public void Set(int left, int top, int width, int height)
        {
            Left = left;
            Top = top;
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Keeps the box on the image: a box never placed, or lying wholly outside the image, takes
        /// the given place; any other is cut to the image.
        /// </summary>
        public void Fit(ImageData image, int left, int top, int width, int height)
        {
            if (Width <= 0 || Height <= 0 || Left >= image.Width || Top >= image.Height || Right <= 0 || Bottom <= 0)
            {
                Set(left, top, width, height);
                return;
            }
            int right = Math.Min(Right, image.Width);
            int bottom = Math.Min(Bottom, image.Height);
            Left = Math.Max(Left, 0);
            Top = Math.Max(Top, 0);
            Width = right - Left;
            Height = bottom - Top;
        }

        /// <summary>
        /// The handle under (x, y): a corner, or the inside to move the box whole; remembered for
        /// the drags that follow.
        /// </summary>
        public DraggingHandles HitTest(int x, int y)
        {
            Handle = DraggingHandles.None;
            if (Math.Abs(x - Left) <= HandleReach && Math.Abs(y - Top) <= HandleReach)
                Handle = DraggingHandles.Start;
            else if (Math.Abs(x - Right) <= HandleReach && Math.Abs(y - Bottom) <= HandleReach)
                Handle = DraggingHandles.End;
            else if (x >= Left && x <= Right && y >= Top && y <= Bottom)
                Handle = DraggingHandles.Move;
            lastX_ = x;
            lastY_ = y;
            return Handle;
        }

        /// <summary>
        /// Moves the handle the last hit test found to (x, y); a corner never passes the other one.
        /// False when no handle was grabbed.
        /// </summary>
        public bool Drag(int x, int y)
        {
            switch (Handle)
            {
                case DraggingHandles.Start:
                    int right = Right;
                    int bottom = Bottom;
                    Left = Math.Min(x, right - 1);
                    Top = Math.Min(y, bottom - 1);
                    Width = right - Left;
                    Height = bottom - Top;
                    break;
                case DraggingHandles.End:
                    Width = Math.Max(1, x - Left);
                    Height = Math.Max(1, y - Top);
                    break;
                case DraggingHandles.Move:
                    Left += x - lastX_;
                    Top += y - lastY_;
                    break;
                default:
                    return false;
            }
            lastX_ = x;
            lastY_ = y;
            return true;
        }

        /// <summary>The grey levels inside the box, which must lie on the image.</summary>
        public ImageData Cut(ImageData image)
        {
            ImageData cut = new ImageData(Width, Height);
            for (int y = 0; y < Height; y++)
                Buffer.BlockCopy(image.Pixels, (Top + y) * image.Width + Left, cut.Pixels, y * Width, Width);
            return cut;
        }

        /// <summary>The outline of the box's pixels, with a square on each corner it is dragged by when drawHandles.</summary>
        public void Draw(Graphics graphics, Pen pen, bool drawHandles)
        {
            graphics.DrawRectangle(pen, Left, Top, Width - 1, Height - 1);
            if (drawHandles)
            {
                graphics.DrawRectangle(pen, Left - 2, Top - 2, 4, 4);
                graphics.DrawRectangle(pen, Right - 3, Bottom - 3, 4, 4);
            }
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2}, {3})", Left, Top, Width, Height);
        }
    }
}
