using System;

namespace obroRex
{
    /// <summary>
    /// Child controller for the comparator operation: its region drawn and dragged on its mother's
    /// image.
    /// </summary>
    class ComparatorController : GenericChildController
    {
        unsafe public ComparatorController( Viz.Engine* engine, Viz.AnyVariable* variable, int argumentNode, int argumentIndex, int operationID, bool reset )
            :
            base( engine, variable, argumentNode, argumentIndex, operationID, reset )
        {
        }

        unsafe private Viz.Comparator* Tool
        {
            get { return (Viz.Comparator*)Viz.AnyVariable.GetTool( currentVariable_ ); }
        }

        /// <summary>The shape of the region, as the comparator's "Region" property holds it.</summary>
        unsafe private Viz.ROITypes RegionType
        {
            get
            {
                int region = Array.Find( Viz.Catalogue.GetChildren( Viz.Catalogue.GetPages( parameterType.Comparator )[0] ), p => Viz.Catalogue.Get( p ).Name == "Region" );
                return (Viz.ROITypes)Enum.Parse( typeof( Viz.ROITypes ), (string)Viz.AnyVariable.Get( currentVariable_, region ) );
            }
        }

        /// <summary>The region is drawn and dragged on the mother's image from now on.</summary>
        public override void SetMotherController( IController motherController )
        {
            if( motherController_ != motherController )
            {
                motherController_ = motherController;
                motherController_.AddChild( this );
            }
        }

        /// <summary>Draws the region with its handle, the pixels that differ and how many they are.</summary>
        public override unsafe void UpdateChildControl()
        {
            Viz.Comparator.Draw( Tool, RegionType, true, GaugeViews.Canvas( motherController_ ) );
        }

        public override unsafe Viz.DraggingHandles HitTest( int x, int y )
        {
            return Viz.Comparator.HitTest( Tool, x, y, (int)RegionType );
        }

        /// <summary>
        /// Moves the grabbed handle and reports the change: the engine already holds the new
        /// region, so the run only updates the controls.
        /// </summary>
        public override unsafe void Drag( int x, int y, bool isMouseLeftButtonDown )
        {
            Viz.Comparator.Drag( Tool, x, y );
            if( controllerEventDelegate_ != null )
                controllerEventDelegate_( currentOperation_, currentVariable_, true, false, isMouseLeftButtonDown, IsExternalWidget );
        }
    }
}
