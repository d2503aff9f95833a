/*
 * Lists the edge points found by the edge-point tool in a grid and fits the window to the grid's
 * width. UpdateControl adds the columns once and refills every row from the engine on each call.
 * It then sums the column widths and passes the total to AutomaticResizeForm.
 */
using System.Windows.Forms;

namespace obroRex
{
    [System.Reflection.DefaultMember("Item")]
    class EdgePointFeaturesController : GenericFeaturesController
    {
        unsafe public EdgePointFeaturesController( Form parentForm, Viz.Engine* engine, Viz.AnyVariable* variable, int argumentNode, int argumentIndex, int operationID, bool reset )
            : base( parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset )
        {
        }

        public void AutomaticResizeForm( int initialWidth )
        {
            // Without automatic resizing, the window keeps whatever size it has.
            if ( automaticResizing_ )
            {
                // Set before ClientSize changes, so a resize handler that checks it can treat this
                // resize as a programmatic one.
                resizeMutex_ = true;
                // Five pixels wider than the columns, with the height fixed: columns summing to
                // 300 give a 305 by 250 client area.
                this.ClientSize = new System.Drawing.Size( initialWidth + 5, 250 );
                isDisplayed_ = true;
            }
        }

        /// <summary>
        /// Fills the grid with one row per edge point found (position, contrast, polarity), with
        /// numberOfDecimal_ decimals, and sizes it to its columns.
        /// </summary>
        unsafe public override void UpdateControl( bool isChildCall, bool isMouseLeftButtonDown )
        {
            // Only the first call adds the columns; later calls keep them.
            if( ColumnCount == 0 )
            {
                Columns.Add( "Edge", "Edge" );
                Columns.Add( "X", "X" );
                Columns.Add( "Y", "Y" );
                Columns.Add( "Contrast", "Contrast" );
                Columns.Add( "Polarity", "Polarity" );
            }

            Viz.EdgePoint* edgePoint = (Viz.EdgePoint*)Viz.AnyVariable.GetTool( currentVariable_ );
            // The same polarity is passed to GetEdge below, so indices 0 to count-1 address
            // exactly the edges counted here.
            int count = Viz.EdgePoint.Count( edgePoint, Viz.Polarities.Any );
            // For example, numberOfDecimal_ 2 gives "F2", which shows 12.3456 as 12.35.
            string format = "F" + numberOfDecimal_;
            Rows.Clear();
            for( int i = 0; i < count; i++ )
            {
                Viz.Edge edge;
                Viz.EdgePoint.GetEdge( edgePoint, &edge, i, Viz.Polarities.Any );
                // Edges are numbered from 1, and the polarity is shown by its enum name.
                Rows.Add( i + 1, edge.x_.ToString( format ), edge.y_.ToString( format ), edge.contrast_.ToString( format ), ( (Viz.Polarities)edge.polarity_ ).ToString() );
            }

            // Sized to content before the widths are summed; with no edges found, the grid has no
            // rows and the columns fit their headers.
            AutoResizeColumns( DataGridViewAutoSizeColumnsMode.AllCells );
            int width = 0;
            for( int c = 0; c < ColumnCount; c++ )
                width += Columns[c].Width;
            AutomaticResizeForm( width );
        }
    }
}
