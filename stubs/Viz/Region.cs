// Stand-in for the native engine (not the real engine): regions. A variable's region lies at byte
// 28 of its AnyVariable; the stand-in reads its shape from the variable (a mask's properties) and
// draws it into the canvas its variable was given, in the current drawing colour.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Viz
{
    public partial struct Region
    {
        /// <summary>The current drawing colour (Module1.DrawingColor).</summary>
        public static PredefinedColors Color = PredefinedColors.Teal;

        private static readonly Dictionary<int, Func<Bitmap>> canvases_ = new Dictionary<int, Func<Bitmap>>();

        /// <summary>The variable whose AnyVariable holds the region at byte 28.</summary>
        private static unsafe Variable Owner(Region* region)
        {
            return Variable.Of((AnyVariable*)((byte*)region - 28));
        }

        /// <summary>Where the region is drawn from now on: the bitmap canvas gives at each drawing (null: nowhere).</summary>
        public static unsafe void SetCanvas(Region* region, Func<Bitmap> canvas)
        {
            canvases_[Owner(region).Id] = canvas;
        }

        /// <summary>RegionDraw: draws the region in the current drawing colour, its outline over a light fill.</summary>
        public static unsafe void Draw(Region* region)
        {
            Variable owner = Owner(region);
            Func<Bitmap> canvas;
            Bitmap target = canvases_.TryGetValue(owner.Id, out canvas) ? canvas() : null;
            if (target == null)
                return;
            MaskShape shape = MaskShape.Of(owner);
            Color color = System.Drawing.Color.FromName(Color.ToString());
            using (Graphics graphics = Graphics.FromImage(target))
            using (Brush fill = new SolidBrush(System.Drawing.Color.FromArgb(60, color)))
            using (Pen pen = new Pen(color, 2))
            {
                if (shape.IsEllipse)
                {
                    graphics.FillEllipse(fill, shape.Bounds);
                    graphics.DrawEllipse(pen, shape.Bounds);
                }
                else
                {
                    graphics.FillRectangle(fill, shape.Bounds);
                    graphics.DrawRectangle(pen, shape.Bounds);
                }
            }
        }
    }
}
