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
    /// (OperationHandler.ReplaceController), which swaps the argument's controller.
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
        private ComboBox comboBox1;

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

            comboBox1 = new ComboBox();
            comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox1.Margin = new Padding(0);
            comboBox1.Name = "VariableSelector";
            comboBox1.Size = new System.Drawing.Size(140, 21);
        }

        /// <summary>
        /// Engine to list: fills the drop-down with the variables of earlier operations that fit
        /// the argument.
        /// </summary>
        public virtual void UpdateControl([MarshalAs(UnmanagedType.U1)] bool isChildCall, [MarshalAs(UnmanagedType.U1)] bool isMouseLeftButtonDown)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// List to engine: binds the argument to the chosen variable.
        /// </summary>
        public virtual void UpdateProperty()
        {
            throw new NotImplementedException();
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
            set { argumentName_ = value; }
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
        /// The drop-down list is the control placed in the command panel.
        /// </summary>
        public virtual Control Control { get { return comboBox1; } }

        public virtual bool IsStructure { [return: MarshalAs(UnmanagedType.U1)] get { return false; } }

        #endregion
    }
}
