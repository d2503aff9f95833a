// Stand-in for the native image-processing engine (not the real engine): the morphology
// operation and its settings. Erosion, dilation, opening and closing of the grey levels with the
// kernel of the chosen shape and size, repeated as many times as asked, computed on the input.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Viz
{
    public static partial class Catalogue
    {
        /// <summary>The morphology kernel shapes: the property pages of a Morpho, in this order.</summary>
        private static readonly string[] morphoShapes_ = { "Square", "Disc", "Cross" };

        /// <summary>
        /// Image Processing > Morphology > Morphology: an image in, the morphology settings (a
        /// Morpho, whose value is the name of its shape page), the processed image out.
        /// </summary>
        private static void AddMorphology()
        {
            int menu = Menu("Image Processing", "Operations that turn an image into another image.");
            int morphology = Class(menu, "Morphology", "Grey-level mathematical morphology.");
            int operation = Operation(morphology, "Morphology", "Erodes, dilates, opens or closes the image with a kernel.", Morphology);
            Argument(operation, "Image", parameterType.Image, true, null, "The image to process.");
            Argument(operation, "Morphology", parameterType.Morpho, true, morphoShapes_[0], "The kernel and how it is applied.");
            Argument(operation, "Result", parameterType.Image, false, null, "The processed image.");

            string[] legends = { "A square kernel of side Size.", "A disc kernel of diameter Size.", "A cross kernel, Size wide and high, one pixel thick." };
            for (int shape = 0; shape < morphoShapes_.Length; shape++)
            {
                int page = Page(parameterType.Morpho, morphoShapes_[shape], legends[shape]);
                Node size = Property(page, "Size", parameterType.Int, 5, "Width and height of the kernel, in pixels.");
                size.Min = 1;
                size.Max = 25;
                Node operationName = Property(page, "Operation", parameterType.Enum, "Dilate", "Erode takes the minimum under the kernel, Dilate the maximum; Open erodes then dilates, Close dilates then erodes.");
                operationName.Items = new[] { "Erode", "Dilate", "Open", "Close" };
                Node iterations = Property(page, "Iterations", parameterType.Int, 1, "How many times the kernel is applied.");
                iterations.Min = 1;
                iterations.Max = 10;
                iterations.Attributes = attributeValue.SPIN_BUTTON;
                Node border = Property(page, "Border", parameterType.Enum, "Ignore", "What lies outside the image: nothing (Ignore), black or white.");
                border.Items = new[] { "Ignore", "Black", "White" };
                border.Attributes = attributeValue.ATTR_STYLE_SCANNER;
            }
        }

        private static void Morphology(Variable[] arguments)
        {
            ImageData image = arguments[0].Image;
            if (image == null)
                throw new EngineException(ErrorCodes.BadArgument, "Morphology: the input image is empty.");
            arguments[2].SetImage(Viz.Morpho.Compute(image, MorphoSettings.Of(arguments[1])));
        }
    }

    /// <summary>The settings of a morphology: shape (page order), kernel size, operation, iterations, border.</summary>
    internal sealed class MorphoSettings
    {
        public int Shape;
        public int Width = 1;
        public int Height = 1;
        /// <summary>0 erode, 1 dilate, 2 open, 3 close.</summary>
        public int Operation = 1;
        public int Iterations = 1;
        /// <summary>0 ignore, 1 black, 2 white.</summary>
        public int Border;

        /// <summary>The settings a Morpho variable holds: its shape page's properties.</summary>
        public static MorphoSettings Of(Variable morpho)
        {
            MorphoSettings settings = new MorphoSettings();
            int[] pages = Catalogue.GetPages(parameterType.Morpho);
            for (int shape = 0; shape < pages.Length; shape++)
            {
                if (Catalogue.Get(pages[shape]).Name != (string)morpho.Value)
                    continue;
                settings.Shape = shape;
                foreach (int property in Catalogue.GetChildren(pages[shape]))
                {
                    Node node = Catalogue.Get(property);
                    object value = morpho.Get(property);
                    switch (node.Name)
                    {
                        case "Size":
                            settings.Width = settings.Height = Convert.ToInt32(value);
                            break;
                        case "Operation":
                            settings.Operation = Array.IndexOf(node.Items, (string)value);
                            break;
                        case "Iterations":
                            settings.Iterations = Convert.ToInt32(value);
                            break;
                        case "Border":
                            settings.Border = Array.IndexOf(node.Items, (string)value);
                            break;
                    }
                }
            }
            return settings;
        }
    }

    public unsafe partial struct Morpho
    {
        private static readonly Dictionary<int, MorphoSettings> all_ = new Dictionary<int, MorphoSettings>();
        private static int nextId_ = 1;

        /// <summary>A new morphology: a one-pixel square kernel that dilates once.</summary>
        public static Morpho* New()
        {
            Morpho* morpho = (Morpho*)Marshal.AllocHGlobal(sizeof(Morpho));
            morpho->id_ = nextId_++;
            all_[morpho->id_] = new MorphoSettings();
            return morpho;
        }

        /// <summary>MorphoSetShape: the kernel's shape (page order: square, disc, cross) and size.</summary>
        public static void SetShape(Morpho* morpho, int shape, int width, int height)
        {
            MorphoSettings settings = all_[morpho->id_];
            settings.Shape = shape;
            settings.Width = width;
            settings.Height = height;
        }

        /// <summary>MorphoSetOperation: 0 erode, 1 dilate, 2 open, 3 close.</summary>
        public static void SetOperation(Morpho* morpho, int operation)
        {
            all_[morpho->id_].Operation = operation;
        }

        public static void SetIterations(Morpho* morpho, int iterations)
        {
            all_[morpho->id_].Iterations = iterations;
        }

        /// <summary>MorphoApply: replaces the image by its morphology.</summary>
        public static void Apply(Morpho* morpho, Image* image)
        {
            Viz.Image.Assign(image, Compute(ImageData.Of(image), all_[morpho->id_]));
        }

        internal static ImageData Compute(ImageData image, MorphoSettings settings)
        {
            List<int> dx = new List<int>();
            List<int> dy = new List<int>();
            double cx = (settings.Width - 1) / 2.0;
            double cy = (settings.Height - 1) / 2.0;
            for (int y = 0; y < settings.Height; y++)
                for (int x = 0; x < settings.Width; x++)
                {
                    bool inside;
                    if (settings.Shape == 1)
                    {
                        double u = (x - cx) / (settings.Width / 2.0);
                        double v = (y - cy) / (settings.Height / 2.0);
                        inside = u * u + v * v <= 1;
                    }
                    else if (settings.Shape == 2)
                        inside = Math.Abs(x - cx) <= 0.5 || Math.Abs(y - cy) <= 0.5;
                    else
                        inside = true;
                    if (inside)
                    {
                        dx.Add(x - (settings.Width - 1) / 2);
                        dy.Add(y - (settings.Height - 1) / 2);
                    }
                }

            // Opening erodes then dilates, closing the reverse, each as many times as asked.
            bool[] passes;
            switch (settings.Operation)
            {
                case 0: passes = new[] { false }; break;
                case 2: passes = new[] { false, true }; break;
                case 3: passes = new[] { true, false }; break;
                default: passes = new[] { true }; break;
            }
            ImageData result = image;
            foreach (bool dilate in passes)
                for (int i = 0; i < settings.Iterations; i++)
                    result = Pass(result, dx, dy, dilate, settings.Border);
            return result;
        }

        /// <summary>The maximum (dilation) or minimum (erosion) of the grey levels under the kernel.</summary>
        private static ImageData Pass(ImageData image, List<int> dx, List<int> dy, bool dilate, int border)
        {
            ImageData result = new ImageData(image.Width, image.Height);
            for (int y = 0; y < image.Height; y++)
                for (int x = 0; x < image.Width; x++)
                {
                    int best = dilate ? 0 : 255;
                    for (int k = 0; k < dx.Count; k++)
                    {
                        int sx = x + dx[k];
                        int sy = y + dy[k];
                        int level;
                        if (sx >= 0 && sy >= 0 && sx < image.Width && sy < image.Height)
                            level = image[sx, sy];
                        else if (border == 1)
                            level = 0;
                        else if (border == 2)
                            level = 255;
                        else
                            continue;
                        best = dilate ? Math.Max(best, level) : Math.Min(best, level);
                    }
                    result[x, y] = (byte)best;
                }
            return result;
        }
    }

    public unsafe partial struct Image
    {
        /// <summary>ImageSetData: the image takes a copy of the caller's 8-bit pixels (rows stride bytes apart).</summary>
        public static void SetData(Image* image, int width, int height, PixelTypes type, byte* data, int stride, int p6)
        {
            ImageData copy = new ImageData(width, height);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    copy[x, y] = data[y * stride + x];
            Assign(image, copy);
        }
    }
}
