using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace obroRex
{
	partial class BlobsFeaturesController
	{
		/// <summary>The selected blob the grid last saw the engine hold (Module1.SelectedBlobIndex).</summary>
		private int handedIndex_ = -1;

		/// <summary>The text of the rows shown, to rebuild them only when the blobs change.</summary>
		private string shownRows_;

		/// <summary>
		/// Fills the grid with one row per blob (area, centre, bounds) and selects the chosen blob:
		/// a blob chosen on the image since the last update (Module1.SelectedBlobIndex changed) becomes the
		/// grid's row; a row chosen in the grid (blobRow_) becomes the engine's.
		/// </summary>
		public override unsafe void UpdateControl([MarshalAs(UnmanagedType.U1)]bool isChildCall, [MarshalAs(UnmanagedType.U1)]bool isMouseLeftButtonDown)
		{
			Viz.Blobs* blobs = (Viz.Blobs*)Viz.AnyVariable.GetTool(currentVariable_);
			int columns = Enum.GetValues(typeof(Viz.Features)).Length;
			if (ColumnCount == 0)
			{
				Columns.Add("Blob", "Blob");
				for (int c = 0; c < columns; c++)
				{
					string name = new string(Viz.Blobs.FeatureName(blobs, Viz.Blobs.FeatureAt(blobs, c)));
					Columns.Add(name, name);
				}
			}

			string format = "0." + new string('#', numberOfDecimal_);
			object[][] rows = new object[Viz.Blobs.GetCount(blobs)][];
			System.Text.StringBuilder text = new System.Text.StringBuilder();
			for (int i = 0; i < rows.Length; i++)
			{
				rows[i] = new object[columns + 1];
				rows[i][0] = i + 1;
				for (int c = 0; c < columns; c++)
					rows[i][c + 1] = (*Viz.Blobs.FeatureFloat(blobs, i, Viz.Blobs.FeatureAt(blobs, c))).ToString(format);
				text.AppendLine(string.Join("\t", rows[i]));
			}
			if (text.ToString() != shownRows_)
			{
				shownRows_ = text.ToString();
				Rows.Clear();
				foreach (object[] row in rows)
					Rows.Add(row);
				AutomaticResizeForm(0);
			}

			if (Module1.SelectedBlobIndex != handedIndex_)
				blobRow_ = Module1.SelectedBlobIndex;
			else if (blobRow_ != int.MinValue)
				Module1.SelectedBlobIndex = blobRow_;
			handedIndex_ = Module1.SelectedBlobIndex;
			if (blobRow_ < 0 || blobRow_ >= RowCount)
				ClearSelection();
			else if (!Rows[blobRow_].Selected)
			{
				ClearSelection();
				Rows[blobRow_].Selected = true;
			}
		}
	}
}
