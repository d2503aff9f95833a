// Stand-in for the native image-processing engine (not the real engine): the shape matcher. Its
// model is the region of the input image its properties give (a matcher never placed takes the
// middle of the image, a quarter of its size); it is found anywhere in the image by the locator's
// correlation (Locator.cs), translations only. Its plot shows the model and the matches side by
// side, drawn into a bitmap the caller gives.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Viz
{
    public static partial class Catalogue
    {
        /// <summary>The shape matcher's property nodes: its model region, then its match settings.</summary>
        internal static readonly int[] shapeModel_ = new int[4];
        internal static int shapeMinimumScore_;
        internal static int shapeMaximumMatches_;

        /// <summary>
        /// Geometric Matching > Shape Matcher > Shape Matcher: an image in and the matcher, which
        /// holds its model region and settings (one page) and the matches found.
        /// </summary>
        private static void AddShapeMatcher()
        {
            int operation = Operation(MenuClass("Geometric Matching", "Finding a shape in the image.", "Shape Matcher", "A model region of the image, found again anywhere in it."),
                "Shape Matcher", "Finds the model region's shape anywhere in the image.", MatchShape);
            Argument(operation, "Image", parameterType.Image, true, null, "The image the model is cut from and looked for in.");
            Argument(operation, "Shape Matcher", parameterType.ShapeMatcher, true, null, "The matcher: its model region, its settings and the matches found.");
            int page = Page(parameterType.ShapeMatcher, "Shape Matcher", "The model is the region given here; a match is where the image correlates with it at least as much as the minimum score.");
            string[] names = { "Model Left", "Model Top", "Model Width", "Model Height" };
            string[] legends = { "Left side of the model region, in pixels.", "Top side of the model region, in pixels.", "Width of the model region; 0 places the model in the middle of the image.", "Height of the model region; 0 places the model in the middle of the image." };
            for (int i = 0; i < names.Length; i++)
            {
                Node side = Property(page, names[i], parameterType.Int, 0, legends[i]);
                side.Max = 2048;
                shapeModel_[i] = side.Id;
            }
            MatchSettings(page, ref shapeMinimumScore_, ref shapeMaximumMatches_);
        }

        private static unsafe void MatchShape(Variable[] arguments)
        {
            if (arguments[0].Image == null)
                throw new EngineException(ErrorCodes.BadArgument, "Shape Matcher: the input image is empty.");
            Viz.ShapeMatcher.Find((ShapeMatcher*)arguments[1].Native->tool_, arguments[0].Native->image_);
        }
    }

    /// <summary>
    /// The matcher behind a ShapeMatcher: its model as last cut, the image it searched and the
    /// matches found. It is the value of the matcher's variable.
    /// </summary>
    public sealed class ShapeMatcherTool
    {
        public readonly Box Model = new Box();
        public ImageData ModelImage;
        public ImageData Image;
        public readonly List<Match> Matches = new List<Match>();

        /// <summary>As a script shows the matcher: where its model lies.</summary>
        public override string ToString()
        {
            return "Model = " + Model;
        }
    }

    public unsafe partial struct ShapeMatcher
    {
        /// <summary>
        /// Cuts the model from the image in the region of the properties, kept on the image (and
        /// written back, so the sheet shows it), and finds it in the whole image.
        /// </summary>
        public static void Find(ShapeMatcher* tool, Image* image)
        {
            ImageData data = ImageData.Of(image);
            Variable variable = Variable.OfTool(tool);
            ShapeMatcherTool matcher = ToolState.Of<ShapeMatcherTool>(tool);
            int[] sides = Array.ConvertAll(Catalogue.shapeModel_, node => Convert.ToInt32(variable.Get(node)));
            matcher.Model.Set(sides[0], sides[1], sides[2], sides[3]);
            matcher.Model.Fit(data, data.Width * 3 / 8, data.Height * 3 / 8, Math.Max(1, data.Width / 4), Math.Max(1, data.Height / 4));
            int[] placed = { matcher.Model.Left, matcher.Model.Top, matcher.Model.Width, matcher.Model.Height };
            for (int i = 0; i < placed.Length; i++)
                if (placed[i] != sides[i])
                    variable.Set(Catalogue.shapeModel_[i], placed[i]);

            Box whole = new Box();
            whole.Set(0, 0, data.Width, data.Height);
            matcher.Image = data;
            matcher.ModelImage = matcher.Model.Cut(data);
            matcher.Matches.Clear();
            matcher.Matches.AddRange(Correlation.Find(data, matcher.ModelImage, whole,
                Convert.ToDouble(variable.Get(Catalogue.shapeMinimumScore_)), Convert.ToInt32(variable.Get(Catalogue.shapeMaximumMatches_))));
        }

        /// <summary>
        /// ShapeMatcherDraw: in the limits of the target, side by side, the model when drawModel
        /// and the matches from the first-th one (best first), each cut from the image and scaled
        /// to its tile, named under it with its score and place when drawScores.
        /// </summary>
        public static void Draw(ShapeMatcher* tool, Limits* limits, int first, bool drawModel, bool drawScores, Bitmap target)
        {
            ShapeMatcherTool matcher = ToolState.Of<ShapeMatcherTool>(tool);
            Rectangle area = Rectangle.FromLTRB(limits->left_, limits->top_, limits->right_, limits->bottom_);
            List<ImageData> tiles = new List<ImageData>();
            List<string> labels = new List<string>();
            if (drawModel && matcher.ModelImage != null)
            {
                tiles.Add(matcher.ModelImage);
                labels.Add("Model");
            }
            for (int k = Math.Max(0, first); k < matcher.Matches.Count; k++)
            {
                Match match = matcher.Matches[k];
                Box frame = new Box();
                frame.Set(match.Left, match.Top, match.Width, match.Height);
                tiles.Add(frame.Cut(matcher.Image));
                labels.Add((k + 1) + (drawScores ? string.Format(": {0:0.00} ({1:0}, {2:0})", match.Score, match.X, match.Y) : ""));
            }
            using (Graphics graphics = Graphics.FromImage(target))
            using (Font font = new Font(FontFamily.GenericSansSerif, 8))
            {
                graphics.FillRectangle(Brushes.White, area);
                graphics.DrawRectangle(Pens.Gray, area.X, area.Y, area.Width - 1, area.Height - 1);
                if (tiles.Count == 0)
                    return;
                int width = area.Width / tiles.Count;
                for (int t = 0; t < tiles.Count; t++)
                {
                    Rectangle tile = new Rectangle(area.Left + t * width + 4, area.Top + 4, width - 8, area.Height - 24);
                    ToolState.DrawScaled(graphics, tiles[t], tile, true);
                    graphics.DrawString(labels[t], font, Brushes.Black, tile.Left, tile.Bottom + 3);
                }
            }
        }
    }

    /// <summary>A rectangle of a plot: its sides, in pixels of the target.</summary>
    public unsafe partial struct Limits
    {
        /// <summary>ConstructLimits: the rectangle from its left, top, right and bottom sides.</summary>
        public static Limits* Construct(Limits* limits, int left, int top, int right, int bottom)
        {
            limits->left_ = left;
            limits->top_ = top;
            limits->right_ = right;
            limits->bottom_ = bottom;
            return limits;
        }
    }
}
