/*
 * Builds the edge map's one-page property sheet from the first registered node. BuildPropertySheet
 * rebuilds it with an external control and a "View Vector Endpoints" box. EdgeMapController reads
 * the box through VisibleEndpoints to choose what it selects before drawing, and changing the box
 * redraws through the mother controller.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace obroRex
{
    class EdgeMapPropertyPageController : PropertySheetController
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

        unsafe public EdgeMapPropertyPageController( Form parentForm, Viz.Engine* engine, Viz.AnyVariable* variable, int argumentNode, int argumentIndex, int operationID, bool reset )
            : base( parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset )
        {
            // Left false by any throw below, so finally disposes the sheet before the exception
            // leaves the constructor.
            bool returned = false;
            try
            {
                numberPages_ = propertyPageNodes_.Count;
                menuType_ = menuType.RIGHT_MENU;

                // Requires at least one registered node, or the indexer throws.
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
        /// Raised by viewEndpoints_, and redraws the mother controller as a child call; with no
        /// mother it does nothing.
        /// </summary>
        public void checkBox1_CheckedChanged( object sender, EventArgs e )
        {
            if( MotherController != null )
                MotherController.UpdateControl( true, false );
        }

        public void BuildPropertySheet( )
        {
            // The constructor built the page already: it is built anew, so its properties are not
            // shown twice.
            ResetPage();
            SetPageTitle( propertyPageNodes_[0], "" );

            AddProperties( propertyPageNodes_[0] );

            string nameController = "";
            AddControlFromExternalController( nameController, nameController );

            // Checked is left at the CheckBox default, false, so endpoints stay hidden until the
            // box is ticked.
            viewEndpoints_ = new System.Windows.Forms.CheckBox();
            viewEndpoints_.AutoSize = true;
            viewEndpoints_.Location = new System.Drawing.Point( 30, 2 );
            viewEndpoints_.Margin = new System.Windows.Forms.Padding( 0 );
            viewEndpoints_.TabIndex = 0;
            viewEndpoints_.Text = "View Vector Endpoints";
            viewEndpoints_.UseVisualStyleBackColor = true;
            viewEndpoints_.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            panel1.Controls.Add( viewEndpoints_ );

            // Runs after the box is in panel1, so the rebuilt page includes it.
            BuildPage();
        }

        public bool VisibleEndpoints
        {
            get
            {
                // Throws until BuildPropertySheet has created viewEndpoints_.
                return viewEndpoints_.Checked;
            }
        }
    }
}
