/*
 * Builds the edge-arc property sheet as tabbed sub-pages, one per node registered through the
 * static AddNode, opening on the second node. Separately, BuildPropertySheet adds the "Show Sample
 * Points" box, whose state EdgeArcController reads through VisibleSamples when it draws. A change
 * of the box asks the mother controller to redraw. BuildPropertySheet must run before
 * VisibleSamples is read, since the box does not exist until then.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace obroRex
{
    class EdgeArcPropertyPageController : PropertySheetController
    {
        private System.Windows.Forms.CheckBox checkBox1;

        /// <summary>
        /// Shared by all instances and read by the constructor at once, so it must be filled before
        /// any sheet is built.
        /// </summary>
        static private Collection<int> propertyPageNodes_ = new Collection<int>();

        /// <summary>
        /// Declared new because the base class has a member of this name; this one appends to this
        /// class's own collection.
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
        /// Replaces the shown page with the given node's page. The node must box an int, or the
        /// cast throws. The delegate is told afterwards, once the new page is built.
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

        unsafe public EdgeArcPropertyPageController( Form parentForm, Viz.Engine* engine, Viz.AnyVariable* variable, int argumentNode, int argumentIndex, int operationID, bool reset )
            : 
            base( parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset )
        {
            // Any throw before the end of the try block leaves this false, so finally disposes the
            // sheet and the exception still propagates.
            bool returned = false;
            try
            {
                numberPages_ = propertyPageNodes_.Count;
                menuType_ = menuType.TABSUBMENU_MENU;

                CreateSubMenu( propertyPageNodes_ );
                // Both this and propertyPageNodes_[1] below need at least two registered nodes, or
                // the indexer throws and the sheet is disposed.
                SelectPage( 1, menuType_ );

                SetPageTitle( propertyPageNodes_[1], "" );
                AddProperties( propertyPageNodes_[1] );
                
                BuildPage();

                // Subscribed only after the first page is built, so later page changes reach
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
            // Set before the handler is attached, so starting checked raises no redraw; sample
            // points are shown by default.
            checkBox1.Checked = true;
            checkBox1.Location = new System.Drawing.Point( 0, 0 );
            checkBox1.Name = "checkBox1";
            checkBox1.Size = new System.Drawing.Size( 80, 17 );
            checkBox1.Text = "Show Sample Points";
            checkBox1.UseVisualStyleBackColor = true;
            // This location replaces the (0, 0) set above.
            checkBox1.Location = new System.Drawing.Point( 85, 3 );
            panel1.Controls.Add( checkBox1 );
            this.checkBox1.CheckedChanged += new System.EventHandler( checkBox1_CheckedChanged );
        }

        public bool VisibleSamples
        {
            get
            {
                // Throws until BuildPropertySheet has created the box.
                return checkBox1.Checked;
            }
        }
    }
}
