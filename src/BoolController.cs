/*
 * Binds one boolean argument of an engine variable to a check box, in both directions. The
 * constructor reads the argument's catalogue node for caption, type and attributes, subscribes to
 * the box and pulls the engine's value once. UpdateControl copies engine to box with the event
 * delegate detached, while UpdateProperty copies box to engine. A user click raises
 * CheckedChanged, which reports through controllerEventDelegate_; that delegate is wired from
 * outside, by field name, through ControllerFactory.SetEventDelegate.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Viz;

namespace obroRex
{
    /// <summary>
    /// Check box editor for a boolean engine parameter; every change of the check box is reported
    /// through controllerEventDelegate_. Property pages reach checkBox1 directly (the 1D code
    /// reader page flips every "Det..." box).
    /// </summary>
    class BoolController : UserControl, IController
    {
        /// <summary>
        /// The U1 marshalling makes each bool a single byte when the delegate crosses to native
        /// code, so the parameter order and types must match what the caller expects.
        /// </summary>
        public unsafe delegate void ControllerEventDelegate(Operation* operation, AnyVariable* modifiedVariable,
                                                            [MarshalAs(UnmanagedType.U1)] bool updateControlsOnly,
                                                            [MarshalAs(UnmanagedType.U1)] bool updateMotherController,
                                                            [MarshalAs(UnmanagedType.U1)] bool isMouseLeftButtonDown,
                                                            [MarshalAs(UnmanagedType.U1)] bool isExternalParameter);

        /// <summary>
        /// ControllerFactory.SetEventDelegate finds this field by reflection under this exact name,
        /// so renaming it breaks that wiring. While it is null, check box changes are not reported.
        /// </summary>
        public ControllerEventDelegate controllerEventDelegate_;
        public unsafe Operation* currentOperation_;
        /// <summary>
        /// Passed as the last argument of every report, as isExternalParameter.
        /// </summary>
        public bool isExternalWidget_;

        public System.Windows.Forms.CheckBox checkBox1;

        private unsafe Engine* engine_;
        private int argumentIndex_;
        private int argumentNode_;
        private int operationID_;
        private Collection<IController> container_;
        private string argumentName_;
        private string variableIdentifier_;
        private parameterType argumentType_;
        private attributeValue argumentAttr_;
        /// <summary>
        /// CommandPanel rewrites this through ControllerState, for example Selected to NotSelected
        /// when the operation is left; nothing in this class reads it.
        /// </summary>
        private controllerState argumentState_;
        private unsafe AnyVariable* currentVariable_;
        private bool isProperty_;

        /// <summary>
        /// Stores where the argument lives, builds the check box captioned with the argument's
        /// name (enabled for an input only) and shows the engine's value.
        /// </summary>
        public unsafe BoolController(Engine* engine, AnyVariable* variable, int argumentNode, int argumentIndex,
                                     int operationID, [MarshalAs(UnmanagedType.U1)] bool reset,
                                     [MarshalAs(UnmanagedType.U1)] bool isProperty)
        {
            // These are stored before anything else because the UpdateControl call at the end of
            // the constructor reads currentVariable_ and argumentNode_.
            engine_ = engine;
            currentVariable_ = variable;
            argumentNode_ = argumentNode;
            argumentIndex_ = argumentIndex;
            operationID_ = operationID;
            isProperty_ = isProperty;

            // Creates checkBox1, which the lines below need before they can set its caption,
            // enabled state and handler.
            InitializeComponent();

            Node argument = Catalogue.Get(argumentNode);
            argumentName_ = argument.Name;
            checkBox1.Text = argument.Name;
            argumentType_ = argument.Type;
            argumentAttr_ = argument.Attributes;
            // The box is disabled for an output, which stops the user from toggling it; code can
            // still set Checked.
            checkBox1.Enabled = argument.IsInput;

            // The handler is attached before the first UpdateControl, but no report is made then
            // because the delegate has not been wired yet.
            checkBox1.CheckedChanged += new EventHandler(checkBox1_CheckedChanged);

            UpdateControl(false, false);
        }

        private void InitializeComponent()
        {
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(11, 5);
            this.checkBox1.Margin = new System.Windows.Forms.Padding(0);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(80, 17);
            this.checkBox1.TabIndex = 0;
            this.checkBox1.Text = "checkBox1";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // BoolController
            // 
            this.CausesValidation = false;
            this.Controls.Add(this.checkBox1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "BoolController";
            this.Size = new System.Drawing.Size(220, 30);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Engine to check box: shows the argument's value. The delegate is taken off meanwhile,
        /// so showing the engine's value does not report it back as an edit.
        /// </summary>
        public virtual unsafe void UpdateControl([MarshalAs(UnmanagedType.U1)] bool isChildCall, [MarshalAs(UnmanagedType.U1)] bool isMouseLeftButtonDown)
        {
            // A programmatic set of Checked raises CheckedChanged, so the delegate is parked here
            // to keep an engine-to-box refresh from being reported as a user edit.
            ControllerEventDelegate controllerEventDelegate = controllerEventDelegate_;
            controllerEventDelegate_ = null;
            try
            {
                // Convert.ToBoolean maps a null value to false, 0 to unchecked and any other
                // number to checked. A type it cannot convert throws, and the finally still puts
                // the delegate back.
                checkBox1.Checked = Convert.ToBoolean(AnyVariable.Get(currentVariable_, argumentNode_));
            }
            finally
            {
                controllerEventDelegate_ = controllerEventDelegate;
            }
        }

        /// <summary>
        /// Check box to engine: writes the checked state into the argument. An output is the
        /// engine's to write, and an unchanged state is not written again (a write marks the
        /// variable changed).
        /// </summary>
        public virtual unsafe void UpdateProperty()
        {
            // Example: the box is checked and the engine holds false, so true is written; if the
            // engine already holds true, nothing is written.
            if (Catalogue.Get(argumentNode_).IsInput && Convert.ToBoolean(AnyVariable.Get(currentVariable_, argumentNode_)) != checkBox1.Checked)
                AnyVariable.Set(currentVariable_, argumentNode_, checkBox1.Checked);
        }

        // A check box has no children, no mother and no window of its own.
        public virtual void UpdateChildControl() { }
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool HideCtrl([MarshalAs(UnmanagedType.U1)] bool isChildCall) { return true; }
        public virtual void ShowCtrl([MarshalAs(UnmanagedType.U1)] bool bringToFront) { }
        public virtual void SetMotherController(IController motherController) { }
        public virtual void AddChild(IController controller) { }
        public virtual void RemoveChild(IController controller) { }
        public virtual void SetWindowPossiblity([MarshalAs(UnmanagedType.U1)] bool isPossible) { }

        #region properties

        /// <summary>
        /// Fixed at construction from the isProperty argument.
        /// </summary>
        public virtual bool IsProperty { [return: MarshalAs(UnmanagedType.U1)] get { return isProperty_; } }

        public virtual string VariableIdentifier
        {
            get { return variableIdentifier_; }
            set { variableIdentifier_ = value; }
        }

        /// <summary>
        /// The check box caption is the controller name.
        /// </summary>
        public virtual string ControllerName
        {
            get { return argumentName_; }
            // The setter keeps the caption in step with the stored name.
            set { argumentName_ = value; checkBox1.Text = value; }
        }

        public virtual int ControllerNode { get { return argumentNode_; } }

        public virtual Collection<IController> ControllerContainer
        {
            get { return container_; }
            set { container_ = value; }
        }

        public virtual unsafe AnyVariable* CurrentVariable
        {
            get { return currentVariable_; }
            set { currentVariable_ = value; }
        }

        public virtual unsafe Operation* CurrentOperation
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

        /// <summary>
        /// A check box has no manipulator, so the setter discards its value.
        /// </summary>
        public virtual IController Manipulator { get { return null; } set { } }

        public virtual IController MotherController { get { return null; } }

        public virtual attributeValue ControllerAttributes { get { return argumentAttr_; } }

        public virtual parameterType ControllerType { get { return argumentType_; } }

        public virtual controllerState ControllerState
        {
            get { return argumentState_; }
            set { argumentState_ = value; }
        }

        /// <summary>
        /// Returning the user control itself, which is not a Form, lets
        /// CommandPanel.BuildCommandPanel place it in the widget group.
        /// </summary>
        public virtual Control Control { get { return this; } }

        public virtual bool IsStructure { [return: MarshalAs(UnmanagedType.U1)] get { return false; } }

        #endregion

        private unsafe void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            // The null check skips reporting both during UpdateControl and before the delegate is
            // wired. Passing false for updateControlsOnly marks this as an edit rather than a
            // refresh.
            if (controllerEventDelegate_ != null)
                controllerEventDelegate_(currentOperation_, currentVariable_, false, false, false, IsExternalWidget);
        }
    }
}
