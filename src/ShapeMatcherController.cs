using System;
using System.Runtime.InteropServices;

namespace obroRex
{
	partial class ShapeMatcherController
	{
		/// <summary>
		/// Draws the shape model and its best match on the canvas.
		/// </summary>
		public override void UpdateControl([MarshalAs(UnmanagedType.U1)]bool isChildCall, [MarshalAs(UnmanagedType.U1)]bool isMouseLeftButtonDown)
		{
			throw new NotImplementedException();
		}
	}
}
