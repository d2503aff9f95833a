// Stand-in for the native image-processing engine (not the real engine): the mask, a rectangle or
// an ellipse laid on the image by its properties (its region), painted with one grey level into a
// copy of the image.
using System;
using System.Drawing;

namespace Viz
{
    public static partial class Catalogue
    {
        /// <summary>Regional > Mask > Mask: an image in, the mask (its region and grey level), the painted image out.</summary>
        private static void AddMask()
        {
            int operation = Operation(MenuClass("Regional", "Operations on a region of the image.", "Mask", "A region of the image painted over."),
                "Mask", "Paints a rectangle or an ellipse of the image with one grey level.", PaintMask);
            Argument(operation, "Image", parameterType.Image, true, null, "The image to paint.");
            Argument(operation, "Mask", parameterType.Mask, true, null, "The region, drawn on the image, and its grey level.");
            Argument(operation, "Result", parameterType.Image, false, null, "The image with the region painted.");

            int page = Page(parameterType.Mask, "Mask", "The region lies in the rectangle Left, Top, Width, Height: all of it, or the ellipse inside it.");
            Node shape = Property(page, "Shape", parameterType.Enum, "Rectangle", "The rectangle itself, or the ellipse inside it.");
            shape.Items = Enum.GetNames(typeof(ROITypes));
            foreach (string name in new[] { "Left", "Top", "Width", "Height" })
            {
                Node side = Property(page, name, parameterType.Int, name.Length < 5 ? 20 : 100, "The region's rectangle, in pixels.");
                side.Min = name.Length < 5 ? 0 : 1;
                side.Max = 4096;
            }
            Node value = Property(page, "Value", parameterType.Int, 0, "The grey level painted in the region.");
            value.Max = 255;
        }

        private static void PaintMask(Variable[] arguments)
        {
            ImageData image = InputImage(arguments[0], "Mask");
            MaskShape shape = MaskShape.Of(arguments[1]);
            byte value = (byte)Convert.ToInt32(arguments[1].Get(PropertyNode(parameterType.Mask, "Value")));
            ImageData result = new ImageData(image.Width, image.Height);
            for (int y = 0; y < image.Height; y++)
                for (int x = 0; x < image.Width; x++)
                    result[x, y] = shape.Contains(x, y) ? value : image[x, y];
            arguments[2].SetImage(result);
        }
    }

    /// <summary>The region of a mask: its rectangle, and whether it is the ellipse inside it.</summary>
    public sealed class MaskShape
    {
        public Rectangle Bounds;
        public bool IsEllipse;

        public static MaskShape Of(Variable mask)
        {
            Func<string, int> side = name => Convert.ToInt32(mask.Get(Catalogue.PropertyNode(parameterType.Mask, name)));
            MaskShape shape = new MaskShape();
            shape.Bounds = new Rectangle(side("Left"), side("Top"), side("Width"), side("Height"));
            shape.IsEllipse = (string)mask.Get(Catalogue.PropertyNode(parameterType.Mask, "Shape")) == ROITypes.Ellipse.ToString();
            return shape;
        }

        /// <summary>Whether the pixel's centre lies in the region.</summary>
        public bool Contains(int x, int y)
        {
            if (!Bounds.Contains(x, y))
                return false;
            if (!IsEllipse)
                return true;
            double u = (x + 0.5 - Bounds.X - Bounds.Width / 2.0) / (Bounds.Width / 2.0);
            double v = (y + 0.5 - Bounds.Y - Bounds.Height / 2.0) / (Bounds.Height / 2.0);
            return u * u + v * v <= 1;
        }
    }
}
