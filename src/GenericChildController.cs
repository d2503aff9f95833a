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
        /// <summary>
        /// True for a tool of a new operation, to be placed on its image; false for the controller
        /// of a tool that already lies where the user left it.
        /// </summary>
        protected bool reset_;
        #endregion

        /// <summary>
        /// Stores where the argument lives and takes its name and type from the catalogue node; the
        /// tool is placed on the image once a mother controller is set.
        /// </summary>
        public unsafe GenericChildController(Viz.Engine* engine, Viz.AnyVariable* variable, int argumentNode, int argumentIndex, int operationID, [MarshalAs(UnmanagedType.U1)]bool reset)
        {
            engine_ = engine;
            currentVariable_ = variable;
            argumentNode_ = argumentNode;
            argumentIndex_ = argumentIndex;
            reset_ = reset;

            Viz.Node argument = Viz.Catalogue.Get(argumentNode);
            argumentName_ = argument.Name;
            argumentType_ = argument.Type;
            argumentAttr_ = argument.Attributes;
        }

        #region Methods

        /// <summary>
        /// Engine to display: the mother redraws its image, and the tool on it with its current
        /// values.
        /// </summary>
        public virtual void UpdateControl([MarshalAs(UnmanagedType.U1)]bool isChildCall, [MarshalAs(UnmanagedType.U1)]bool isMouseLeftButtonDown)
        {
            if (motherController_ != null)
                motherController_.UpdateControl(true, isMouseLeftButtonDown);
        }

        /// <summary>
        /// Display to engine: the tool's position is written into its variable by the engine
        /// itself as the tool is dragged (Drag), so nothing is left to write here.
        /// </summary>
        public virtual void UpdateProperty()
        {
        }

        /// <summary>
        /// Draws the tool, with its handles and what it found, on the mother controller's image
        /// (the canvas of the image window), through the engine's drawing of its type.
        /// </summary>
        public virtual unsafe void UpdateChildControl()
        {
            System.Drawing.Bitmap canvas = (System.Drawing.Bitmap)((ImageForm)motherController_.Control).pictureBox2.Image;
            switch (Viz.AnyVariable.GetType(currentVariable_))
            {
                case parameterType.EdgePoint:
                    Viz.EdgePoint.Draw((Viz.EdgePoint*)Viz.AnyVariable.GetTool(currentVariable_), true, true, canvas);
                    break;
                default:
                    throw new NotImplementedException(Viz.AnyVariable.GetType(currentVariable_) + " is not drawn");
            }
        }

        /// <summary>
        /// The handle of the tool under (x, y) on the mother's image, None when the press misses
        /// the tool; the engine keeps it for the drags that follow.
        /// </summary>
        public virtual unsafe Viz.DraggingHandles HitTest(int x, int y)
        {
            switch (Viz.AnyVariable.GetType(currentVariable_))
            {
                case parameterType.EdgePoint:
                    return Viz.EdgePoint.HitTest((Viz.EdgePoint*)Viz.AnyVariable.GetTool(currentVariable_), x, y);
                default:
                    throw new NotImplementedException(Viz.AnyVariable.GetType(currentVariable_) + " is not dragged");
            }
        }

        /// <summary>
        /// Moves the handle the last hit test found to (x, y) and reports the change: the engine
        /// already holds the new position, so the run only updates the controls.
        /// </summary>
        public virtual unsafe void Drag(int x, int y, [MarshalAs(UnmanagedType.U1)]bool isMouseLeftButtonDown)
        {
            switch (Viz.AnyVariable.GetType(currentVariable_))
            {
                case parameterType.EdgePoint:
                    Viz.EdgePoint.Drag((Viz.EdgePoint*)Viz.AnyVariable.GetTool(currentVariable_), x, y);
                    break;
                default:
                    throw new NotImplementedException(Viz.AnyVariable.GetType(currentVariable_) + " is not dragged");
            }
            if (controllerEventDelegate_ != null)
                controllerEventDelegate_(currentOperation_, currentVariable_, true, false, isMouseLeftButtonDown, IsExternalWidget);
        }

        /// <summary>
        /// Hiding is refused from eLocked on (Editable), but for openned: the state the tool gets
        /// from the open, unpinned window it belongs to (its property sheet), which hides with it.
        /// Otherwise the child leaves its mother, which is asked to hide and redraw without it.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool HideCtrl([MarshalAs(UnmanagedType.U1)]bool isChildCall)
        {
            if (argumentState_ < controllerState.eLocked || argumentState_ == controllerState.openned)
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
