/*
 * Binds one colour argument of an engine variable to an RgbWidget with three sets of editors:
 * track bars, text boxes and numeric boxes. The constructor reads the argument's name, type and
 * attributes from its catalogue node, wires the editors' events and pulls the engine's colour in
 * through UpdateControl. A user edit runs the widget's own handler under inhibitEvents, then
 * reports through controllerEventDelegate_ with the left-button state from the track bars.
 * UpdateProperty takes the shown colour back into the variable, and only for an input. The
 * IController members about mothers, children and manipulators do nothing or return null, so this
 * controller stands alone and is never drawn on an image.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.ObjectModel;

namespace obroRex
{
    /// <summary>
    /// A colour has no mother or children here: the tree methods below are empty and
    /// MotherController and Manipulator return null.
    /// </summary>
    class RgbController : RgbWidget, IController
    {
        #region Methods

        /// <summary>
        /// Empty: a colour has nothing to draw on a mother's image.
        /// </summary>
        public virtual void UpdateChildControl()
        {
        }
        /// <summary>
        /// Always returns true, whatever the controller state, because there is no mother to detach
        /// from.
        /// </summary>
        public virtual bool HideCtrl(bool isChildCall)
        {
            return true;
        }

        public virtual void ShowCtrl(bool bringToFront)
        {
        }

        /// <summary>
        /// The mother is dropped, so MotherController stays null after this call.
        /// </summary>
        public virtual void SetMotherController(IController motherController)
        {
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

        /// <summary>
        /// Set once by the constructor and never changed afterwards.
        /// </summary>
        public virtual bool IsProperty
        {
            get { return isProperty_; }
        }

        public virtual string VariableIdentifier
        {
            get { return variableIdentifier_; }
            set { variableIdentifier_ = value; }
        }

        /// <summary>
        /// Value comes from RgbWidget and is the colour the editors show, which may differ from the
        /// engine's until UpdateProperty runs.
        /// </summary>
        public Color ControlValue
        {
            get
            {
                return Value;
            }
        }

        /// <summary>
        /// The setter keeps argumentName_ and the widget's label in step, as the constructor does
        /// from the catalogue node.
        /// </summary>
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

        /// <summary>
        /// The constructor does not set container_, so this returns null until an owner assigns it.
        /// </summary>
        public virtual Collection<IController> ControllerContainer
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

        public virtual unsafe Viz.AnyVariable* CurrentVariable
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

        public virtual unsafe Viz.Operation* CurrentOperation
        {
            get
            {
                return currentOperation_;
            }
            set
            {
                currentOperation_ = value;
            }
        }

        public virtual bool IsExternalWidget
        {
            get{ return isExternalWidget_; }
            set{ isExternalWidget_ = value; }
        }
        

        /// <summary>
        /// There is no manipulator: the getter returns null and the setter discards its value.
        /// </summary>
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
                return null;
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

        /// <summary>
        /// The controller is its own control, so an owner can place it directly in a form.
        /// </summary>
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


        //event handling
        unsafe private void trackBar1_Scroll(object sender, EventArgs e)
        {
            // While inhibitEvents is raised, any event that the widget's handler sets off in the
            // other editors returns at once, so one user change gives one report rather than a
            // cascade.
            if (!inhibitEvents)
            {
                inhibitEvents = true;
                trackBar1_Scroll();

                if (controllerEventDelegate_ != null)
                {
                    // updateControlsOnly and updateMotherController are both false, and
                    // isButtonLeftDown_ tells the listener whether a track-bar drag is still under
                    // way.
                    controllerEventDelegate_(currentOperation_, currentVariable_, false, false, isButtonLeftDown_, IsExternalWidget);
                }
                inhibitEvents = false;
            }
        }

        /// <summary>
        /// Same guard-then-report pattern as trackBar1_Scroll; each editor has its own widget
        /// handler.
        /// </summary>
        unsafe private void trackBar2_Scroll(object sender, EventArgs e)
        {
            if (!inhibitEvents)
            {
                inhibitEvents = true;
                trackBar2_Scroll();

                if (controllerEventDelegate_ != null)
                {
                    controllerEventDelegate_(currentOperation_, currentVariable_, false, false, isButtonLeftDown_, IsExternalWidget);
                }
                inhibitEvents = false;
            }
        }

        unsafe private void trackBar3_Scroll(object sender, EventArgs e)
        {
            if (!inhibitEvents)
            {
                inhibitEvents = true;
                trackBar3_Scroll();

                if (controllerEventDelegate_ != null)
                {
                    controllerEventDelegate_(currentOperation_, currentVariable_, false, false, isButtonLeftDown_, IsExternalWidget);
                }
                inhibitEvents = false;
            }
        }

        /// <summary>
        /// A text edit reports with the last known button state, which is false unless a track bar
        /// is still held.
        /// </summary>
        unsafe private void textBox1_TextChanged(object sender, EventArgs e)
        {
            if (!inhibitEvents)
            {
                inhibitEvents = true;
                textBox1_TextChanged();

                if (controllerEventDelegate_ != null)
                {
                    controllerEventDelegate_(currentOperation_, currentVariable_, false, false, isButtonLeftDown_, IsExternalWidget);
                }
                inhibitEvents = false;
            }
        }

        unsafe private void textBox2_TextChanged(object sender, EventArgs e)
        {
            if (!inhibitEvents)
            {
                inhibitEvents = true;
                textBox2_TextChanged();

                if (controllerEventDelegate_ != null)
                {
                    controllerEventDelegate_(currentOperation_, currentVariable_, false, false, isButtonLeftDown_, IsExternalWidget);
                }
                inhibitEvents = false;
            }
        }

        unsafe private void textBox3_TextChanged(object sender, EventArgs e)
        {
            if (!inhibitEvents)
            {
                inhibitEvents = true;
                textBox3_TextChanged();

                if (controllerEventDelegate_ != null)
                {
                    controllerEventDelegate_(currentOperation_, currentVariable_, false, false, isButtonLeftDown_, IsExternalWidget);
                }
                inhibitEvents = false;
            }
        }

        /// <summary>
        /// Numeric boxes follow the same pattern, so all nine editors report in the same way.
        /// </summary>
        unsafe private void numericUpDown1_ValueChanged(object sender, EventArgs e)
        {
            if (!inhibitEvents)
            {
                inhibitEvents = true;
                numericUpDown1_ValueChanged();

                if (controllerEventDelegate_ != null)
                {
                    controllerEventDelegate_(currentOperation_, currentVariable_, false, false, isButtonLeftDown_, IsExternalWidget);
                }
                inhibitEvents = false;
            }
        }

        unsafe private void numericUpDown2_ValueChanged(object sender, EventArgs e)
        {
            if (!inhibitEvents)
            {
                inhibitEvents = true;
                numericUpDown2_ValueChanged();

                if (controllerEventDelegate_ != null)
                {
                    controllerEventDelegate_(currentOperation_, currentVariable_, false, false, isButtonLeftDown_, IsExternalWidget);
                }
                inhibitEvents = false;
            }
        }

        unsafe private void numericUpDown3_ValueChanged(object sender, EventArgs e)
        {
            if (!inhibitEvents)
            {
                inhibitEvents = true;
                numericUpDown3_ValueChanged();

                if (controllerEventDelegate_ != null)
                {
                    controllerEventDelegate_(currentOperation_, currentVariable_, false, false, isButtonLeftDown_, IsExternalWidget);
                }
                inhibitEvents = false;
            }
        }

        /// <summary>
        /// Shared by all three track bars; only the left button is tracked, and the flag stays set
        /// until a left-button release arrives.
        /// </summary>
        private void trackBar_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                isButtonLeftDown_ = true;
            }
        }

        /// <summary>
        /// A release sends one more report with the button up, even without a scroll, so a listener
        /// always sees the end of a drag.
        /// </summary>
        unsafe private void trackBar_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                isButtonLeftDown_ = false;
                if (controllerEventDelegate_ != null)
                {
                    controllerEventDelegate_(currentOperation_, currentVariable_, false, false, isButtonLeftDown_, IsExternalWidget);
                }
            }
        }
        #endregion

        #region Fields

        private unsafe Viz.Engine *engine_;
        private int argumentIndex_;
        /// <summary>
        /// The catalogue node of the argument, which is also the key for reading and writing the
        /// colour on currentVariable_.
        /// </summary>
        private int argumentNode_;
        private Collection<IController> container_;
        private string argumentName_;
        private string variableIdentifier_;
        private parameterType argumentType_;
        private attributeValue argumentAttr_;
        private controllerState argumentState_;
        /// <summary>
        /// The variable the colour lives in; every Get and Set here goes through it together with
        /// argumentNode_.
        /// </summary>
        private unsafe Viz.AnyVariable *currentVariable_;
        private bool isProperty_;

        //mouse event handling
        private bool isButtonLeftDown_;

        //delegates for controller event
        public unsafe delegate void ControllerEventDelegate(Viz.Operation *operation, Viz.AnyVariable *modifiedVariable,
            [MarshalAs(UnmanagedType.U1)]bool updateControlsOnly, 
            [MarshalAs(UnmanagedType.U1)]bool updateMotherController,
            [MarshalAs(UnmanagedType.U1)]bool isMouseLeftButtonDown, 
            [MarshalAs(UnmanagedType.U1)]bool isExternalParameter);
        /// <summary>
        /// Public and set by the owner. While it is null, edits change only the widget and nothing
        /// is reported.
        /// </summary>
        public ControllerEventDelegate controllerEventDelegate_;
        /// <summary>
        /// Passed as the first argument of every report so the listener knows which operation
        /// changed.
        /// </summary>
        public unsafe Viz.Operation *currentOperation_;
        public bool isExternalWidget_;
        #endregion

        #region Construction and engine updates

        /// <summary>
        /// Stores where the argument lives, takes its name and style from the catalogue node,
        /// wires the widget's events and shows the engine's colour.
        /// </summary>
        public unsafe RgbController(Viz.Engine *engine, Viz.AnyVariable *variable, int argumentNode, int argumentIndex,
            int operationID, [MarshalAs(UnmanagedType.U1)]bool reset, [MarshalAs(UnmanagedType.U1)]bool isProperty)
        {
            // Fields are stored before the catalogue lookup and UpdateControl, both of which read
            // argumentNode_ and currentVariable_.
            engine_ = engine;
            currentVariable_ = variable;
            argumentNode_ = argumentNode;
            argumentIndex_ = argumentIndex;
            isProperty_ = isProperty;

            // Name, type and attributes are copied from the node once and are not read again from
            // the catalogue here, except the input flag in UpdateProperty.
            Viz.Node argument = Viz.Catalogue.Get(argumentNode);
            argumentName_ = argument.Name;
            base.Label = argument.Name;
            argumentType_ = argument.Type;
            argumentAttr_ = argument.Attributes;
            // SetState receives both the direction and the attributes.
            SetState(argument.IsInput, argument.Attributes);

            // Every editor is wired to its own handler, so a change in any of the nine editors is
            // caught.
            trackBar1.Scroll += new EventHandler(trackBar1_Scroll);
            trackBar2.Scroll += new EventHandler(trackBar2_Scroll);
            trackBar3.Scroll += new EventHandler(trackBar3_Scroll);
            textBox1.TextChanged += new EventHandler(textBox1_TextChanged);
            textBox2.TextChanged += new EventHandler(textBox2_TextChanged);
            textBox3.TextChanged += new EventHandler(textBox3_TextChanged);
            numericUpDown1.ValueChanged += new EventHandler(numericUpDown1_ValueChanged);
            numericUpDown2.ValueChanged += new EventHandler(numericUpDown2_ValueChanged);
            numericUpDown3.ValueChanged += new EventHandler(numericUpDown3_ValueChanged);
            // The three track bars share the mouse handlers, so pressing on any of them sets
            // isButtonLeftDown_.
            trackBar1.MouseDown += new MouseEventHandler(trackBar_MouseDown);
            trackBar2.MouseDown += new MouseEventHandler(trackBar_MouseDown);
            trackBar3.MouseDown += new MouseEventHandler(trackBar_MouseDown);
            trackBar1.MouseUp += new MouseEventHandler(trackBar_MouseUp);
            trackBar2.MouseUp += new MouseEventHandler(trackBar_MouseUp);
            trackBar3.MouseUp += new MouseEventHandler(trackBar_MouseUp);

            // Runs last, after the wiring. Because Value writes the editors under inhibitEvents,
            // the first display triggers no report, and the delegate is still null at this point
            // anyway.
            UpdateControl(false, false);
        }

        /// <summary>
        /// Engine to widget: shows the argument's colour. Value holds inhibitEvents while it
        /// writes the editors, so showing the engine's colour does not report it back.
        /// </summary>
        public virtual unsafe void UpdateControl([MarshalAs(UnmanagedType.U1)]bool isChildCall, [MarshalAs(UnmanagedType.U1)]bool isMouseLeftButtonDown)
        {
            // The engine value is cast to RgbPixel. Color.FromArgb with three channels gives an
            // opaque colour and throws if a channel is outside 0 to 255.
            Viz.RgbPixel pixel = (Viz.RgbPixel)Viz.AnyVariable.Get(currentVariable_, argumentNode_);
            Value = Color.FromArgb(pixel.r_, pixel.g_, pixel.b_);
        }

        /// <summary>
        /// Widget to engine: writes the colour into the argument. An output is the engine's to
        /// write, and an unchanged colour is not written again (a write marks the variable
        /// changed).
        /// </summary>
        public virtual unsafe void UpdateProperty()
        {
            // The engine's pixel is read first, both to compare with the shown colour and to serve
            // as the value that gets written back.
            Viz.RgbPixel pixel = (Viz.RgbPixel)Viz.AnyVariable.Get(currentVariable_, argumentNode_);
            // For example, if the engine holds (10, 20, 30) and the widget shows (10, 20, 31),
            // blue differs, so the pixel is written; an output node or an equal colour skips the
            // write.
            if (Viz.Catalogue.Get(argumentNode_).IsInput && (pixel.r_ != Value.R || pixel.g_ != Value.G || pixel.b_ != Value.B))
            {
                pixel.r_ = Value.R;
                pixel.g_ = Value.G;
                pixel.b_ = Value.B;
                // The three channels are copied from Value into the pixel, and the whole pixel is
                // written back under the same node.
                Viz.AnyVariable.Set(currentVariable_, argumentNode_, pixel);
            }
        }
        #endregion
    }
}
