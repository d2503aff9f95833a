/*
 * Builds the edge-point property page in two stages. The constructor records only the page count
 * and menu type. BuildPropertySheet then adds the first node's title and properties, puts the
 * first property controller's control on the page, and builds it.
 */
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace obroRex
{
    /// <summary>
    /// Property page for edge points; its constructor builds nothing, so
    /// BuildPropertySheet must be called before it is shown.
    /// </summary>
    class EdgePointPropertyPageController : PropertySheetController
    {
        static private Collection<int> propertyPageNodes_ = new Collection<int>();

        public static void AddNode( int node )
        {
            propertyPageNodes_.Add( node );
        }

        public override Collection<int> GetPropertyPageNodes()
        {
            return propertyPageNodes_;
        }

        unsafe public EdgePointPropertyPageController( Form parentForm, Viz.Engine* engine, Viz.AnyVariable* variable, int argumentNode, int argumentIndex, int operationID, bool reset )
            : base( parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset )
        {
            bool returned = false;
            try
            {
                // Takes the count as it stands now; nodes added later do not change this sheet.
                numberPages_ = propertyPageNodes_.Count;
                menuType_ = menuType.RIGHT_MENU;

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

        public void BuildPropertySheet( )
        {
            // Needs at least one registered node, or the indexer throws.
            SetPageTitle( propertyPageNodes_[0], "" );

            AddProperties( propertyPageNodes_[0] );

            string nameController = "";
            AddControlFromExternalController( nameController, nameController );

            BuildPage();
        }

        public void AddControlFromExternalController( string controllerName, string targetPageName )
        {
            // Uses neither argument. It always adds the control of propertyControllers_[0], which
            // must already exist.
            AddPropertyExternalControl( propertyControllers_[0].Control, true );
        }
    }
}
