using System;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace obroRex
{
    /// <summary>
    /// A tool drawn on its mother controller's image (edge gauges, edge map, path, comparator,
    /// quad, mask, geometry, readers, locator, region, blobs). It has no window of its own: it
    /// registers with the mother (the image window), draws on it and is dragged there.
    /// </summary>
    partial class GenericChildController : IController
    {
        #region Fields

        protected unsafe Viz.Engine* engine_;
        protected int argumentIndex_;
        protected int argumentNode_;
        protected Collection<IController> container_;
        protected string argumentName_;
        protected string variableIdentifier_;
        protected parameterType argumentType_;
        protected attributeValue argumentAttr_;
        protected controllerState argumentState_;
        protected unsafe Viz.AnyVariable* currentVariable_;
        protected IController motherController_;

        public unsafe delegate void ControllerEventDelegate(Viz.Operation* operation, Viz.AnyVariable* modifiedVariable,
            [MarshalAs(UnmanagedType.U1)]bool updateControlsOnly,
            [MarshalAs(UnmanagedType.U1)]bool updateMotherController,
            [MarshalAs(UnmanagedType.U1)]bool isMouseLeftButtonDown,
            [MarshalAs(UnmanagedType.U1)]bool isExternalParameter);
        public ControllerEventDelegate controllerEventDelegate_;

        public bool isExternalWidget_;
        public unsafe Viz.Operation* currentOperation_;
        #endregion

        /// <summary>
        /// Stores where the argument lives; the name, type and position come from the engine once
        /// a mother controller is set.
        /// </summary>
        public unsafe GenericChildController(Viz.Engine* engine, Viz.AnyVariable* variable, int argumentNode, int argumentIndex, int operationID, [MarshalAs(UnmanagedType.U1)]bool reset)
        {
            engine_ = engine;
            currentVariable_ = variable;
            argumentNode_ = argumentNode;
            argumentIndex_ = argumentIndex;
        }

        #region Methods

        /// <summary>
        /// Engine to display: shows the tool's current values on the mother's image.
        /// </summary>
        public virtual void UpdateControl([MarshalAs(UnmanagedType.U1)]bool isChildCall, [MarshalAs(UnmanagedType.U1)]bool isMouseLeftButtonDown)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Display to engine: writes the tool's position into its variable.
        /// </summary>
        public virtual void UpdateProperty()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Draws the tool on the mother controller's image.
        /// </summary>
        public virtual void UpdateChildControl()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Hiding is refused from eLocked on (Editable); otherwise the child leaves its mother,
        /// which is asked to hide and redraw without it.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool HideCtrl([MarshalAs(UnmanagedType.U1)]bool isChildCall)
        {
            if (argumentState_ < controllerState.eLocked)
            {
                if (motherController_ != null)
                {
                    motherController_.RemoveChild(this);
                    motherController_.HideCtrl(true);
                    motherController_.UpdateControl(true, false);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Registers with the mother, shows it without bringing it to front, and redraws it.
        /// </summary>
        public virtual void ShowCtrl([MarshalAs(UnmanagedType.U1)]bool bringToFront)
        {
            if (motherController_ != null)
            {
                motherController_.AddChild(this);
                motherController_.ShowCtrl(false);
                motherController_.UpdateControl(true, false);
            }
        }

        public virtual void SetMotherController(IController motherController)
        {
            motherController_ = motherController;
        }

        public virtual void AddChild(IController controller)
        {
            // A tool drawn on an image has no children of its own.
        }

        public virtual void RemoveChild(IController controller)
        {
            // A tool drawn on an image has no children of its own.
        }

        public virtual void SetWindowPossiblity([MarshalAs(UnmanagedType.U1)]bool isPossible)
        {
            // A child controller has no window to open.
        }
        #endregion

        #region Properties

        public virtual bool IsProperty
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return false; }
        }

        public virtual string VariableIdentifier
        {
            get { return variableIdentifier_; }
            set { variableIdentifier_ = value; }
        }

        public virtual string ControllerName
        {
            get { return argumentName_; }
            set { argumentName_ = value; }
        }

        public virtual int ControllerNode
        {
            get { return argumentNode_; }
        }

        public virtual Collection<IController> ControllerContainer
        {
            get { return container_; }
            set { container_ = value; }
        }

        public virtual unsafe Viz.AnyVariable* CurrentVariable
        {
            get { return currentVariable_; }
            set { currentVariable_ = value; }
        }

        public virtual unsafe Viz.Operation* CurrentOperation
        {
            get { return currentOperation_; }
            set { currentOperation_ = value; }
        }

        public virtual bool IsExternalWidget
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return isExternalWidget_; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { isExternalWidget_ = value; }
        }

        public virtual IController Manipulator
        {
            get { return null; }
            set { }
        }

        public virtual IController MotherController
        {
            get { return motherController_; }
        }

        public virtual attributeValue ControllerAttributes
        {
            get { return argumentAttr_; }
        }

        public virtual parameterType ControllerType
        {
            get { return argumentType_; }
        }

        public virtual controllerState ControllerState
        {
            get { return argumentState_; }
            set { argumentState_ = value; }
        }

        /// <summary>
        /// The tool is drawn on its mother's image and has no control of its own.
        /// </summary>
        public virtual Control Control
        {
            get { return null; }
        }

        public virtual bool IsStructure
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return true; }
        }
        #endregion
    }
}
