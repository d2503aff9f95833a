/*
 * Binds an integer widget (track bar, text box and up-down box) to one integer argument of an
 * engine variable, found through its catalogue node. The constructor takes the label, range and
 * state from the node and shows the engine's value. After that, UpdateControl carries the value
 * from engine to widget and UpdateProperty carries it from widget to engine. Edits in the text box
 * are announced through controllerEventDelegate_, except the change UpdateControl itself causes,
 * which executionMutex_ marks to be swallowed. Assigning a different manipulator copies the
 * argument's value onto that ProfileController's band thickness.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using mToolset;
using Viz;

namespace obroRex
{
    internal partial class IntThicknessProfilController : IntWidget, IController
    {
        /// <summary>
        /// Callback through which the controller announces an edit; each bool is marshalled with
        /// UnmanagedType.U1, so it crosses to unmanaged code as a single byte.
        /// </summary>
        public unsafe delegate void ControllerEventDelegate(Operation* operation, AnyVariable* modifiedVariable,
                                                            [MarshalAs(UnmanagedType.U1)] bool updateControlsOnly,
                                                            [MarshalAs(UnmanagedType.U1)] bool updateMotherController,
                                                            [MarshalAs(UnmanagedType.U1)] bool isMouseLeftButtonDown,
                                                            [MarshalAs(UnmanagedType.U1)] bool isExternalParameter);


        protected unsafe Engine* engine_;
        protected int argumentIndex_;
        /// <summary>
        /// argumentNode_ selects the catalogue node and also addresses the value inside
        /// currentVariable_ on every read and write.
        /// </summary>
        protected int argumentNode_;
        protected Collection<IController> container_;
        protected string argumentName_;
        protected string variableIdentifier_;
        protected parameterType argumentType_;
        protected attributeValue argumentAttr_;
        protected controllerState argumentState_;
        protected unsafe AnyVariable* currentVariable_;

        protected IController motherController_, manipulatorController_;
        /// <summary>
        /// Last thickness read from the engine, by UpdateControl or ResetProfileThickness;
        /// UpdateControl compares it with the widget's Value.
        /// </summary>
        protected int profileThickness_;
        protected DraggingHandles isRow_;
        protected string operationName_;
        protected int profileHeight_, profileWidth_;

        /// <summary>
        /// May be null; the widget then still keeps its edits, and UpdateProperty can write them.
        /// </summary>
        public ControllerEventDelegate controllerEventDelegate_;

        public unsafe Operation* currentOperation_;

        public bool isExternalWidget_;
        /// <summary>
        /// UpdateControl sets this just before it changes the displayed number; the next text box
        /// change event clears it and is not reported.
        /// </summary>
        protected bool executionMutex_;

        public virtual void UpdateChildControl() { }
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool HideCtrl([MarshalAs(UnmanagedType.U1)] bool isChildCall) { return true; }
        public virtual void ShowCtrl([MarshalAs(UnmanagedType.U1)] bool bringToFront) { }
        public virtual void SetMotherController(IController motherController) { }
        public virtual void AddChild(IController controller) { }
        public virtual void RemoveChild(IController controller) { }

        public void SetManipulatorController(IController profileController)
        {
            // Only a different controller triggers the reset, so assigning the same manipulator
            // again leaves its band as it is.
            if (manipulatorController_ != profileController)
            {
                manipulatorController_ = profileController;
                // The manipulator must be a ProfileController, because ResetProfileThickness casts
                // it to one; any other IController throws InvalidCastException there.
                ResetProfileThickness();
            }
        }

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

        public virtual bool IsExternalWidget
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return isExternalWidget_; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { isExternalWidget_ = value; }
        }

        public virtual unsafe Operation* CurrentOperation
        {
            get { return currentOperation_; }
            set { currentOperation_ = value; }
        }

        /// <summary>
        /// The setter goes through SetManipulatorController, so assigning the property also updates
        /// the band.
        /// </summary>
        public virtual IController Manipulator { get { return manipulatorController_; } set { SetManipulatorController(value); } }

        public virtual IController MotherController { get { return motherController_; } }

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
        /// The track bar and up-down handlers only forward to the parameterless overloads; of the
        /// three widget events, only the text box change calls controllerEventDelegate_.
        /// </summary>
        private void trackBar_Scroll(object sender, EventArgs e)
        {
            trackBar_Scroll();
        }

        private unsafe void textBox_TextChanged(object sender, EventArgs e)
        {
            // A change raised by UpdateControl finds the flag set: the flag is cleared, and
            // neither the widget's own handler nor the delegate runs, so showing the engine's
            // value is not sent back as an edit.
            if (!executionMutex_)
            {
                textBox_TextChanged();

                if (controllerEventDelegate_ != null)
                    controllerEventDelegate_(currentOperation_, currentVariable_, false, false, false, IsExternalWidget);
            }
            else
                executionMutex_ = false;
        }

        private void numericUpDown_ValueChanged(object sender, EventArgs e)
        {
            numericUpDown_ValueChanged();
        }

        /// <summary>
        /// Stores where the argument lives, takes its name, style and range from the catalogue
        /// node, wires the widget's events and shows the engine's value.
        /// </summary>
        public unsafe IntThicknessProfilController(Engine* engine, AnyVariable* variable, int argumentNode, int argumentIndex,
                                                   int operationID, [MarshalAs(UnmanagedType.U1)] bool reset)
        {
            engine_ = engine;
            currentVariable_ = variable;
            argumentNode_ = argumentNode;
            argumentIndex_ = argumentIndex;

            Node argument = Catalogue.Get(argumentNode);
            argumentName_ = argument.Name;
            Label = argument.Name;
            argumentType_ = argument.Type;
            argumentAttr_ = argument.Attributes;
            // State is decided from whether the argument is an input and from its attributes,
            // before any value is shown.
            SetState(argument.IsInput, argument.Attributes);
            Minimum = (int)argument.Min;
            Maximum = (int)argument.Max;

            // The events are wired before the first UpdateControl, so the text change that shows
            // the initial value already goes through the executionMutex_ check.
            trackBar1.Scroll += new EventHandler(trackBar_Scroll);
            textBox1.TextChanged += new EventHandler(textBox_TextChanged);
            numericUpDown1.ValueChanged += new EventHandler(numericUpDown_ValueChanged);

            UpdateControl(false, false);
        }

        /// <summary>
        /// Engine to widget: shows the thickness when it differs from the widget's; the text box
        /// change that follows is swallowed through executionMutex_, so it is not reported back.
        /// </summary>
        public virtual unsafe void UpdateControl([MarshalAs(UnmanagedType.U1)] bool isChildCall, [MarshalAs(UnmanagedType.U1)] bool isMouseLeftButtonDown)
        {
            // Convert.ToInt32 turns a null into 0 and rounds a double to the nearest integer, with
            // halves going to the even neighbour, so 2.5 shows as 2 and 3.5 as 4.
            profileThickness_ = Convert.ToInt32(AnyVariable.Get(currentVariable_, argumentNode_));
            if (profileThickness_ != Value)
            {
                // The flag is raised only when the text will really change, e.g. thickness 5
                // against the text "4". When the text is already "5", no change event follows, and
                // a raised flag would then swallow the user's next real edit.
                if (profileThickness_.ToString().CompareTo(textBox1.Text) != 0)
                    executionMutex_ = true;
                Value = profileThickness_;
            }
        }

        /// <summary>
        /// Widget to engine: writes the thickness into the argument when it changed.
        /// </summary>
        public virtual unsafe void UpdateProperty()
        {
            // Comparing first skips the write when the engine already holds the widget's number,
            // e.g. when both are 7.
            if (Convert.ToInt32(AnyVariable.Get(currentVariable_, argumentNode_)) != Value)
                AnyVariable.Set(currentVariable_, argumentNode_, Value);
        }

        /// <summary>
        /// The new manipulator's band takes the argument's thickness, so its segment is drawn as
        /// thick as the next run measures it.
        /// </summary>
        public unsafe void ResetProfileThickness()
        {
            profileThickness_ = Convert.ToInt32(AnyVariable.Get(currentVariable_, argumentNode_));
            // The value is read fresh from the engine, not taken from the widget, so an edit that
            // UpdateProperty has not yet written does not reach the band.
            Profile.Band(((ProfileController)manipulatorController_).Profile).Thickness = profileThickness_;
        }
    }
}
