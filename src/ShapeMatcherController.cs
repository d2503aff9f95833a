/*
 * Redraws the shape matcher's plot into the picture box, reusing its bitmap unless there is none
 * or its size no longer matches the box.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace obroRex
{
	partial class ShapeMatcherController
	{
		/// <summary>
		/// Draws the shape model and its matches, best first, with their scores, on the canvas.
		/// </summary>
		public override unsafe void UpdateControl([MarshalAs(UnmanagedType.U1)]bool isChildCall, [MarshalAs(UnmanagedType.U1)]bool isMouseLeftButtonDown)
		{
			Text = Viz.AnyVariable.GetName(currentVariable_) + " plot";
			Bitmap canvas = pictureBox2.Image as Bitmap;
			// A resized box gets a fresh bitmap of its new size.
			if (canvas == null || canvas.Width != pictureBox2.Width || canvas.Height != pictureBox2.Height)
				canvas = new Bitmap(pictureBox2.Width, pictureBox2.Height);
			Viz.Limits limits;
			Viz.Limits.Construct(&limits, 0, 0, canvas.Width, canvas.Height);
			Viz.ShapeMatcher.Draw((Viz.ShapeMatcher*)Viz.AnyVariable.GetTool(currentVariable_), &limits, 0, true, true, canvas);
			pictureBox2.Image = canvas;
			// A reused bitmap was changed in place, so the box is invalidated to repaint it.
			pictureBox2.Invalidate();
		}
	}
}
