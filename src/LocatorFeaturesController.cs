using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace obroRex
{
	partial class LocatorFeaturesController
	{
		/// <summary>
		/// Fills the grid with one row per match (position, angle, score), best first, with
		/// numberOfDecimal_ decimals, and sizes it to its columns.
		/// </summary>
		unsafe public override void UpdateControl([MarshalAs(UnmanagedType.U1)]bool isChildCall, [MarshalAs(UnmanagedType.U1)]bool isMouseLeftButtonDown)
		{
			if (ColumnCount == 0)
			{
				Columns.Add("Match", "Match");
				Columns.Add("X", "X");
				Columns.Add("Y", "Y");
				Columns.Add("Angle", "Angle");
				Columns.Add("Score", "Score");
			}

			Viz.Locator* locator = (Viz.Locator*)Viz.AnyVariable.GetTool(currentVariable_);
			string format = "F" + numberOfDecimal_;
			Rows.Clear();
			Viz.Pose* pose;
			for (int i = 0; (pose = Viz.Locator.Pose(locator, i, 0)) != null; i++)
				Rows.Add(i + 1, pose->x_.ToString(format), pose->y_.ToString(format), pose->angle_.ToString(format), pose->score_.ToString(format));

			AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
			int width = 0;
			for (int c = 0; c < ColumnCount; c++)
				width += Columns[c].Width;
			AutomaticResizeForm(width);
		}
	}
}
