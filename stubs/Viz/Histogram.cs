// Stand-in for the native image-processing engine (not the real engine): the histogram, one bin
// per grey level of the 8-bit image, counting its pixels of that level; its plot and labels are
// drawn and written from those counts.
using System.Drawing;
using System.Linq;

namespace Viz
{
    public static partial class Catalogue
    {
        /// <summary>Image Analysis > Histogram > Histogram: an image in and the histogram, which holds the counts.</summary>
        private static void AddHistogram()
        {
            int operation = Operation(MenuClass("Image Analysis", "Measures taken from the image's grey levels.", "Histogram", "How many pixels the image has of each grey level."),
                "Histogram", "Counts the pixels of each grey level, 0 to 255.", MeasureHistogram);
            Argument(operation, "Image", parameterType.Image, true, null, "The image to measure.");
            Argument(operation, "Histogram", parameterType.Histogram, true, null, "The counts of the 256 grey levels; right-click the plot to copy them.");
            int page = Page(parameterType.Histogram, "Histogram", "One bar per grey level, 0 (black) on the left to 255 (white) on the right, as high as its count.");
            Node scale = Property(page, "Scale", parameterType.Enum, "Linear", "Linear bars grow with the count, Logarithmic ones with its logarithm, so small counts show too.");
            scale.Items = new[] { "Linear", "Logarithmic" };
        }

        private static unsafe void MeasureHistogram(Variable[] arguments)
        {
            ImageData image = InputImage(arguments[0], "Histogram");
            int[] counts = ToolState.Of<HistogramCounts>(arguments[1].Native->tool_).Counts;
            System.Array.Clear(counts, 0, counts.Length);
            foreach (byte level in image.Pixels)
                counts[level]++;
        }
    }

    /// <summary>The counts of a histogram, one per grey level; the value of its variable.</summary>
    public sealed class HistogramCounts
    {
        public readonly int[] Counts = new int[256];

        public override string ToString()
        {
            return Counts.Sum() + " pixels";
        }
    }

    public unsafe partial struct Histogram
    {
        /// <summary>
        /// HistogramDraw: the bins first to last as bars in the rectangle (x, y, width, height),
        /// 0 to the highest count from the bottom (logarithmic: on a log scale), with a red line
        /// on each of the count bins in marks.
        /// </summary>
        public static void Draw(Histogram* tool, int x, int y, int width, int height, bool logarithmic, int first, int last, int* marks, int count, Bitmap target)
        {
            int[] counts = ToolState.Of<HistogramCounts>(tool).Counts;
            Analysis.Plot(counts.Select(c => (double)c).ToArray(), true, x, y, width, height, logarithmic, 0, System.Math.Max(1, counts.Max()), first, last, marks, count, target);
        }

        /// <summary>HistogramLabel: "level&lt;tab&gt;count" for the bin.</summary>
        public static sbyte* Label(Histogram* tool, int bin)
        {
            return Analysis.Label(bin + "\t" + ToolState.Of<HistogramCounts>(tool).Counts[bin]);
        }
    }
}
