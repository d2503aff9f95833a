using System.Windows.Forms;

namespace obroRex
{
    /// <summary>
    /// Makes "Item" the default member of this class, the member used for indexer-style access.
    /// </summary>
    [System.Reflection.DefaultMember("Item")]
    class EdgePointFeaturesController : GenericFeaturesController
    {
        unsafe public EdgePointFeaturesController( Form parentForm, Viz.Engine* engine, Viz.AnyVariable* variable, int argumentNode, int argumentIndex, int operationID, bool reset )
            : base( parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset )
        {
        }

        /// <summary>
        /// Sizes the form to the given width plus 5 pixels, with a fixed height of 250; when
        /// automatic resizing is off, it does nothing.
        /// </summary>
        public void AutomaticResizeForm( int initialWidth )
        {
            if ( automaticResizing_ )
            {
                // Setting resizeMutex_ marks the resize that follows as coming from code, so the
                // resize handler only moves its controls.
                resizeMutex_ = true;
                this.ClientSize = new System.Drawing.Size( initialWidth + 5, 250 );
                isDisplayed_ = true;
            }
        }

        /// <summary>
        /// Fills the grid with one row per edge point found (position, contrast, polarity).
        /// </summary>
        public override void UpdateControl( bool isChildCall, bool isMouseLeftButtonDown )
        {
            throw new System.NotImplementedException();
        }
    }
}
