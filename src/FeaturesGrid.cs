using System;
using System.Windows.Forms;

namespace obroRex
{
    /// <summary>
    /// The read-only grid a tool's features (blobs, edge points, locator matches) are listed in:
    /// one row per result, no row for new entries, whole rows selected.
    /// </summary>
    public class FeaturesGrid : DataGridView
    {
        public FeaturesGrid()
        {
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToResizeRows = false;
            ReadOnly = true;
            RowHeadersVisible = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            Name = "FeaturesGrid";
        }
    }
}
