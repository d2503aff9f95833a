using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Collections.ObjectModel;

namespace obroRex
{
    partial class XYController : XYWidget, IController
    {
        #region Methods

        /// <summary>
        /// Hiding is refused once the state is eLocked or later in the controllerState order; the
        /// caller receives false and the control stays.
        /// </summary>
        public virtual bool HideCtrl([MarshalAs(UnmanagedType.U1)]bool isChildCall)
        {
            if (argumentState_ < controllerState.eLocked)
            {
                IController motherCntl = this.motherController_;
                if (motherCntl != null)
                {
                    // Detaches from the parent before asking it to hide and refresh, so the parent
                    // redraws without this child.
                    motherCntl.RemoveChild(this);
                    // isChildCall=true tells the parent the request came from a child.
                    motherController_.HideCtrl(true);
                    motherController_.UpdateControl(true, false);

                }  
                return true;
            }
            return false;
        }

        public virtual void ShowCtrl(bool bringToFront)
        {

            // Copied to a local for the null test; the calls below read the field again.
            IController motherCntl = this.motherController_;
            if (motherCntl != null)
            {
                // Mirrors HideCtrl: register with the parent, show it without bringing it to
                // front, then refresh it.
                motherCntl.AddChild(this);
                motherController_.ShowCtrl(false);
                motherController_.UpdateControl(true, false);


            }
        }	


		public virtual void SetMotherController(IController motherController)
		{
			// Relocates only when the parent actually changes, so setting the same parent twice
			// does not reset the position.
			if (motherController_ != motherController)
			{
                motherController_ = motherController;
                this.ResetLocation();
            }
        }

        public virtual void AddChild(IController controller)
        {
        }

        public virtual void RemoveChild(IController controller)
        {
        }

        public virtual void SetWindowPossiblity(bool isPossible)
        {
        }

        public virtual bool IsProperty
        {
            get { return false; }
        }

        public virtual string VariableIdentifier
        {
            get { return variableIdentifier_; }
            set { variableIdentifier_ = value; }
        }

        public virtual string ControllerName
        {
            get
            {
                return argumentName_;
            }
            set
            {
                argumentName_ = value;
                base.Label = value;
            }
        }

        public virtual int ControllerNode
        {
            get
            {
                return argumentNode_;
            }
        }

        public virtual Collection<IController>ControllerContainer
        {
            get
            {
                return container_;
            }
            set
            {
                container_ = value;
            }
        }

        public virtual unsafe Viz.AnyVariable *CurrentVariable
        {
            get
            {
                return currentVariable_;
            }
            set
            {
                currentVariable_ = value;
            }
        }

        public virtual bool IsExternalWidget
        {
            get { return isExternalWidget_; }
            set { isExternalWidget_ = value; }
        }

        public virtual unsafe Viz.Operation* CurrentOperation
        {
            get { return currentOperation_; }
            set { currentOperation_ = value; }
        }

        public virtual IController Manipulator
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public virtual IController MotherController
        {
            get
            {
                return motherController_;
            }
        }

        public virtual attributeValue ControllerAttributes
        {
            get
            {
                return argumentAttr_;
            }
        }

        public virtual parameterType ControllerType
        {
            get
            {
                return argumentType_;
            }
        }

        public virtual controllerState ControllerState
        {
            get
            {
                return argumentState_;
            }
            set
            {
                argumentState_ = value;
            }
        }

        public virtual Control Control
        {
            get
            {
                return this;
            }
        }

        public virtual bool IsStructure
        {
            get
            {
                return false;
            }
        }
        
        /// <summary>
        /// executionMutex_ set means the text was changed by code, not the user; that one change is
        /// swallowed and the flag cleared, so the next edit notifies again.
        /// </summary>
        public unsafe void textBox_TextChanged(object sender, EventArgs e)
        {
            if (!executionMutex_)
            {
                // Marks the value as coming from the widget before the sync runs.
                updateFromWidget_ = true;
                textBox_TextChanged();

                if (controllerEventDelegate_ != null)
                {
                    // Text edits always report the mouse button as up.
                    controllerEventDelegate_(currentOperation_, currentVariable_, false, false , false, this.IsExternalWidget);
                }
            }
            else
            {
                executionMutex_ = false;
            }
        }

        /// <summary>
        /// Spin-box changes are forwarded without the guard and without notifying the engine here.
        /// </summary>
        public void numericUpDown_ValueChanged(object sender, EventArgs e)
        {
            numericUpDown_ValueChanged();
        }
        #endregion

        #region Fields

        protected unsafe Viz.Engine *engine_;
        protected int argumentIndex_;
        protected int argumentNode_;
        protected Collection<IController> container_;
        protected string argumentName_;
        protected string variableIdentifier_;
        protected parameterType argumentType_;
        protected attributeValue argumentAttr_;
        protected controllerState argumentState_;
        protected unsafe Viz.AnyVariable *currentVariable_;
        protected IController motherController_;
        protected Viz.DraggingHandles direction_;

        protected string operationName_;

        protected bool updateFromWidget_;

        protected bool isProperty_;
        //delegates for controller event

        public unsafe delegate void ControllerEventDelegate(Viz.Operation *operation, Viz.AnyVariable *modifiedVariable,
            [MarshalAs(UnmanagedType.U1)]bool updateControlsOnly,
            [MarshalAs(UnmanagedType.U1)]bool updateMotherController,
            [MarshalAs(UnmanagedType.U1)]bool isMouseLeftButtonDown,
            [MarshalAs(UnmanagedType.U1)]bool isExternalParameter);
        public ControllerEventDelegate controllerEventDelegate_;

        public bool isExternalWidget_;

        public unsafe Viz.Operation* currentOperation_;
        #endregion

        #region Construction and engine updates

        /// <summary>
        /// Stores where the argument lives, takes its name and style from the catalogue node,
        /// wires the widget's events and shows the engine's point.
        /// </summary>
        public unsafe XYController(Viz.Engine* engine, Viz.AnyVariable *variable, int argumentNode, int argumentIndex,
            int operationID, [MarshalAs(UnmanagedType.U1)]bool reset, [MarshalAs(UnmanagedType.U1)]bool isProperty)
        {
            engine_ = engine;
            currentVariable_ = variable;
            argumentNode_ = argumentNode;
            argumentIndex_ = argumentIndex;
            isProperty_ = isProperty;

            Viz.Node argument = Viz.Catalogue.Get(argumentNode);
            argumentName_ = argument.Name;
            base.Label = argument.Name;
            argumentType_ = argument.Type;
            argumentAttr_ = argument.Attributes;
            SetState(argument.IsInput, argument.Attributes);

            textBox1.TextChanged += new EventHandler(textBox_TextChanged);
            textBox2.TextChanged += new EventHandler(textBox_TextChanged);
            numericUpDown1.ValueChanged += new EventHandler(numericUpDown_ValueChanged);
            numericUpDown2.ValueChanged += new EventHandler(numericUpDown_ValueChanged);

            UpdateControl(false, false);
        }

        /// <summary>
        /// Engine to widget: shows the argument's point (an output in the two labels). A point
        /// the widget itself has just reported (updateFromWidget_) is already shown, and may be
        /// text still being typed, so it is left alone. Each text box whose text changes raises
        /// one change event, which executionMutex_ swallows: X is written first, then Y.
        /// </summary>
        public virtual unsafe void UpdateControl([MarshalAs(UnmanagedType.U1)]bool isChildCall, [MarshalAs(UnmanagedType.U1)]bool isMouseLeftButtonDown)
        {
            Viz.Point2D point = (Viz.Point2D)Viz.AnyVariable.Get(currentVariable_, argumentNode_);
            Viz.Point2D shown = Value;

            if (!Viz.Catalogue.Get(argumentNode_).IsInput)
            {
                label2.Text = point.x_.ToString("0.###");
                label3.Text = point.y_.ToString("0.###");
            }

            if (!updateFromWidget_ && (point.x_ != shown.x_ || point.y_ != shown.y_))
            {
                shown.x_ = point.x_;
                executionMutex_ = point.x_.ToString("0.###").CompareTo(textBox1.Text) != 0;
                Value = shown;
                executionMutex_ = point.y_.ToString("0.###").CompareTo(textBox2.Text) != 0;
                Value = point;
            }
            updateFromWidget_ = false;
        }

        /// <summary>
        /// Widget to engine: writes the point into the argument. An output is the engine's to
        /// write, and an unchanged point is not written again (a write marks the variable
        /// changed).
        /// </summary>
        public virtual unsafe void UpdateProperty()
        {
            Viz.Point2D point = (Viz.Point2D)Viz.AnyVariable.Get(currentVariable_, argumentNode_);
            if (Viz.Catalogue.Get(argumentNode_).IsInput && (point.x_ != Value.x_ || point.y_ != Value.y_))
                Viz.AnyVariable.Set(currentVariable_, argumentNode_, Value);
        }

        /// <summary>
        /// Draws the argument's point on the mother controller's image (the canvas of the image
        /// window); an input, which can be dragged, with its handle.
        /// </summary>
        public virtual unsafe void UpdateChildControl()
        {
            System.Drawing.Bitmap canvas = (System.Drawing.Bitmap)((ImageForm)motherController_.Control).pictureBox2.Image;
            Viz.Point2D point = (Viz.Point2D)Viz.AnyVariable.Get(currentVariable_, argumentNode_);
            Viz.Point2D.Draw(&point, Viz.Catalogue.Get(argumentNode_).IsInput, canvas);
        }

        /// <summary>
        /// Places the point on the mother controller's image after the mother changes: it is drawn
        /// and dragged there from now on.
        /// </summary>
        public void ResetLocation()
        {
            motherController_.AddChild(this);
        }

        /// <summary>
        /// Point when (x, y) on the mother's image grabs the argument's point; an output is the
        /// engine's to place and is never grabbed.
        /// </summary>
        public unsafe Viz.DraggingHandles HitTest(int x, int y)
        {
            Viz.Point2D point = (Viz.Point2D)Viz.AnyVariable.Get(currentVariable_, argumentNode_);
            if (!Viz.Catalogue.Get(argumentNode_).IsInput)
                return Viz.DraggingHandles.None;
            return Viz.Point2D.HitTest(&point, x, y);
        }

        /// <summary>
        /// The grabbed point goes to (x, y) in the argument and the change is reported: the engine
        /// already holds the new point, so the run only updates the controls.
        /// </summary>
        public unsafe void Drag(int x, int y, bool isMouseLeftButtonDown)
        {
            Viz.Point2D point = (Viz.Point2D)Viz.AnyVariable.Get(currentVariable_, argumentNode_);
            Viz.Point2D.Drag(&point, x, y);
            Viz.AnyVariable.Set(currentVariable_, argumentNode_, point);
            if (controllerEventDelegate_ != null)
                controllerEventDelegate_(currentOperation_, currentVariable_, true, false, isMouseLeftButtonDown, this.IsExternalWidget);
        }
        #endregion
    }
}
