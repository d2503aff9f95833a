// Stand-in for the native image-processing engine (not the real engine): the locator, and the
// correlation it and the shape matcher find a model with. The model is cut from the input image;
// each place it fits in the search region gets the normalised correlation of its grey levels with
// the model's (1 for the same pattern, whatever its brightness and contrast). A match is a place
// whose score is a local peak, reaches the minimum score and lies at least half a model away from
// every better match; at most Maximum Matches are kept, best first. Large models are looked for
// at half size first, and then only near what was found there. The stand-in finds translations
// only: every match's angle is 0. Drawing goes into a bitmap the caller gives.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;

namespace Viz
{
    public static partial class Catalogue
    {
        /// <summary>The locator's property nodes, read when it looks for its model.</summary>
        internal static int locatorMinimumScore_;
        internal static int locatorMaximumMatches_;

        /// <summary>The matching and reading tools: one operation each, under the modules that sell them.</summary>
        private static void AddMatchingAndReading()
        {
            AddLocator();
            AddShapeMatcher();
            AddCode1DReader();
            AddCode2DReader();
            AddCharReader();
        }

        /// <summary>The settings every matcher has: the least score of a match and how many are kept.</summary>
        private static void MatchSettings(int page, ref int minimumScore, ref int maximumMatches)
        {
            Node score = Property(page, "Minimum Score", parameterType.Float, 0.8, "The least correlation (up to 1, the model itself) of a match.");
            score.Min = 0;
            score.Max = 1;
            Node count = Property(page, "Maximum Matches", parameterType.Int, 10, "How many matches are kept at most, best first.");
            count.Min = 1;
            count.Max = 50;
            minimumScore = score.Id;
            maximumMatches = count.Id;
        }

        /// <summary>
        /// Pattern Matching > Locator > Locator: an image in and the locator, which holds its model
        /// and search regions on the image, its settings (one page) and the matches found.
        /// </summary>
        private static void AddLocator()
        {
            int operation = Operation(MenuClass("Pattern Matching", "Finding a pattern in the image.", "Locator", "A model cut from the image, found again by correlation."),
                "Locator", "Finds the model region's pattern in the search region.", Locate);
            Argument(operation, "Image", parameterType.Image, true, null, "The image the model is cut from and looked for in.");
            Argument(operation, "Locator", parameterType.Locator, true, null, "The locator: its model and search regions on the image, its settings and the matches found.");
            int page = Page(parameterType.Locator, "Locator", "A match is where the image correlates with the model at least as much as the minimum score.");
            MatchSettings(page, ref locatorMinimumScore_, ref locatorMaximumMatches_);
        }

        private static unsafe void Locate(Variable[] arguments)
        {
            if (arguments[0].Image == null)
                throw new EngineException(ErrorCodes.BadArgument, "Locator: the input image is empty.");
            Viz.Locator.Find((Locator*)arguments[1].Native->tool_, arguments[0].Native->image_);
        }
    }

    /// <summary>A place the model was found: its frame on the image, its score and its contrast.</summary>
    public sealed class Match
    {
        public int Left;
        public int Top;
        public int Width;
        public int Height;
        /// <summary>Normalised correlation with the model, up to 1.</summary>
        public double Score;
        /// <summary>Spread of the grey levels under the frame over the model's.</summary>
        public double Contrast;

        public double X { get { return Left + Width / 2.0; } }
        public double Y { get { return Top + Height / 2.0; } }
    }

    internal static class Correlation
    {
        /// <summary>Models at least this wide and high are first looked for at half size.</summary>
        private const int CoarseSide = 16;

        /// <summary>
        /// The matches of model in the search box of image (a box on the image), best first.
        /// A model of one grey level correlates with nothing and has no match. A large model is
        /// first found at half size, with a lower minimum score, and is then looked for within two
        /// pixels of each peak found there.
        /// </summary>
        public static List<Match> Find(ImageData image, ImageData model, Box search, double minimumScore, int maximumMatches)
        {
            return Find(image, model, search, minimumScore, maximumMatches, true);
        }

        /// <summary>As Find; without separate, every peak is a match, however near a better one.</summary>
        private static unsafe List<Match> Find(ImageData image, ImageData model, Box search, double minimumScore, int maximumMatches, bool separate)
        {
            List<Match> matches = new List<Match>();
            int w = model.Width;
            int h = model.Height;
            int n = w * h;
            int columns = search.Width - w + 1;
            int rows = search.Height - h + 1;
            if (n == 0 || columns <= 0 || rows <= 0)
                return matches;
            double modelSum = 0;
            double modelSquares = 0;
            foreach (byte v in model.Pixels)
            {
                modelSum += v;
                modelSquares += v * v;
            }
            double modelDeviation = Math.Sqrt(Math.Max(0, modelSquares - modelSum * modelSum / n));
            if (modelDeviation == 0)
                return matches;

            // The places to score, from the search's top-left corner: all, or near the coarse matches.
            bool[] places = new bool[columns * rows];
            if (w >= CoarseSide && h >= CoarseSide)
            {
                Box half = new Box();
                half.Set(0, 0, search.Width / 2, search.Height / 2);
                foreach (Match coarse in Find(Half(search.Cut(image)), Half(model), half, minimumScore - 0.3, int.MaxValue, false))
                    for (int y = Math.Max(0, 2 * coarse.Top - 2); y <= Math.Min(rows - 1, 2 * coarse.Top + 2); y++)
                        for (int x = Math.Max(0, 2 * coarse.Left - 2); x <= Math.Min(columns - 1, 2 * coarse.Left + 2); x++)
                            places[y * columns + x] = true;
            }
            else
                for (int k = 0; k < places.Length; k++)
                    places[k] = true;

            // Sums and sums of squares of the search region from its top-left corner.
            int stride = search.Width + 1;
            double[] sums = new double[stride * (search.Height + 1)];
            double[] squares = new double[sums.Length];
            for (int y = 0; y < search.Height; y++)
                for (int x = 0; x < search.Width; x++)
                {
                    double v = image[search.Left + x, search.Top + y];
                    int k = (y + 1) * stride + x + 1;
                    sums[k] = v + sums[k - 1] + sums[k - stride] - sums[k - stride - 1];
                    squares[k] = v * v + squares[k - 1] + squares[k - stride] - squares[k - stride - 1];
                }

            double[] scores = new double[columns * rows];
            double[] deviations = new double[scores.Length];
            fixed (byte* pixels = image.Pixels, pattern = model.Pixels)
                for (int y = 0; y < rows; y++)
                    for (int x = 0; x < columns; x++)
                    {
                        if (!places[y * columns + x])
                            continue;
                        long cross = 0;
                        for (int j = 0; j < h; j++)
                        {
                            byte* row = pixels + (search.Top + y + j) * image.Width + search.Left + x;
                            byte* modelRow = pattern + j * w;
                            for (int i = 0; i < w; i++)
                                cross += row[i] * modelRow[i];
                        }
                        int a = y * stride + x;
                        int b = (y + h) * stride + x;
                        double sum = sums[b + w] - sums[b] - sums[a + w] + sums[a];
                        double square = squares[b + w] - squares[b] - squares[a + w] + squares[a];
                        double deviation = Math.Sqrt(Math.Max(0, square - sum * sum / n));
                        deviations[y * columns + x] = deviation;
                        scores[y * columns + x] = deviation < 1e-9 ? 0 : (cross - sum * modelSum / n) / (deviation * modelDeviation);
                    }

            // Peaks among the places scored.
            List<int> peaks = new List<int>();
            for (int y = 0; y < rows; y++)
                for (int x = 0; x < columns; x++)
                {
                    double score = scores[y * columns + x];
                    bool peak = places[y * columns + x] && score >= minimumScore;
                    for (int j = Math.Max(0, y - 1); peak && j <= Math.Min(rows - 1, y + 1); j++)
                        for (int i = Math.Max(0, x - 1); peak && i <= Math.Min(columns - 1, x + 1); i++)
                            peak = !places[j * columns + i] || scores[j * columns + i] <= score;
                    if (peak)
                        peaks.Add(y * columns + x);
                }
            peaks.Sort((p, q) => scores[q].CompareTo(scores[p]));
            foreach (int p in peaks)
            {
                if (matches.Count >= maximumMatches)
                    break;
                int left = search.Left + p % columns;
                int top = search.Top + p / columns;
                if (separate && matches.Exists(m => Math.Abs(m.Left - left) * 2 < w && Math.Abs(m.Top - top) * 2 < h))
                    continue;
                matches.Add(new Match { Left = left, Top = top, Width = w, Height = h, Score = Math.Min(1, scores[p]), Contrast = deviations[p] / modelDeviation });
            }
            return matches;
        }

        /// <summary>The image at half size: each pixel the mean of four.</summary>
        private static ImageData Half(ImageData image)
        {
            ImageData half = new ImageData(image.Width / 2, image.Height / 2);
            for (int y = 0; y < half.Height; y++)
                for (int x = 0; x < half.Width; x++)
                    half[x, y] = (byte)((image[2 * x, 2 * y] + image[2 * x + 1, 2 * y] + image[2 * x, 2 * y + 1] + image[2 * x + 1, 2 * y + 1] + 2) / 4);
            return half;
        }
    }

    /// <summary>
    /// The locator behind a Locator: its model and search regions on the image, the one being
    /// dragged, and the matches its last run found. It is the value of the locator's variable.
    /// </summary>
    public sealed unsafe class LocatorTool
    {
        public readonly Box Model = new Box();
        public readonly Box Search = new Box();
        public Box Grabbed;
        public readonly List<Match> Matches = new List<Match>();
        /// <summary>Where LocatorPose copies the pose it hands out.</summary>
        internal readonly Pose* Pose = (Pose*)Marshal.AllocHGlobal(sizeof(Pose));

        /// <summary>As a script shows the locator: where its regions lie.</summary>
        public override string ToString()
        {
            return "Model = " + Model + ", Search = " + Search;
        }
    }

    public unsafe partial struct Locator
    {
        /// <summary>
        /// Cuts the model from the image in the model region and finds it in the search region. A
        /// locator never placed models the middle of the image, a quarter of its size, and
        /// searches the whole image; regions are kept on the image.
        /// </summary>
        public static void Find(Locator* tool, Image* image)
        {
            ImageData data = ImageData.Of(image);
            Variable variable = Variable.OfTool(tool);
            LocatorTool locator = ToolState.Of<LocatorTool>(tool);
            locator.Search.Fit(data, 0, 0, data.Width, data.Height);
            locator.Model.Fit(data, data.Width * 3 / 8, data.Height * 3 / 8, Math.Max(1, data.Width / 4), Math.Max(1, data.Height / 4));
            locator.Matches.Clear();
            locator.Matches.AddRange(Correlation.Find(data, locator.Model.Cut(data), locator.Search,
                Convert.ToDouble(variable.Get(Catalogue.locatorMinimumScore_)), Convert.ToInt32(variable.Get(Catalogue.locatorMaximumMatches_))));
        }

        /// <summary>
        /// LocatorPose: the pose (centre, angle, score) of match index of model, best first; null
        /// past the last match. The stand-in's locator holds one model, model 0.
        /// </summary>
        public static Viz.Pose* Pose(Locator* tool, int index, int model)
        {
            LocatorTool locator = ToolState.Of<LocatorTool>(tool);
            if (model != 0 || index < 0 || index >= locator.Matches.Count)
                return null;
            Match match = locator.Matches[index];
            locator.Pose->x_ = match.X;
            locator.Pose->y_ = match.Y;
            locator.Pose->angle_ = 0;
            locator.Pose->score_ = match.Score;
            return locator.Pose;
        }

        /// <summary>
        /// HitTest: the handle under (x, y) of the model region, else of the search region,
        /// remembered for the drags that follow.
        /// </summary>
        public static DraggingHandles HitTest(Locator* tool, int x, int y)
        {
            LocatorTool locator = ToolState.Of<LocatorTool>(tool);
            locator.Grabbed = null;
            foreach (Box box in new[] { locator.Model, locator.Search })
                if (box.HitTest(x, y) != DraggingHandles.None)
                {
                    locator.Grabbed = box;
                    return box.Handle;
                }
            return DraggingHandles.None;
        }

        /// <summary>Drag: moves the handle the last hit test found to (x, y).</summary>
        public static void Drag(Locator* tool, int x, int y)
        {
            LocatorTool locator = ToolState.Of<LocatorTool>(tool);
            if (locator.Grabbed != null && locator.Grabbed.Drag(x, y))
                Variable.OfTool(tool).Version++;
        }

        /// <summary>
        /// LocatorDraw: each match's frame in the given colour with a cross on its centre, its
        /// score above it when drawScores and its contrast when drawContrasts, then the search
        /// region (dashed) and the model region with their handles; all scaled by scale (the
        /// view's pixels per image pixel).
        /// </summary>
        public static void Draw(Locator* tool, bool drawScores, bool drawContrasts, double scale, int color, Bitmap target)
        {
            LocatorTool locator = ToolState.Of<LocatorTool>(tool);
            using (Graphics graphics = Graphics.FromImage(target))
            using (Pen search = new Pen(Color.Yellow) { DashStyle = DashStyle.Dash })
            using (Pen frame = new Pen(Color.FromName(((PredefinedColors)color).ToString())))
            using (Brush text = new SolidBrush(frame.Color))
            using (Font font = new Font(FontFamily.GenericSansSerif, 8))
            {
                graphics.ScaleTransform((float)scale, (float)scale);
                foreach (Match match in locator.Matches)
                {
                    graphics.DrawRectangle(frame, match.Left, match.Top, match.Width - 1, match.Height - 1);
                    graphics.DrawLine(frame, (float)match.X - 4, (float)match.Y, (float)match.X + 4, (float)match.Y);
                    graphics.DrawLine(frame, (float)match.X, (float)match.Y - 4, (float)match.X, (float)match.Y + 4);
                    string label = (drawScores ? match.Score.ToString("0.00") : "") + (drawScores && drawContrasts ? " " : "") + (drawContrasts ? "c " + match.Contrast.ToString("0.00") : "");
                    if (label.Length > 0)
                        graphics.DrawString(label, font, text, match.Left, match.Top - 13);
                }
                locator.Search.Draw(graphics, search, true);
                locator.Model.Draw(graphics, Pens.Cyan, true);
            }
        }
    }
}
