using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace obroRex
{
    /// <summary>
    /// The controllers of one operation's arguments (or of one property page). Those that are
    /// widgets are laid out in one group of user controls, which the operation form or the property
    /// sheet shows; those that are windows (images, sheets) show themselves.
    /// </summary>
    public class CommandPanel
    {
        public Collection<IController> localControllers_ = new Collection<IController>();
        private Collection<Control> externalControls_ = new Collection<Control>();
        private TableLayoutPanel userControlsGroup_;

        public CommandPanel()
        {
            userControlsGroup_ = new TableLayoutPanel();
            userControlsGroup_.AutoSize = true;
            userControlsGroup_.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            userControlsGroup_.ColumnCount = 1;
            userControlsGroup_.Name = "UserControlsGroup";
        }

        /// <summary>True once the panel is built: runs wait for it.</summary>
        public bool IsInitialized
        {
            get { return isBuilt_; }
        }
        private bool isBuilt_;

        public void InsertController(IController controller)
        {
            localControllers_.Add(controller);
        }

        public void InsertExternalControl(Control control)
        {
            externalControls_.Add(control);
        }

        public void SetColSpan(Control control, int columnCount)
        {
            userControlsGroup_.SetColumnSpan(control, columnCount);
        }

        /// <summary>Lays out the widgets of the controllers, then the external controls.</summary>
        public void BuildCommandPanel()
        {
            userControlsGroup_.SuspendLayout();
            userControlsGroup_.Controls.Clear();
            foreach (IController controller in localControllers_)
                if (controller.Control != null && !(controller.Control is Form))
                    userControlsGroup_.Controls.Add(controller.Control);
            foreach (Control control in externalControls_)
                userControlsGroup_.Controls.Add(control);
            userControlsGroup_.ResumeLayout();
            isBuilt_ = true;
        }

        public Control GetUserControlsGroup()
        {
            return userControlsGroup_;
        }

        /// <summary>The variable selectors list the variables again (after a rename or a new output).</summary>
        public void UpdateSelectors()
        {
            foreach (IController controller in localControllers_)
                if (controller is VariableSelector)
                    controller.UpdateControl(false, false);
        }

        /// <summary>Gives the tools drawn on an image the window of the operation's input image as mother.</summary>
        public void UpdateMotherControllers()
        {
            IController mother = null;
            foreach (IController controller in localControllers_)
                if (controller is ImageController && Viz.Catalogue.Get(controller.ControllerNode).IsInput)
                {
                    mother = controller;
                    break;
                }
            if (mother == null)
                return;
            foreach (IController controller in localControllers_)
                if (controller != mother && !(controller is ImageController) && !(controller is VariableSelector))
                    controller.SetMotherController(mother);
        }

        /// <summary>Widgets to engine, for every controller but the one given.</summary>
        public void UpdateProperties(IController excludedController)
        {
            foreach (IController controller in localControllers_)
                if (controller != excludedController)
                    controller.UpdateProperty();
        }

        /// <summary>Engine to widgets.</summary>
        public void UpdateControls(bool isMouseLeftButtonDown)
        {
            foreach (IController controller in localControllers_)
                controller.UpdateControl(false, isMouseLeftButtonDown);
        }

        /// <summary>
        /// Hides the windows of the controllers; pinned ones stay. The operation is left, so its
        /// controllers are no longer selected (a lock stays).
        /// </summary>
        public void HideControllers()
        {
            foreach (IController controller in localControllers_)
            {
                if (controller.ControllerState == controllerState.Selected)
                    controller.ControllerState = controllerState.NotSelected;
                else if (controller.ControllerState == controllerState.LockedAndSelected)
                    controller.ControllerState = controllerState.Locked;
                controller.HideCtrl(false);
            }
        }

        public void HideControllersPanel()
        {
            userControlsGroup_.Hide();
        }

        /// <summary>Which controllers' windows are visible now, and all marked not selected.</summary>
        public unsafe Collection<bool> ResetVisibleFlag(Viz.Operation* operation)
        {
            Collection<bool> flags = new Collection<bool>();
            foreach (IController controller in localControllers_)
            {
                flags.Add(controller.Control != null && controller.Control.Visible);
                if (controller.ControllerState < controllerState.PinedWindow)
                    controller.ControllerState = controllerState.NotSelected;
            }
            return flags;
        }

        /// <summary>Hides the windows that were not visible before (flags from ResetVisibleFlag).</summary>
        public unsafe void HideUnusedControllers(Viz.Operation* operation, Collection<bool> previousVisibleFlags)
        {
            if (previousVisibleFlags == null)
                return;
            for (int i = 0; i < localControllers_.Count && i < previousVisibleFlags.Count; i++)
                if (!previousVisibleFlags[i] && localControllers_[i].Control is Form)
                    localControllers_[i].HideCtrl(false);
        }
    }
}
