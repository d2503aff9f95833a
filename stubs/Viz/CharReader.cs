// Stand-in for the native image-processing engine (not the real engine): the character reader. It
// segments the characters inside its window on the image and READS NO TEXT: ink is the pixels
// darker (or lighter) than the threshold, each run of columns holding ink is one character's cell,
// bounded above and below by its ink, and cells lower than the minimum height are dropped as
// specks. Its plot shows the cells, as cut from the image (raw) or as black ink on white, each in
// a box of its own; one cell is selected. Drawing goes into a bitmap the caller gives.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Viz
{
    public static partial class Catalogue
    {
        /// <summary>The character reader's property nodes, read when it segments.</summary>
        internal static int charInk_;
        internal static int charThreshold_;
        internal static int charMinimumHeight_;

        /// <summary>
        /// Character Reading > Characters > Character Reader: an image in and the reader, which
        /// holds its window on the image, its segmentation settings and the cells found.
        /// </summary>
        private static void AddCharReader()
        {
            int operation = Operation(MenuClass("Character Reading", "Reading of printed characters.", "Characters", "Characters cut into cells inside a window of the image."),
                "Character Reader", "Cuts the characters inside its window into cells, one per character.", ReadCharacters);
            Argument(operation, "Image", parameterType.Image, true, null, "The image to read.");
            Argument(operation, "Character Reader", parameterType.CharReader, true, null, "The reader: its window on the image, its settings and the cells found.");
            int page = Page(parameterType.CharReader, "Segmentation", "Each run of columns holding ink is one character's cell.");
            Node ink = Property(page, "Ink", parameterType.Enum, "Dark", "Dark characters on a light ground, or light on dark.");
            ink.Items = new[] { "Dark", "Light" };
            Node threshold = Property(page, "Threshold", parameterType.Int, 128, "The grey level between ink and ground.");
            threshold.Min = 1;
            threshold.Max = 255;
            Node height = Property(page, "Minimum Height", parameterType.Int, 5, "Cells of ink lower than this, in pixels, are specks and dropped.");
            height.Min = 1;
            height.Max = 100;
            charInk_ = ink.Id;
            charThreshold_ = threshold.Id;
            charMinimumHeight_ = height.Id;
        }

        private static unsafe void ReadCharacters(Variable[] arguments)
        {
            if (arguments[0].Image == null)
                throw new EngineException(ErrorCodes.BadArgument, "Character Reader: the input image is empty.");
            Viz.CharReader.Segment((CharReader*)arguments[1].Native->tool_, arguments[0].Native->image_);
        }
    }

    /// <summary>
    /// The reader behind a CharReader: its window, the cells its last run found (left to right),
    /// the selected one, and the image and ink they were cut with. It is the value of the
    /// reader's variable.
    /// </summary>
    public sealed class CharReaderTool
    {
        public readonly Box Window = new Box();
        public readonly List<Rectangle> Cells = new List<Rectangle>();
        public int Selected;
        public ImageData Image;
        public bool DarkInk;
        public int Threshold;

        /// <summary>As a script shows the reader: where its window lies.</summary>
        public override string ToString()
        {
            return "Window = " + Window;
        }

        public bool IsInk(int x, int y)
        {
            return DarkInk ? Image[x, y] < Threshold : Image[x, y] >= Threshold;
        }
    }

    public unsafe partial struct CharReader
    {
        /// <summary>
        /// Cuts the window, kept on the image (a reader never placed takes the whole image), into
        /// cells; the selection stays on the same index while there are that many cells.
        /// </summary>
        public static void Segment(CharReader* tool, Image* image)
        {
            ImageData data = ImageData.Of(image);
            Variable variable = Variable.OfTool(tool);
            CharReaderTool reader = ToolState.Of<CharReaderTool>(tool);
            Box window = reader.Window;
            window.Fit(data, 0, 0, data.Width, data.Height);
            reader.Image = data;
            reader.DarkInk = (string)variable.Get(Catalogue.charInk_) == "Dark";
            reader.Threshold = Convert.ToInt32(variable.Get(Catalogue.charThreshold_));
            int minimumHeight = Convert.ToInt32(variable.Get(Catalogue.charMinimumHeight_));

            reader.Cells.Clear();
            int start = -1;
            for (int x = window.Left; x <= window.Right; x++)
            {
                bool ink = false;
                for (int y = window.Top; x < window.Right && !ink && y < window.Bottom; y++)
                    ink = reader.IsInk(x, y);
                if (ink && start < 0)
                    start = x;
                if (ink || start < 0)
                    continue;
                int top = window.Bottom;
                int bottom = window.Top;
                for (int y = window.Top; y < window.Bottom; y++)
                    for (int c = start; c < x; c++)
                        if (reader.IsInk(c, y))
                        {
                            top = Math.Min(top, y);
                            bottom = y + 1;
                        }
                if (bottom - top >= minimumHeight)
                    reader.Cells.Add(Rectangle.FromLTRB(start, top, x, bottom));
                start = -1;
            }
            reader.Selected = Math.Max(0, Math.Min(reader.Selected, reader.Cells.Count - 1));
        }

        /// <summary>How many cells the last run found.</summary>
        public static int GetCount(CharReader* tool)
        {
            return ToolState.Of<CharReaderTool>(tool).Cells.Count;
        }

        /// <summary>CharReaderSelect: selects the cell of that index.</summary>
        public static void Select(CharReader* tool, int index)
        {
            ToolState.Of<CharReaderTool>(tool).Selected = index;
        }

        /// <summary>HitTest: the handle of the window under (x, y) on the image, remembered for the drags that follow.</summary>
        public static DraggingHandles HitTest(CharReader* tool, int x, int y)
        {
            return ToolState.Of<CharReaderTool>(tool).Window.HitTest(x, y);
        }

        /// <summary>Drag: moves the handle the last hit test found to (x, y).</summary>
        public static void Drag(CharReader* tool, int x, int y)
        {
            if (ToolState.Of<CharReaderTool>(tool).Window.Drag(x, y))
                Variable.OfTool(tool).Version++;
        }

        /// <summary>
        /// CharReaderHitTest: Point when (x, y) of the plot lies on the box of cell index, laid
        /// out as DrawCell lays it in the plot (left, top, width, height) with margin, raw or not.
        /// </summary>
        public static DraggingHandles HitTest(CharReader* tool, int index, int left, int top, int width, int height, int margin, int x, int y, bool raw)
        {
            Rectangle box = CellBox(ToolState.Of<CharReaderTool>(tool), index, new Rectangle(left, top, width, height), margin, raw);
            box.Inflate(margin / 2, margin / 2);
            return box.Contains(x, y) ? DraggingHandles.Point : DraggingHandles.None;
        }

        /// <summary>CharReaderDraw: the window, with its handles when drawHandles.</summary>
        public static void Draw(CharReader* tool, bool drawHandles, Bitmap target)
        {
            using (Graphics graphics = Graphics.FromImage(target))
                ToolState.Of<CharReaderTool>(tool).Window.Draw(graphics, Pens.Orange, drawHandles);
        }

        /// <summary>CharReaderDrawResults: each cell's frame, the selected one in red when drawSelected.</summary>
        public static void DrawResults(CharReader* tool, bool drawSelected, Bitmap target)
        {
            CharReaderTool reader = ToolState.Of<CharReaderTool>(tool);
            using (Graphics graphics = Graphics.FromImage(target))
                for (int i = 0; i < reader.Cells.Count; i++)
                {
                    Rectangle cell = reader.Cells[i];
                    graphics.DrawRectangle(drawSelected && i == reader.Selected ? Pens.Red : Pens.Lime, cell.X - 1, cell.Y - 1, cell.Width + 1, cell.Height + 1);
                }
        }

        /// <summary>
        /// CharReaderDrawCell: cell index in its box of the plot (left, top, width, height), boxes
        /// margin apart. Raw, the cells keep their grey levels, sizes and heights on the line, all
        /// at one scale; otherwise each is black ink on white, fitted to an equal box. The box is
        /// framed red when selected (thicker when the plot has the focus), grey otherwise.
        /// </summary>
        public static void DrawCell(CharReader* tool, int index, int left, int top, int width, int height, int margin, bool raw, bool selected, bool focused, Bitmap target)
        {
            CharReaderTool reader = ToolState.Of<CharReaderTool>(tool);
            Rectangle cell = reader.Cells[index];
            Rectangle box = CellBox(reader, index, new Rectangle(left, top, width, height), margin, raw);
            Box frame = new Box();
            frame.Set(cell.X, cell.Y, cell.Width, cell.Height);
            ImageData cut = frame.Cut(reader.Image);
            if (!raw)
                for (int y = 0; y < cut.Height; y++)
                    for (int x = 0; x < cut.Width; x++)
                        cut[x, y] = reader.IsInk(cell.X + x, cell.Y + y) ? (byte)0 : (byte)255;
            using (Graphics graphics = Graphics.FromImage(target))
            using (Pen pen = new Pen(selected ? Color.Red : Color.LightGray, selected && focused ? 2 : 1))
            {
                ToolState.DrawScaled(graphics, cut, box, true);
                graphics.DrawRectangle(pen, box.X - 2, box.Y - 2, box.Width + 3, box.Height + 3);
            }
        }

        /// <summary>Where DrawCell draws cell index in the plot.</summary>
        private static Rectangle CellBox(CharReaderTool reader, int index, Rectangle plot, int margin, bool raw)
        {
            List<Rectangle> cells = reader.Cells;
            int room = plot.Width - margin * (cells.Count + 1);
            int inner = plot.Height - 2 * margin;
            if (!raw)
            {
                int side = Math.Min(inner, room / cells.Count);
                return new Rectangle(plot.Left + margin + index * (side + margin), plot.Top + margin, side, inner);
            }
            int lineTop = int.MaxValue;
            int lineBottom = 0;
            int widths = 0;
            foreach (Rectangle cell in cells)
            {
                lineTop = Math.Min(lineTop, cell.Top);
                lineBottom = Math.Max(lineBottom, cell.Bottom);
                widths += cell.Width;
            }
            double scale = Math.Min(inner / (double)(lineBottom - lineTop), room / (double)widths);
            int x = plot.Left + margin;
            for (int i = 0; i < index; i++)
                x += (int)(cells[i].Width * scale) + margin;
            Rectangle found = cells[index];
            return new Rectangle(x, plot.Top + margin + (int)((found.Top - lineTop) * scale), Math.Max(1, (int)(found.Width * scale)), Math.Max(1, (int)(found.Height * scale)));
        }
    }
}
