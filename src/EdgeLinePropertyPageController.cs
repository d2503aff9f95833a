/*
 * Builds the edge-line property sheet as tabbed sub-pages, one per node added through the static
 * AddNode, starting on the second node. BuildPropertySheet adds the "Show Sample Points" box, and
 * EdgeLineController reads it through VisibleSamples when it draws the gauge. Each change of the
 * box redraws through the mother controller. The box only exists once BuildPropertySheet has run,
 * so that call must come before any read of VisibleSamples.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace obroRex
{
    class EdgeLinePropertyPageController : PropertySheetController
    {
        private System.Windows.Forms.CheckBox checkBox1;

        /// <summary>
        /// Shared across instances. Its count and entries are read in the constructor, so
        /// registration must happen first.
        /// </summary>
        static private Collection<int> propertyPageNodes_ = new Collection<int>();

        /// <summary>
        /// Declared new because the base class has a member of this name; nodes added here go to
        /// this class's collection.
        /// </summary>
        public new static void AddNode( int node )
        {
            propertyPageNodes_.Add( node );
        }

        public override Collection<int> GetPropertyPageNodes()
        {
            return propertyPageNodes_;
        }

        /// <summary>
        /// Swaps in the page of the given node, whose boxed value must be an int, or the cast
        /// throws. The delegate hears of it only once the page is built.
        /// </summary>
        unsafe private void ChangePage( ValueType node )
        {
            ResetPage();
            SetPageTitle( (int)node, "" );
            AddProperties( (int)node );
            BuildPage();
            
            // Send an event to the property sheet controller to allow it to update the internal
            // state corresponding to the children controllers.
            if( controllerEventDelegate_ != null )
                controllerEventDelegate_( CurrentOperation, currentVariable_, false, false, false, IsExternalWidget );
        }

        private void checkBox1_CheckedChanged( object sender, EventArgs e )
        {
            if( MotherController != null )
                MotherController.UpdateControl( true, false );
        }

        unsafe public EdgeLinePropertyPageController( Form parentForm, Viz.Engine* engine, Viz.AnyVariable* variable, int argumentNode, int argumentIndex, int operationID, bool reset )
            : 
            base( parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset )
        {
            // A throw anywhere in the try block leaves this false, and finally disposes the sheet
            // while the exception propagates.
            bool returned = false;
            try
            {
                numberPages_ = propertyPageNodes_.Count;
                menuType_ = menuType.TABSUBMENU_MENU;

                CreateSubMenu( propertyPageNodes_ );
                // Selecting page 1 and reading propertyPageNodes_[1] both assume at least two
                // nodes were added, or the indexer throws.
                SelectPage( 1, menuType_ );

                SetPageTitle( propertyPageNodes_[1], "" );
                AddProperties( propertyPageNodes_[1] );
                
                BuildPage();
                // Attached only once the first page is built, so tab changes from here on reach
                // SubTabMenuChangeEvent.
                subTabMenu_.pageChanged_ += new obroRex.TabGroupWidget.PageChanged( this.SubTabMenuChangeEvent );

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

        public void BuildPropertySheet()
        {
            checkBox1 = new System.Windows.Forms.CheckBox();
            checkBox1.AutoSize = true;
            // Assigned before the handler exists, so no redraw fires now; sample points are shown
            // from the start.
            checkBox1.Checked = true;
            checkBox1.Location = new System.Drawing.Point( 0, 0 );
            checkBox1.Name = "checkBox1";
            checkBox1.Size = new System.Drawing.Size( 80, 17 );
            checkBox1.Text = "Show Sample Points";
            checkBox1.UseVisualStyleBackColor = true;
            // Supersedes the (0, 0) location given above.
            checkBox1.Location = new System.Drawing.Point( 85, 3 );
            panel1.Controls.Add( checkBox1 );

            this.checkBox1.CheckedChanged += new System.EventHandler( checkBox1_CheckedChanged );
        }

        public bool VisibleSamples
        {
            get
            {
                // Throws on a null box when read before BuildPropertySheet.
                return checkBox1.Checked;
            }
        }
    }
}
