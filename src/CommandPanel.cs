using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace obroRex
{
    /// <summary>
    /// The controllers of one operation's arguments (or of one property page), laid out in a
    /// group of user controls that the operation form or property sheet shows.
    /// </summary>
    public class CommandPanel
    {
        public Collection<IController> localControllers_ = new Collection<IController>();

        public bool IsInitialized
        {
            get { throw new NotImplementedException(); }
        }

        public void InsertController(IController controller)
        {
            throw new NotImplementedException();
        }

        public void InsertExternalControl(Control control)
        {
            throw new NotImplementedException();
        }

        public void SetColSpan(Control control, int columnCount)
        {
            throw new NotImplementedException();
        }

        public void BuildCommandPanel()
        {
            throw new NotImplementedException();
        }

        public Control GetUserControlsGroup()
        {
            throw new NotImplementedException();
        }

        public void UpdateSelectors()
        {
            throw new NotImplementedException();
        }

        public void UpdateMotherControllers()
        {
            throw new NotImplementedException();
        }

        public void UpdateProperties(IController excludedController)
        {
            throw new NotImplementedException();
        }

        public void UpdateControls(bool isMouseLeftButtonDown)
        {
            throw new NotImplementedException();
        }

        public void HideControllers()
        {
            throw new NotImplementedException();
        }

        public void HideControllersPanel()
        {
            throw new NotImplementedException();
        }

        public unsafe Collection<bool> ResetVisibleFlag(Viz.Operation* operation)
        {
            throw new NotImplementedException();
        }

        public unsafe void HideUnusedControllers(Viz.Operation* operation, Collection<bool> previousVisibleFlags)
        {
            throw new NotImplementedException();
        }
    }
}
