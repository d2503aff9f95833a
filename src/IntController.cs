  using System.Windows.Forms;
  using System.Collections.ObjectModel;
  using Viz;

namespace obroRex
{
  /// <summary>
  /// Controller Class for the Intwidget class.
  /// </summary>
  class IntController : IntWidget, IController
  {
    /// <summary>
    /// The delegate object to handle events when the values are valid.
    /// </summary>
    unsafe public delegate void ControllerEventDelegate(Operation *operation,
      AnyVariable* modifiedVariable,
      bool updateControlsOnly,
      bool updateMotherController,
      bool isMouseLeftButtonDown,
      bool isExternalParameter);
    /// <summary>
    /// It is invoked after text changes and on left mouse up, with the operation, the variable and
    /// the mouse state. A null value disables reporting.
    /// </summary>
    public ControllerEventDelegate controllerEventDelegate_;

    /// <summary>
    /// Updates the child controls.
    /// </summary>
    public virtual void UpdateChildControl()
    {
      // No children are used for integer controllers.
    }

    /// <summary>
    /// Hides the current controller and its mother controller window if the state of the controller is editable.
    /// </summary>
    /// <param name="isChildCall">true if the call was delegated from a mother controller.</param>
    /// <returns>true for success and false for failure upon hiding the window.</returns>
    public virtual bool HideCtrl(bool isChildCall)
    {
      // Hiding always succeeds for this controller.
      return true;
    }

    /// <summary>
    /// Makes the integer controller visible.
    /// </summary>
    /// <param name="bringToFront">If true, the controller control will be in the foreground</param>
    public virtual void ShowCtrl(bool bringToFront)
    {
      // Nothing has to be done to show this controller.
    }

    /// <summary>
    /// Sets the mother window controller to be shared between all the linked controllers.
    /// </summary>
    /// <param name="motherController">Sets the window of the controllers mother controller.</param>
    public virtual void SetMotherController(IController motherController)
    {
      // There cannot be a mother for this controller.
    }

    public virtual void AddChild(IController controller)
    {
      // There cannot be any children for this controller.
    }

    public virtual void RemoveChild(IController controller)
    {
      // There cannot be any children for this controller.
    }

    /// <summary>
    /// Sets the possibility to use the window controller.
    /// </summary>
    /// <param name="isPossible">If true the controller can show its window via double clicking.</param>
    /// <returns>none.</returns>
    public virtual void SetWindowPossiblity(bool isPossible)
    {
      // It is never possible to show a window of this controller.
    }

    /// <summary>
    /// Gets a boolean if the controller is a property controller or not.
    /// </summary>
    public virtual bool IsProperty
    {
      get 
      { 
        return isProperty_; 
      }
    }

    /// <summary>
    /// Identifier for the variable.
    /// </summary>
    public virtual string VariableIdentifier
    {
      get
      {
        return this.variableIdentifier_;
      }
      set
      {
        this.variableIdentifier_ = value;
      }
    }

    /// <summary>
    /// Returns the raw value, including the int.MinValue and int.MaxValue sentinels.
    /// </summary>
    public int ControlValue
    {
      get
      {
        return this.Value;
      }
    }

    /// <summary>
    /// Sets the name of the controller and updates the window controller label.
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
        // The controller name is also shown as the control's label.
        Label = value;
      }
    }

    public virtual int ControllerNode
    {
      get
      {
        return this.argumentNode_;
      }
    }

    /// <summary>
    /// Getter and setter functions for a mother container list.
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

    /// <summary>
    /// Sets the current variable for referencing the variable in the engine.
    /// </summary>
    unsafe public virtual AnyVariable* CurrentVariable
    {
      get
      {
        return this.currentVariable_;
      }
      set
      {
        currentVariable_ = value;
      }
    }

    /// <summary>
    /// Sets and gets a boolean flag to know if the widget is already embedded or an external widget.
    /// </summary>
    public virtual bool IsExternalWidget
    {
      get
      {
        return this.isExternalWidget_;
      }
      set
      {
        this.isExternalWidget_ = value;
      }
    }


    /// <summary>
    /// Sets the current operation name for referencing the operation in the engine.
    /// </summary>
    unsafe public virtual Operation* CurrentOperation
    {
      get
      {
        return this.currentOperation_;
      }
      set
      {
        currentOperation_ = value;
      }
    }

    /// <summary>
    /// Accesses the manipulator controller for the rendering.
    /// </summary>
    public virtual IController Manipulator
    {
      get
      {
        // This controller never has a manipulator. Assignments are ignored.
        return null;
      }
      set
      {
        // There is no manipulator controller.
      }
    }

    public virtual IController MotherController
    {
      get
      {
        // There is no mother controller.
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
        this.argumentState_ = value;
      }
    }

    public virtual Control Control
    {
      get
      {
        // The controller is itself the control that is placed in the UI.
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
    /// event handler for the trackbar.
    /// </summary>
    void trackBar_Scroll(object sender, System.EventArgs e)
    {
      trackBar_Scroll();
    }

    /// <summary>
    /// Handles the integer control changed by text input.
    /// </summary>
    unsafe void textBox_TextChanged(object sender, System.EventArgs e)
    {
      // Reads this class's own executionMutex_, which hides the public one in IntWidget and starts
      // out false. When it is true, one change is swallowed without notification and the flag is
      // cleared.
      if (!executionMutex_)
      {
        textBox_TextChanged();
        if (controllerEventDelegate_ != null)
        {
          // Passes the current left-button state, so a text change made while the slider is being
          // dragged is reported as in progress.
          controllerEventDelegate_(currentOperation_, this.currentVariable_, false, false, isButtonLeftDown_, this.IsExternalWidget);
        }
      }
      else
      {
        // The swallowed event is neither parsed nor reported. Only the next change goes through.
        executionMutex_ = false;
      }
    }

    /// <summary>
    /// Event handler for the textbox field with touch-up events.
    /// </summary>
    void numericUpDown_ValueChanged(object sender, System.EventArgs e)
    {
      numericUpDown_ValueChanged();
    }

    /// <summary>
    /// Event handler for the mouse down event.
    /// </summary>
    void trackBar_MouseDown(object sender, MouseEventArgs e)
    {
      // Catch the mouse button state.
      if (e.Button == MouseButtons.Left)
      {
        // Set the mouse state to true.
        isButtonLeftDown_ = true;
      }
    }

    /// <summary>
    /// Event handler for the mouse button up events.
    /// </summary>
    unsafe void trackBar_MouseUp(object sender, MouseEventArgs e)
    {
      // Catch the mouse button state.
      if (e.Button == MouseButtons.Left)
      {
        // Reset mouse left button down to 'false'.
        this.isButtonLeftDown_ = false;

        // Call the update of the controller.
        if (controllerEventDelegate_ != null)
        {
          // Reports the final value after the drag ends, with the button state already reset to
          // false.
          controllerEventDelegate_(currentOperation_, this.currentVariable_, false,
            false, this.isButtonLeftDown_, this.IsExternalWidget);
        }
      }
    }

    // Local variable declarations.
    unsafe Viz.Engine *engine_;
    /// <summary>
    /// argumentIndex_ and engine_ are stored but never read. argumentNode_ is read through
    /// ControllerNode.
    /// </summary>
    int argumentIndex_, argumentNode_;
    Collection<IController> container_;
    bool isProperty_;
    string argumentName_;
    string variableIdentifier_;
    parameterType argumentType_;
    attributeValue argumentAttr_;
    controllerState argumentState_;
    unsafe AnyVariable *currentVariable_;

    // Some mutex flags for the asynchronously ocurring events.
    bool isButtonLeftDown_;
    /// <summary>
    /// This hides IntWidget.executionMutex_, so the constructor's assignment to the base field does
    /// not affect this flag.
    /// </summary>
    bool executionMutex_;

    /// <summary>
    /// Public together with currentOperation_, so this state can also be set without going through
    /// the properties.
    /// </summary>
    public bool isExternalWidget_;
    unsafe public Operation *currentOperation_;

    /// <summary>
    /// Stores where the argument lives, takes its name, style and range from the catalogue node,
    /// wires the widget's events and shows the engine's value.
    /// </summary>
    unsafe public IntController(Viz.Engine *engine, AnyVariable *variable, int argumentNode, int argumentIndex,
      int operationID, bool reset, bool isProperty)
    {
      engine_ = engine;
      currentVariable_ = variable;
      argumentNode_ = argumentNode;
      argumentIndex_ = argumentIndex;
      isProperty_ = isProperty;

      Node argument = Catalogue.Get(argumentNode);
      argumentName_ = argument.Name;
      Label = argument.Name;
      argumentType_ = argument.Type;
      argumentAttr_ = argument.Attributes;
      SetState(argument.IsInput, argument.Attributes);
      // Minimum first: the track bar's range is taken from it when Maximum is set.
      Minimum = (int)argument.Min;
      Maximum = (int)argument.Max;

      trackBar1.Scroll += new System.EventHandler(trackBar_Scroll);
      trackBar1.MouseDown += new MouseEventHandler(trackBar_MouseDown);
      trackBar1.MouseUp += new MouseEventHandler(trackBar_MouseUp);
      textBox1.TextChanged += new System.EventHandler(textBox_TextChanged);
      numericUpDown1.ValueChanged += new System.EventHandler(numericUpDown_ValueChanged);

      UpdateControl(false, false);
    }

    /// <summary>
    /// Engine to widget: shows the argument's value when it differs from the widget's, so text
    /// being typed (such as "-") that already stands for the engine's value is left alone. The
    /// text box changes only when the shown text does, and that one change is swallowed through
    /// executionMutex_, so showing the engine's value does not report it back as an edit.
    /// </summary>
    public virtual unsafe void UpdateControl(bool isChildCall, bool isMouseLeftButtonDown)
    {
      int value = System.Convert.ToInt32(AnyVariable.Get(currentVariable_, argumentNode_));
      if (value != Value)
      {
        string text = value == int.MinValue ? "Auto" : value == int.MaxValue ? "MaxInt" : value.ToString();
        if (text.CompareTo(textBox1.Text) != 0)
        {
          executionMutex_ = true;
        }
        Value = value;
      }
    }

    /// <summary>
    /// Widget to engine: writes the value into the argument. An output is the engine's to write,
    /// and an unchanged value is not written again (a write marks the variable changed).
    /// </summary>
    public virtual unsafe void UpdateProperty()
    {
      if (Catalogue.Get(argumentNode_).IsInput && System.Convert.ToInt32(AnyVariable.Get(currentVariable_, argumentNode_)) != Value)
      {
        AnyVariable.Set(currentVariable_, argumentNode_, Value);
      }
    }
  };
}
