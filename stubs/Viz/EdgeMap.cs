// Stand-in for the native image-processing engine (not the real engine): the edge map, the pixels
// of the image where the gradient of the grey levels (central differences) reaches the threshold,
// each with its gradient vector. Drawing goes into a bitmap the caller gives.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Viz
{
    public static partial class Catalogue
    {
        /// <summary>The edge map's threshold property node.</summary>
        internal static int edgeMapThreshold_;

        /// <summary>
        /// Edge Gauging > Edge Map > Edge Map: an image in and the edge map, which holds its
        /// threshold and the edge pixels it found.
        /// </summary>
        private static void AddEdgeMap()
        {
            int edgeMap = Class(nodes_[GaugesClass()].Parent, "Edge Map", "The edge pixels of the whole image.");
            int operation = Operation(edgeMap, "Edge Map", "Finds the pixels where the gradient of the grey levels reaches the threshold.", MeasureEdgeMap);
            Argument(operation, "Image", parameterType.Image, true, null, "The image to measure.");
            Argument(operation, "Edge Map", parameterType.EdgeMap, true, null, "The edge pixels found, drawn on the image.");
            int page = Page(parameterType.EdgeMap, "Edge Map", "The gradient of a pixel is the change of grey level per pixel across it, in x and in y.");
            Node threshold = Property(page, "Gradient Threshold", parameterType.Int, 20, "The least magnitude of the gradient of an edge pixel.");
            threshold.Min = 1;
            threshold.Max = 255;
            edgeMapThreshold_ = threshold.Id;
        }

        private static void MeasureEdgeMap(Variable[] arguments)
        {
            ImageData image = arguments[0].Image;
            if (image == null)
                throw new EngineException(ErrorCodes.BadArgument, "Edge Map: the input image is empty.");
            EdgeMapPixels.Of(arguments[1]).Measure(image, Convert.ToInt32(arguments[1].Get(edgeMapThreshold_)));
        }
    }

    /// <summary>
    /// What an edge map found: its edge pixels (all but the image's border) with their gradients,
    /// and what its drawing shows. It is the value of the edge map's variable.
    /// </summary>
    public sealed class EdgeMapPixels
    {
        public readonly List<Point> Pixels = new List<Point>();
        public readonly List<PointF> Gradients = new List<PointF>();
        /// <summary>0: the edge pixels; 1: also the end of each one's gradient vector.</summary>
        public int View;

        public static unsafe EdgeMapPixels Of(Variable variable)
        {
            EdgeMapPixels map = variable.Value as EdgeMapPixels;
            if (map == null)
                variable.Value = map = new EdgeMapPixels();
            return map;
        }

        public void Measure(ImageData image, int threshold)
        {
            Pixels.Clear();
            Gradients.Clear();
            for (int y = 1; y + 1 < image.Height; y++)
                for (int x = 1; x + 1 < image.Width; x++)
                {
                    float dx = (image[x + 1, y] - image[x - 1, y]) / 2f;
                    float dy = (image[x, y + 1] - image[x, y - 1]) / 2f;
                    if (dx * dx + dy * dy >= threshold * threshold)
                    {
                        Pixels.Add(new Point(x, y));
                        Gradients.Add(new PointF(dx, dy));
                    }
                }
        }
    }

    public unsafe partial struct EdgeMap
    {
        /// <summary>EdgeMapSelect: what the drawing shows (EdgeMapPixels.View).</summary>
        public static void Select(EdgeMap* tool, int view)
        {
            EdgeMapPixels.Of(Variable.OfTool(tool)).View = view;
        }

        /// <summary>
        /// The edge pixels in green and, as View asks, the end of each one's gradient vector (4
        /// pixels from it, towards the brighter side) in red.
        /// </summary>
        public static void Draw(EdgeMap* tool, Bitmap target)
        {
            EdgeMapPixels map = EdgeMapPixels.Of(Variable.OfTool(tool));
            using (Graphics graphics = Graphics.FromImage(target))
                for (int k = 0; k < map.Pixels.Count; k++)
                {
                    graphics.FillRectangle(Brushes.Lime, map.Pixels[k].X, map.Pixels[k].Y, 1, 1);
                    if (map.View == 1)
                    {
                        double length = Math.Sqrt(map.Gradients[k].X * map.Gradients[k].X + map.Gradients[k].Y * map.Gradients[k].Y);
                        graphics.FillRectangle(Brushes.Red, (float)Math.Round(map.Pixels[k].X + 4 * map.Gradients[k].X / length),
                            (float)Math.Round(map.Pixels[k].Y + 4 * map.Gradients[k].Y / length), 1, 1);
                    }
                }
        }
    }
}
