using System;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Viz;

namespace obroRex
{
    /// <summary>
    /// Lets the user bind an operation argument to a variable of an earlier operation instead of
    /// editing its value. The choice is handed to selectorEventDelegate_
    /// (OperationHandler.ReplaceController), which binds the argument to it and points the
    /// argument's controllers at it.
    /// </summary>
    class VariableSelector : IController
    {
        /// <summary>
        /// Receives the chosen variable, with the argument index and the operation id the selector
        /// was made for.
        /// </summary>
        public unsafe delegate void SelectorEventDelegate(AnyVariable* variable, int argumentIndex, int operationID);

        public SelectorEventDelegate selectorEventDelegate_;

        private unsafe Engine* engine_;
        private unsafe AnyVariable* currentVariable_;
        private unsafe Operation* currentOperation_;
        private int argumentNode_;
        private int argumentIndex_;
        private int operationID_;
        private bool reset_;
        private Collection<IController> container_;
        private string argumentName_;
        private string variableIdentifier_;
        private parameterType argumentType_;
        private attributeValue argumentAttr_;
        private controllerState argumentState_;
        private bool isExternalWidget_;
        private Panel panel1;
        private Label label1;
        private ComboBox comboBox1;
        /// <summary>The variables listed, in the order of the drop-down's items.</summary>
        private Collection<IntPtr> variables_ = new Collection<IntPtr>();
        /// <summary>Set while the list is filled, so that no choice is reported then.</summary>
        private bool executionMutex_;

        /// <summary>
        /// Stores where the argument lives and builds the drop-down list; the variables it offers
        /// are read from the engine in UpdateControl.
        /// </summary>
        public unsafe VariableSelector(Engine* engine, AnyVariable* variable, int argumentNode, int argumentIndex,
                                       int operationID, [MarshalAs(UnmanagedType.U1)] bool reset)
        {
            engine_ = engine;
            currentVariable_ = variable;
            argumentNode_ = argumentNode;
            argumentIndex_ = argumentIndex;
            operationID_ = operationID;
            reset_ = reset;

            Viz.Node argument = Catalogue.Get(argumentNode);
            argumentName_ = argument.Name;
            argumentType_ = argument.Type;
            argumentAttr_ = argument.Attributes;

            // Laid out like the value widgets: the argument's name, then the list.
            label1 = new Label();
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(11, 8);
            label1.Margin = new Padding(0);
            label1.Name = "label1";
            label1.Text = argumentName_;

            comboBox1 = new ComboBox();
            comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox1.Location = new System.Drawing.Point(160, 5);
            comboBox1.Margin = new Padding(0);
            comboBox1.Name = "VariableSelector";
            comboBox1.Size = new System.Drawing.Size(140, 21);
            comboBox1.SelectedIndexChanged += new EventHandler(comboBox1_SelectedIndexChanged);

            panel1 = new Panel();
            panel1.Margin = new Padding(0);
            panel1.Name = "VariableSelectorPanel";
            panel1.Size = new System.Drawing.Size(360, 30);
            panel1.Controls.Add(label1);
            panel1.Controls.Add(comboBox1);
        }

        /// <summary>
        /// The operation's index in the engine now: operations inserted or deleted before it move
        /// it from the index it was made at.
        /// </summary>
        private unsafe int OperationIndex
        {
            get { return currentOperation_ != null ? Engine.IndexOf(engine_, currentOperation_) : operationID_; }
        }

        /// <summary>
        /// A choice of the user (not a fill of the list) hands the chosen variable over, unless it
        /// is the one already bound.
        /// </summary>
        private unsafe void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (executionMutex_ || comboBox1.SelectedIndex < 0)
                return;

            AnyVariable* variable = (AnyVariable*)variables_[comboBox1.SelectedIndex];
            if (variable != currentVariable_ && selectorEventDelegate_ != null)
                selectorEventDelegate_(variable, argumentIndex_, OperationIndex);
        }

        /// <summary>
        /// Engine to list: fills the drop-down with the variables of earlier operations that fit
        /// the argument.
        /// </summary>
        public virtual unsafe void UpdateControl([MarshalAs(UnmanagedType.U1)] bool isChildCall, [MarshalAs(UnmanagedType.U1)] bool isMouseLeftButtonDown)
        {
            int operationIndex = OperationIndex;
            if (operationIndex < 0 || operationIndex >= *(int*)engine_)
                return;

            // The bound variable is read from the engine, so a rebinding or a rename shows here.
            currentVariable_ = Engine.GetArgument(engine_, operationIndex, argumentIndex_);
            if (currentVariable_ != null)
                variableIdentifier_ = AnyVariable.GetName(currentVariable_);

            executionMutex_ = true;
            comboBox1.BeginUpdate();
            comboBox1.Items.Clear();
            variables_.Clear();
            foreach (AnyVariable* variable in Engine.ListVariables(engine_, operationIndex, argumentType_))
            {
                variables_.Add((IntPtr)variable);
                comboBox1.Items.Add(AnyVariable.GetName(variable));
            }
            comboBox1.SelectedIndex = variables_.IndexOf((IntPtr)currentVariable_);
            comboBox1.EndUpdate();
            executionMutex_ = false;
        }

        /// <summary>
        /// List to engine: nothing is left to write. A choice is bound at once by
        /// selectorEventDelegate_ (OperationHandler.ReplaceController), which also points the
        /// argument's controllers at it and runs; the engine already holds what the list shows.
        /// </summary>
        public virtual void UpdateProperty()
        {
        }

        // A selector has no children, no mother and no window of its own.
        public virtual void UpdateChildControl() { }
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool HideCtrl([MarshalAs(UnmanagedType.U1)] bool isChildCall) { return true; }
        public virtual void ShowCtrl([MarshalAs(UnmanagedType.U1)] bool bringToFront) { }
        public virtual void SetMotherController(IController motherController) { }
        public virtual void AddChild(IController controller) { }
        public virtual void RemoveChild(IController controller) { }
        public virtual void SetWindowPossiblity([MarshalAs(UnmanagedType.U1)] bool isPossible) { }

        #region properties

        public virtual bool IsProperty { [return: MarshalAs(UnmanagedType.U1)] get { return false; } }

        public virtual string VariableIdentifier
        {
            get { return variableIdentifier_; }
            set { variableIdentifier_ = value; }
        }

        public virtual string ControllerName
        {
            get { return argumentName_; }
            // Setting the name also sets the shown label.
            set { argumentName_ = value; label1.Text = value; }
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
        /// The argument's name and the drop-down list are the control placed in the command panel.
        /// </summary>
        public virtual Control Control { get { return panel1; } }

        public virtual bool IsStructure { [return: MarshalAs(UnmanagedType.U1)] get { return false; } }

        #endregion
    }
}
