using System;
using System.Runtime.InteropServices;

namespace obroRex
{
	partial class BlobsFeaturesController
	{
		/// <summary>
		/// Fills the grid with one row per blob (area, centre, bounds) and selects the chosen blob.
		/// </summary>
		public override void UpdateControl([MarshalAs(UnmanagedType.U1)]bool isChildCall, [MarshalAs(UnmanagedType.U1)]bool isMouseLeftButtonDown)
		{
			throw new NotImplementedException();
		}
	}
}
