using System;
using System.Runtime.InteropServices;

namespace obroRex
{
	partial class LocatorFeaturesController
	{
		/// <summary>
		/// Fills the grid with one row per match (position, angle, score).
		/// </summary>
		public override void UpdateControl([MarshalAs(UnmanagedType.U1)]bool isChildCall, [MarshalAs(UnmanagedType.U1)]bool isMouseLeftButtonDown)
		{
			throw new NotImplementedException();
		}
	}
}
