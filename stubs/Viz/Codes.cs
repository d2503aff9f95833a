// Stand-in for the native image-processing engine (not the real engine): the 1D and 2D code
// readers. Each reads the codes inside its window on the image; the decoding hands on to the
// NuGet package ZXing.Net, given the grey levels of the window and only the symbologies switched
// on in the reader's properties. Drawing goes into a bitmap the caller gives.
using System;
using System.Collections.Generic;
using System.Drawing;
using ZXing;

namespace Viz
{
    public static partial class Catalogue
    {
        /// <summary>The symbology switches of both readers (property nodes) and the symbology each turns on.</summary>
        internal static readonly Dictionary<int, BarcodeFormat> symbologies_ = new Dictionary<int, BarcodeFormat>();

        /// <summary>
        /// Bar Code Reading > 1D Code > 1D Code Reader: an image in and the reader, which holds its
        /// window on the image, its symbology switches and the codes read.
        /// </summary>
        private static void AddCode1DReader()
        {
            int operation = Operation(MenuClass("Bar Code Reading", "Reading of bar codes.", "1D Code", "Bar codes read inside a window of the image."),
                "1D Code Reader", "Reads the bar codes of the symbologies switched on, inside its window.", ReadCodes);
            Argument(operation, "Image", parameterType.Image, true, null, "The image to read.");
            Argument(operation, "Bar Code Reader", parameterType.Code1DReader, true, null, "The reader: its window on the image, its symbologies and the codes read.");
            Symbologies(Page(parameterType.Code1DReader, "Symbologies", "Only the symbologies switched on are read."),
                new[] { "EAN-13", "EAN-8", "UPC-A", "UPC-E", "Code 39", "Code 93", "Code 128", "Codabar", "ITF" },
                new[] { BarcodeFormat.EAN_13, BarcodeFormat.EAN_8, BarcodeFormat.UPC_A, BarcodeFormat.UPC_E, BarcodeFormat.CODE_39, BarcodeFormat.CODE_93, BarcodeFormat.CODE_128, BarcodeFormat.CODABAR, BarcodeFormat.ITF });
        }

        /// <summary>Dot Code Reading > 2D Code > 2D Code Reader: as the 1D reader, for 2D codes.</summary>
        private static void AddCode2DReader()
        {
            int operation = Operation(MenuClass("Dot Code Reading", "Reading of 2D codes.", "2D Code", "2D codes read inside a window of the image."),
                "2D Code Reader", "Reads the 2D codes of the symbologies switched on, inside its window.", ReadCodes);
            Argument(operation, "Image", parameterType.Image, true, null, "The image to read.");
            Argument(operation, "Dot Code Reader", parameterType.Code2DReader, true, null, "The reader: its window on the image, its symbologies and the codes read.");
            Symbologies(Page(parameterType.Code2DReader, "Symbologies", "Only the symbologies switched on are read."),
                new[] { "QR Code", "Data Matrix", "PDF417", "Aztec" },
                new[] { BarcodeFormat.QR_CODE, BarcodeFormat.DATA_MATRIX, BarcodeFormat.PDF_417, BarcodeFormat.AZTEC });
        }

        /// <summary>One switch per symbology, all on: "Detect" and its name.</summary>
        private static void Symbologies(int page, string[] names, BarcodeFormat[] formats)
        {
            for (int i = 0; i < names.Length; i++)
                symbologies_[Property(page, "Detect " + names[i], parameterType.Bool, true, "Reads " + names[i] + " codes.").Id] = formats[i];
        }

        private static unsafe void ReadCodes(Variable[] arguments)
        {
            if (arguments[0].Image == null)
                throw new EngineException(ErrorCodes.BadArgument, Get(arguments[1].Node).Name + ": the input image is empty.");
            CodeReaderTool.Read(arguments[1].Native->tool_, arguments[0].Native->image_);
        }
    }

    /// <summary>A code read: its text, its symbology and where it lies on the image.</summary>
    public sealed class Code
    {
        public string Text;
        public string Symbology;
        public PointF[] Points;
    }

    /// <summary>
    /// The reader behind a Code1DReader or a Code2DReader: its window on the image and the codes
    /// its last run read. It is the value of the reader's variable.
    /// </summary>
    public sealed class CodeReaderTool
    {
        public readonly Box Window = new Box();
        public readonly List<Code> Codes = new List<Code>();

        /// <summary>As a script shows the reader: where its window lies.</summary>
        public override string ToString()
        {
            return "Window = " + Window;
        }

        /// <summary>
        /// Reads the codes of the symbologies switched on inside the window, kept on the image (a
        /// reader never placed reads the whole image).
        /// </summary>
        internal static unsafe void Read(void* tool, Image* image)
        {
            ImageData data = ImageData.Of(image);
            Variable variable = Variable.OfTool(tool);
            CodeReaderTool reader = ToolState.Of<CodeReaderTool>(tool);
            reader.Window.Fit(data, 0, 0, data.Width, data.Height);
            reader.Codes.Clear();

            Dictionary<BarcodeFormat, string> names = new Dictionary<BarcodeFormat, string>();
            foreach (int page in Catalogue.GetPages(variable.Type))
                foreach (int node in Catalogue.GetChildren(page))
                    if (Catalogue.symbologies_.ContainsKey(node) && Convert.ToBoolean(variable.Get(node)))
                        names[Catalogue.symbologies_[node]] = Catalogue.Get(node).Name.Substring("Detect ".Length);
            if (names.Count == 0)
                return;

            ImageData window = reader.Window.Cut(data);
            BarcodeReaderGeneric zxing = new BarcodeReaderGeneric();
            zxing.Options.PossibleFormats = new List<BarcodeFormat>(names.Keys);
            zxing.Options.TryHarder = true;
            Result[] results = zxing.DecodeMultiple(new RGBLuminanceSource(window.Pixels, window.Width, window.Height, RGBLuminanceSource.BitmapFormat.Gray8));
            if (results == null)
                return;
            foreach (Result result in results)
            {
                string name;
                reader.Codes.Add(new Code
                {
                    Text = result.Text,
                    Symbology = names.TryGetValue(result.BarcodeFormat, out name) ? name : result.BarcodeFormat.ToString(),
                    Points = Array.ConvertAll(result.ResultPoints, p => new PointF(p.X + reader.Window.Left, p.Y + reader.Window.Top))
                });
            }
        }

        internal static unsafe DraggingHandles HitTest(void* tool, int x, int y)
        {
            return ToolState.Of<CodeReaderTool>(tool).Window.HitTest(x, y);
        }

        internal static unsafe void Drag(void* tool, int x, int y)
        {
            if (ToolState.Of<CodeReaderTool>(tool).Window.Drag(x, y))
                Variable.OfTool(tool).Version++;
        }

        /// <summary>
        /// The window with its handles when drawHandles; each code read, outlined through the
        /// points the decoder found it by when drawCodes, with its text when drawTexts and its
        /// symbology when drawSymbologies.
        /// </summary>
        internal static unsafe void Draw(void* tool, bool drawHandles, bool drawCodes, bool drawTexts, bool drawSymbologies, Bitmap target)
        {
            CodeReaderTool reader = ToolState.Of<CodeReaderTool>(tool);
            using (Graphics graphics = Graphics.FromImage(target))
            using (Pen outline = new Pen(Color.Lime, 2))
            using (Font font = new Font(FontFamily.GenericSansSerif, 9))
            {
                reader.Window.Draw(graphics, Pens.Orange, drawHandles);
                foreach (Code code in reader.Codes)
                {
                    if (drawCodes && code.Points.Length > 1)
                        graphics.DrawPolygon(outline, code.Points);
                    string label = (drawTexts ? code.Text : "") + (drawTexts && drawSymbologies ? " " : "") + (drawSymbologies ? "[" + code.Symbology + "]" : "");
                    if (label.Length > 0 && code.Points.Length > 0)
                    {
                        SizeF size = graphics.MeasureString(label, font);
                        PointF at = new PointF(code.Points[0].X, code.Points[0].Y + 4);
                        graphics.FillRectangle(Brushes.White, at.X, at.Y, size.Width, size.Height);
                        graphics.DrawString(label, font, Brushes.Blue, at);
                    }
                }
            }
        }
    }

    public unsafe partial struct Code1DReader
    {
        /// <summary>HitTest: the handle of the window under (x, y), remembered for the drags that follow.</summary>
        public static DraggingHandles HitTest(Code1DReader* tool, int x, int y)
        {
            return CodeReaderTool.HitTest(tool, x, y);
        }

        /// <summary>Drag: moves the handle the last hit test found to (x, y).</summary>
        public static void Drag(Code1DReader* tool, int x, int y)
        {
            CodeReaderTool.Drag(tool, x, y);
        }

        /// <summary>Code1DReaderDraw: the window and the codes read (CodeReaderTool.Draw).</summary>
        public static void Draw(Code1DReader* tool, bool drawHandles, bool drawCodes, bool drawTexts, bool drawSymbologies, Bitmap target)
        {
            CodeReaderTool.Draw(tool, drawHandles, drawCodes, drawTexts, drawSymbologies, target);
        }
    }

    public unsafe partial struct Code2DReader
    {
        /// <summary>HitTest: the handle of the window under (x, y), remembered for the drags that follow.</summary>
        public static DraggingHandles HitTest(Code2DReader* tool, int x, int y)
        {
            return CodeReaderTool.HitTest(tool, x, y);
        }

        /// <summary>Drag: moves the handle the last hit test found to (x, y).</summary>
        public static void Drag(Code2DReader* tool, int x, int y)
        {
            CodeReaderTool.Drag(tool, x, y);
        }

        /// <summary>Code2DReaderDraw: the window and the codes read (CodeReaderTool.Draw).</summary>
        public static void Draw(Code2DReader* tool, bool drawHandles, bool drawCodes, bool drawTexts, bool drawSymbologies, Bitmap target)
        {
            CodeReaderTool.Draw(tool, drawHandles, drawCodes, drawTexts, drawSymbologies, target);
        }
    }
}
