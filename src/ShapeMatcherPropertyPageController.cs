/*
 * Builds the shape matcher's one-page property sheet from the first registered node.
 * BuildPropertySheet adds that node's title and properties again, then the first property
 * controller's control spanning two columns, and builds the page once more.
 */
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace obroRex
{
    internal class ShapeMatcherPropertyPageController : PropertySheetController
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

        unsafe public ShapeMatcherPropertyPageController( Form parentForm, Viz.Engine* engine, Viz.AnyVariable* variable, int argumentNode, int argumentIndex, int operationID, bool reset )
            :
            base( parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset )
        {
            // Any throw below leaves this false, so finally disposes the sheet and the exception
            // still propagates.
            bool returned = false;
            try
            {
                numberPages_ = propertyPageNodes_.Count;
                menuType_ = menuType.RIGHT_MENU;

                // Requires at least one node in the shared collection, or the indexer throws.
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

        public void BuildPropertySheet( )
        {
            SetPageTitle( propertyPageNodes_[0], "" );
            AddProperties( propertyPageNodes_[0] );

            string nameController = "";
            AddControlFromExternalController( nameController, nameController );

            BuildPage();
        }

        /// <summary>
        /// Ignores both arguments and always works on propertyControllers_[0], which must exist.
        /// </summary>
        public void AddControlFromExternalController( string controllerName, string targetPageName )
        {
            // Left margin 12 and top margin 3 set the control in from the page edge.
            propertyControllers_[0].Control.Margin = new System.Windows.Forms.Padding( 12, 3, 0, 0 );
            AddPropertyExternalControl( propertyControllers_[0].Control, true );
            // Set after the control is added, so it spans two columns of the page.
            SetColSpan( propertyControllers_[0].Control, 2 );
        }
    }
}
