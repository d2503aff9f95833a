namespace obroRex
{
  using System.Windows.Forms;
  using System.Collections.ObjectModel;
  using Viz;

  /// <summary>
  /// Controller Class for the Intwidget class.
  /// </summary>
  partial class IntPathController : IntWidget, IController
  {
    // Local variable declarations.
    unsafe protected Engine *engine_;
    /// <summary>
    /// These fields mirror IntController, but manipulator and mother controllers are stored here.
    /// </summary>
    protected int argumentIndex_;
    protected int argumentNode_;
    protected Collection<IController> container_;
    protected string argumentName_;
    protected string variableIdentifier_;
    protected parameterType argumentType_;
    protected attributeValue argumentAttr_;
    protected controllerState argumentState_;
    unsafe protected AnyVariable *currentVariable_;
    protected IController manipulatorController_;
    protected IController motherController_;
    /// <summary>
    /// currentSite_ and currentIsAboveStatus_ are never read.
    /// </summary>
    unsafe protected Site *currentSite_;
    protected bool currentIsAboveStatus_;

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
    /// A null value disables change reporting.
    /// </summary>
    public ControllerEventDelegate controllerEventDelegate_;
    public bool isExternalWidget_;
    unsafe public Operation *currentOperation_;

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

    }

    public virtual void AddChild(IController controller)
    {
      // There cannot be children.
    }

    public virtual void RemoveChild(IController controller)
    {
      // There cannot be children.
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
        // A path controller is never a property controller.
        return false; 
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
    unsafe public virtual Operation *CurrentOperation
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
        return manipulatorController_;
      }
      set
      {
        SetManipulatorController(value);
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
        this.argumentState_ = value;
      }
    }

    public virtual System.Windows.Forms.Control Control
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
      // Handle textbox update
      textBox_TextChanged();

      // Upate operation if available.
      if (controllerEventDelegate_ != null)
      {
        // Every text change is reported, with no gate, including the first change after
        // construction. The mouse button flag is always reported as false.
        controllerEventDelegate_(currentOperation_, this.currentVariable_, false, false, false, this.IsExternalWidget);
      }
    }

    /// <summary>
    /// Event handler for the textbox field with touch-up events.
    /// </summary>
    void numericUpDown_ValueChanged(object sender, System.EventArgs e)
    {
      // Up-down changes go through the Value setter, which updates the text box when the text
      // differs and so triggers the report above.
      numericUpDown_ValueChanged();
    }

    /// <summary>
    /// Stores where the argument lives and wires the widget's events; the name, range, style and
    /// value come from the engine in UpdateControl.
    /// </summary>
    unsafe public IntPathController(Engine *engine, AnyVariable *variable, int argumentNode, int argumentIndex,
      int operationID, bool reset)
    {
      engine_ = engine;
      currentVariable_ = variable;
      argumentNode_ = argumentNode;
      argumentIndex_ = argumentIndex;

      trackBar1.Scroll += new System.EventHandler(trackBar_Scroll);
      textBox1.TextChanged += new System.EventHandler(textBox_TextChanged);
      numericUpDown1.ValueChanged += new System.EventHandler(numericUpDown_ValueChanged);
    }

    /// <summary>
    /// Engine to widget: shows the argument's name, range and style (taken from the catalogue node
    /// the first time) and its value when it differs from the widget's.
    /// </summary>
    public virtual unsafe void UpdateControl(bool isChildCall, bool isMouseLeftButtonDown)
    {
      if (argumentName_ == null)
      {
        Node argument = Catalogue.Get(argumentNode_);
        argumentName_ = argument.Name;
        Label = argument.Name;
        argumentType_ = argument.Type;
        argumentAttr_ = argument.Attributes;
        SetState(argument.IsInput, argument.Attributes);
        // Minimum first: the track bar's range is taken from it when Maximum is set.
        Minimum = (int)argument.Min;
        Maximum = (int)argument.Max;
      }
      int value = System.Convert.ToInt32(AnyVariable.Get(currentVariable_, argumentNode_));
      if (value != Value)
      {
        Value = value;
      }
    }

    /// <summary>
    /// Widget to engine: writes the value into the argument when it changed (a write marks the
    /// variable changed).
    /// </summary>
    public virtual unsafe void UpdateProperty()
    {
      if (System.Convert.ToInt32(AnyVariable.Get(currentVariable_, argumentNode_)) != Value)
      {
        AnyVariable.Set(currentVariable_, argumentNode_, Value);
      }
    }

    /// <summary>
    /// Sets the mother window controller and places the position on the manipulator's path: the
    /// path it runs along is drawn on the same image.
    /// </summary>
    /// <param name="motherController">Sets the window of the controllers mother controller.</param>
    public virtual void SetMotherController(IController motherController)
    {
      // Without a manipulator there is no path to place the position on, and the call has no
      // effect.
      if (motherController_ != motherController && manipulatorController_ != null)
      {
        motherController_ = motherController;
        manipulatorController_.SetMotherController(motherController);
      }
    }

    /// <summary>
    /// Sets the path manipulator controller whose path the position runs along.
    /// </summary>
    /// <param name="pathController">The manipulator controller to use.</param>
    public void SetManipulatorController(IController pathController)
    {
      if (manipulatorController_ != pathController)
      {
        manipulatorController_ = pathController;
      }
    }
  };
}
