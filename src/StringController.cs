/*
 * Binds a string argument of an engine variable to a widget with a text box, a choice list and a
 * file-picking button. UpdateControl takes the name, type, attributes and choices from the
 * argument's catalogue node and the text from the variable. UpdateProperty writes the text back
 * for inputs. Edits are announced through controllerEventDelegate_ rather than written directly. A
 * list selection or a picked file is announced at once; typed text is announced only on Enter or
 * when the box loses the focus, and only when it differs from the engine's text.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using mToolset;
using Viz;

namespace obroRex
{
    internal class StringController : StringInputWidget, IController
    {
        public unsafe delegate void ControllerEventDelegate(Operation* operation, AnyVariable* modifiedVariable,
                                                            [MarshalAs(UnmanagedType.U1)] bool updateControlsOnly,
                                                            [MarshalAs(UnmanagedType.U1)] bool updateMotherController,
                                                            [MarshalAs(UnmanagedType.U1)] bool isMouseLeftButtonDown,
                                                            [MarshalAs(UnmanagedType.U1)] bool isExternalParameter);


        private unsafe Engine* engine_;
        private int argumentIndex_;
        private int argumentNode_;
        private Collection<IController> container_;
        private string argumentName_;
        private string variableIdentifier_;
        private parameterType argumentType_;
        private attributeValue argumentAttr_;
        private controllerState argumentState_;
        private unsafe AnyVariable* currentVariable_;
        /// <summary>
        /// Comes from the constructor and is only used to answer IsProperty; reads and writes go
        /// through the same argument node either way.
        /// </summary>
        private bool isProperty_;
        private string status_;
        private int operationID_;

        public ControllerEventDelegate controllerEventDelegate_;

        public unsafe Operation* currentOperation_;

        public bool isExternalWidget_;
        /// <summary>
        /// Filter chosen in the last accepted dialog, counted from 1 as FilterIndex is; it stays 0
        /// until a file is accepted, which leaves the dialog on its first filter.
        /// </summary>
        private int fileFilterIndex;

        public virtual void UpdateChildControl() { }
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool HideCtrl([MarshalAs(UnmanagedType.U1)] bool isChildCall) { return true; }
        public virtual void ShowCtrl([MarshalAs(UnmanagedType.U1)] bool bringToFront) { }
        public virtual void SetMotherController(IController motherController) { }

        public virtual void AddChild(IController controller) { }
        public virtual void RemoveChild(IController controller) { }
        public virtual void SetWindowPossiblity([MarshalAs(UnmanagedType.U1)] bool isPossible) { }

        #region properties

        public virtual bool IsProperty { [return: MarshalAs(UnmanagedType.U1)] get { return isProperty_; } }

        public virtual string VariableIdentifier
        {
            get { return variableIdentifier_; }
            set { variableIdentifier_ = value; }
        }

        public string Status { get { return status_; } }

        public virtual string ControllerName
        {
            get { return argumentName_; }
            set { argumentName_ = value; Label = value; }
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
        /// This controller has neither a manipulator nor a mother controller: both read as null,
        /// and an assigned manipulator is dropped.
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

        public virtual Control Control { get { return this; } }

        public virtual bool IsStructure { [return: MarshalAs(UnmanagedType.U1)]get { return false; } }

        #endregion

        /// <summary>
        /// Typing only updates Value; reporting waits for Enter or for the box to lose the focus,
        /// in ReportTypedText.
        /// </summary>
        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            Value = textBox1.Text;
        }

        private unsafe void listBox1_SelectedValueChanged(object sender, EventArgs e)
        {
            // A selection is reported at once and without comparing against the engine's text,
            // unlike typed text.
            Value = listBox1.Text;
            if (controllerEventDelegate_ != null)
                controllerEventDelegate_(currentOperation_, currentVariable_, false, false, false, IsExternalWidget);
        }

        /// <summary>
        /// Stores where the argument lives and wires the widget's events; the name, style, choices
        /// and text come from the engine in UpdateControl.
        /// </summary>
        public unsafe StringController(Engine* engine, AnyVariable* variable, int argumentNode, int argumentIndex,
                                       int operationID, [MarshalAs(UnmanagedType.U1)] bool reset,
                                       [MarshalAs(UnmanagedType.U1)] bool isProperty)
        {
            engine_ = engine;
            currentVariable_ = variable;
            argumentNode_ = argumentNode;
            argumentIndex_ = argumentIndex;
            operationID_ = operationID;
            isProperty_ = isProperty;

            textBox1.TextChanged += new EventHandler(textBox1_TextChanged);
            listBox1.SelectedValueChanged += new EventHandler(listBox1_SelectedValueChanged);
            textBox1.KeyDown += new KeyEventHandler(textBox1_KeyDown);
            textBox1.Leave += new EventHandler(textBox1_Leave);
            button1.Click += new EventHandler(button1_Click);
        }

        /// <summary>
        /// The text held by the engine for the argument (or the property).
        /// </summary>
        private unsafe string EngineValue
        {
            get
            {
                // A null variable, or a value that is not a string (the as cast then yields null),
                // reads as "", so callers always get a non-null string to compare and show.
                string value = currentVariable_ == null ? null : AnyVariable.Get(currentVariable_, argumentNode_) as string;
                return value == null ? "" : value;
            }
        }

        /// <summary>
        /// Reports the edit as the list box does, when the typed text differs from the engine's.
        /// </summary>
        private unsafe void ReportTypedText()
        {
            // The comparison is ordinal, so "a.png" against "A.png" counts as a change and is
            // reported; an empty box against an engine with no string ("") reports nothing.
            if (string.CompareOrdinal(Value, EngineValue) != 0 && controllerEventDelegate_ != null)
                controllerEventDelegate_(currentOperation_, currentVariable_, false, false, false, IsExternalWidget);
        }

        /// <summary>
        /// Typed text is sent on Enter.
        /// </summary>
        private void textBox1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // SuppressKeyPress keeps the Enter from going on to the text box as a typed
                // character.
                e.SuppressKeyPress = true;
                ReportTypedText();
            }
        }

        /// <summary>
        /// Typed text is sent when the text box loses the focus.
        /// </summary>
        private void textBox1_Leave(object sender, EventArgs e)
        {
            ReportTypedText();
        }

        /// <summary>
        /// "..." picks an image file: its path becomes the text and is sent at once. The filter
        /// chosen last is offered again.
        /// </summary>
        private unsafe void button1_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                // Each filter entry pairs a description with its patterns, joined by '|'; the six
                // pairs give FilterIndex values 1 to 6, with 1 being the combined image filter.
                openFileDialog.Filter = "Image Files (*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.tif;*.tiff)|*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.tif;*.tiff|"
                                      + "Bitmap Files (*.bmp)|*.bmp|JPEG Files (*.jpg;*.jpeg)|*.jpg;*.jpeg|PNG Files (*.png)|*.png|"
                                      + "TIFF Files (*.tif;*.tiff)|*.tif;*.tiff|All Files (*.*)|*.*";
                if (fileFilterIndex > 0)
                    openFileDialog.FilterIndex = fileFilterIndex;
                // An empty text gives no starting folder, and the dialog opens in its default
                // place.
                if (Value.Length > 0)
                {
                    try
                    {
                        // For example, "C:\img\a.png" gives "C:\img", which is used only if that
                        // folder exists; a root such as "C:\" gives null, which Directory.Exists
                        // reports as false.
                        string directory = System.IO.Path.GetDirectoryName(Value);
                        if (System.IO.Directory.Exists(directory))
                            openFileDialog.InitialDirectory = directory;
                    }
                    catch (ArgumentException)
                    {
                        // Text that is no path: the dialog opens where it would anyway.
                    }
                }

                if (openFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    // The filter is remembered only when a file is accepted; a cancelled dialog
                    // keeps the previous filter and leaves Value and the engine untouched.
                    fileFilterIndex = openFileDialog.FilterIndex;
                    Value = openFileDialog.FileName;
                    if (controllerEventDelegate_ != null)
                        controllerEventDelegate_(currentOperation_, currentVariable_, false, false, false, IsExternalWidget);
                }
            }
        }

        /// <summary>
        /// Engine to widget: shows the argument's name, style, choices and text. The list box's
        /// handler is taken off meanwhile, so that showing the engine's choice reports no edit.
        /// </summary>
        public virtual unsafe void UpdateControl([MarshalAs(UnmanagedType.U1)] bool isChildCall, [MarshalAs(UnmanagedType.U1)] bool isMouseLeftButtonDown)
        {
            // Name, type and attributes are read again from the node on each call, not only at
            // construction.
            Viz.Node argument = Catalogue.Get(argumentNode_);
            ControllerName = argument.Name;
            argumentType_ = argument.Type;
            argumentAttr_ = argument.Attributes;

            // Removal works because a new delegate for the same method on the same instance equals
            // the attached one; adding it back at the end keeps exactly one handler attached after
            // each call.
            listBox1.SelectedValueChanged -= new EventHandler(listBox1_SelectedValueChanged);
            // Choices are compared by count only: 3 shown against 4 in the node refills the list,
            // while 3 against 3 keeps the items shown; a node with no items leaves the list alone.
            if (argument.Items != null && listBox1.Items.Count != argument.Items.Length)
            {
                listBox1.Items.Clear();
                listBox1.Items.AddRange(argument.Items);
            }
            string value = EngineValue;
            Value = value;
            // IndexOf gives -1 for a text that is not among the items, and SelectedIndex -1 clears
            // the selection, so free text shows with no item selected.
            listBox1.SelectedIndex = listBox1.Items.IndexOf(value);
            listBox1.SelectedValueChanged += new EventHandler(listBox1_SelectedValueChanged);

            SetState(argument.IsInput, argumentAttr_);
        }

        /// <summary>
        /// Widget to engine: writes the text into the argument. An output is the engine's to
        /// write, and an unchanged text is not written again (a write marks the variable changed).
        /// </summary>
        public virtual unsafe void UpdateProperty()
        {
            // The checks run left to right: a null variable stops before the catalogue lookup and
            // before Set could be given a null pointer.
            if (currentVariable_ != null && Catalogue.Get(argumentNode_).IsInput && string.CompareOrdinal(Value, EngineValue) != 0)
                AnyVariable.Set(currentVariable_, argumentNode_, Value);
        }
    }
}
