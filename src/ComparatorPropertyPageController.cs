/*
 * Builds the comparator's one-page property sheet from the first node registered through the
 * static AddNode, and relays changes of checkBox1 to the mother controller as a redraw. The node
 * collection is shared by every instance, so nodes must be added before the first sheet is made.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace obroRex
{
    class ComparatorPropertyPageController : PropertySheetController
    {
        /// <summary>
        /// Filled by AddNode. Appending never checks for duplicates, and numberPages_ takes its
        /// count at the moment a sheet is built.
        /// </summary>
        static private Collection<int> propertyPageNodes_ = new Collection<int>();

        public static void AddNode( int node )
        {
            propertyPageNodes_.Add( node );
        }

        public override Collection<int> GetPropertyPageNodes()
        {
            return propertyPageNodes_;
        }

        unsafe public ComparatorPropertyPageController( Form parentForm, Viz.Engine* engine, Viz.AnyVariable* variable, int argumentNode, int argumentIndex, int operationID, bool reset )
            : base( parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset )
        {
            // Stays false if any step below throws, so the finally block disposes the half-built
            // sheet while the exception still reaches the caller.
            bool returned = false;
            try
            {
                numberPages_ = propertyPageNodes_.Count;
                menuType_ = menuType.RIGHT_MENU;

                // Needs at least one registered node; with none, the indexer throws and the sheet
                // is disposed.
                SetPageTitle( propertyPageNodes_[0], "" );
                AddProperties( propertyPageNodes_[0] );

                BuildPage();

                returned = true;
            }
            finally
            {
                if( !returned )
                {
                    Dispose( true );
                }
            }
        }

        /// <summary>
        /// Redraws through the mother controller as a child call; with no mother it does nothing.
        /// </summary>
        public void checkBox1_CheckedChanged( object sender, EventArgs e )
        {
            if( MotherController != null )
                MotherController.UpdateControl( true, false );
        }

        public bool VisibleEndpoints
        {
            get
            {
                return checkBox1.Checked;
            }
        }
    }
}
