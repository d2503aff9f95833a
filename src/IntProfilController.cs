namespace obroRex
{
  using System;
  using System.Windows.Forms;
  using System.Collections.ObjectModel;
  using Viz;

  /// <summary>
  /// Controller Class for the Intwidget class.
  /// </summary>
  partial class IntProfilController : IntWidget, IController
  {
    // Controller event delegate.
    unsafe public delegate void ControllerEventDelegate(Operation *operation,
      AnyVariable* modifiedVariable,
      bool updateControlsOnly,
      bool updateMotherController,
      bool isMouseLeftButtonDown,
      bool isExternalParameter);

    // Local variable declarations.
    unsafe protected Engine *engine_;
    /// <summary>
    /// These fields match IntPathController. The profile-specific state is added at the end of the
    /// list.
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
    protected int profileValue_;
    protected DraggingHandles direction_;
    /// <summary>
    /// operationName_, direction_ and thickness are never read.
    /// </summary>
    protected string operationName_;
    protected bool thickness;
    /// <summary>
    /// This hides IntWidget.executionMutex_, so the constructor's assignment to the base field does
    /// not affect this flag.
    /// </summary>
    bool executionMutex_;

    // Controller event handler.
    public ControllerEventDelegate controllerEventDelegate_;
    public bool isExternalWidget_;
    unsafe public Operation *currentOperation_;

    /// <summary>
    /// Hides the current controller and its mother controller window if the state of the controller is editable.
    /// </summary>
    /// <param name="isChildCall">true if the call was delegated from a mother controller.</param>
    /// <returns>true for success and false for failure upon hiding the window.</returns>
    public virtual bool HideCtrl(bool isChildCall)
    {
      // Only states ordered below Editable may hide. Editable and higher states refuse and return
      // false.
      if (argumentState_ < controllerState.Editable)
      {
        if (motherController_ != null)
        {
          // The order matters: the controller is detached from its mother first, then the mother
          // is hidden as a child call, then the mother's controls are refreshed.
          motherController_.RemoveChild(this);
          motherController_.HideCtrl(true);
          motherController_.UpdateControl(true, false);
        }
        // Hiding succeeds even without a mother controller.
        return true;
      }
      else
      {
        return false;
      }
    }

    /// <summary>
    /// Makes the integer controller visible.
    /// </summary>
    /// <param name="bringToFront">If true, the controller control will be in the foreground</param>
    public virtual void ShowCtrl(bool bringToFront)
    {
      if (motherController_ != null)
      {
        // This mirrors HideCtrl. The controller registers as a child, the mother is shown without
        // being brought to the front, and the mother is then refreshed.
        motherController_.AddChild(this);
          motherController_.ShowCtrl(false);
          motherController_.UpdateControl(true, false);
      }
    }

    /// <summary>
    /// Sets the mother window controller to be shared between all the linked controllers.
    /// </summary>
    /// <param name="motherController">Sets the window of the controllers mother controller.</param>
    public virtual void SetMotherController(IController motherController)
    {
      // The mother is only replaced once a manipulator exists. Without one, the call has no effect
      // at all.
      if (motherController_ != motherController && manipulatorController_ != null)
      {
        motherController_ = motherController;
        ResetProfilePosition();
      }
    }

    public virtual void AddChild(IController controller)
    {
      // Nothing happens here since the things are never called.
    }

    public virtual void RemoveChild(IController controller)
    {
      // Nothing happens here since the things are never called.
    }

    /// <summary>
    /// Sets the controller of the profile line manipulator controller.
    /// </summary>
    /// <param name="profileController">The manipulator controller to use.</param>
    public void SetManipulatorController(IController profileController)
    {
      if (manipulatorController_ != profileController)
      {
        // Assigning the same manipulator again does nothing.
        manipulatorController_ = profileController;
      }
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
      // Reads this class's own executionMutex_, which starts out false. When it is true, one
      // change is swallowed without notification and the flag is cleared.
      if (!executionMutex_)
      {
        textBox_TextChanged();
        if (controllerEventDelegate_ != null)
        {
          // The mouse button flag is always reported as false.
          controllerEventDelegate_(currentOperation_, currentVariable_, false, false, false, this.IsExternalWidget);
        }
      }
      else
      {
        executionMutex_ = false;
      }
    }

    /// <summary>
    /// Event handler for the textbox field with touch-up events.
    /// </summary>
    void numericUpDown_ValueChanged(object sender, System.EventArgs e)
    {
      // The profile controller wires no mouse handlers, so no drag state is reported.
      numericUpDown_ValueChanged();
    }

    /// <summary>
    /// Stores where the argument lives, takes its name, style and range from the catalogue node,
    /// wires the widget's events and shows the engine's value.
    /// </summary>
    unsafe public IntProfilController(Engine *engine, AnyVariable *variable, int argumentNode, int argumentIndex,
      int operationID, bool reset)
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
      SetState(argument.IsInput, argument.Attributes);
      Minimum = (int)argument.Min;
      Maximum = (int)argument.Max;

      trackBar1.Scroll += new System.EventHandler(trackBar_Scroll);
      textBox1.TextChanged += new System.EventHandler(textBox_TextChanged);
      numericUpDown1.ValueChanged += new System.EventHandler(numericUpDown_ValueChanged);

      UpdateControl(false, false);
    }

    /// <summary>
    /// Engine to widget: shows the position when it differs from the widget's; the text box
    /// change that follows is swallowed through executionMutex_, so it is not reported back.
    /// </summary>
    public virtual unsafe void UpdateControl(bool isChildCall, bool isMouseLeftButtonDown)
    {
      profileValue_ = System.Convert.ToInt32(AnyVariable.Get(currentVariable_, argumentNode_));
      if (profileValue_ != Value)
      {
        if (profileValue_.ToString().CompareTo(textBox1.Text) != 0)
        {
          executionMutex_ = true;
        }
        Value = profileValue_;
      }
    }

    /// <summary>
    /// Widget to engine: writes the position into the argument when it changed.
    /// </summary>
    public virtual unsafe void UpdateProperty()
    {
      if (System.Convert.ToInt32(AnyVariable.Get(currentVariable_, argumentNode_)) != Value)
      {
        AnyVariable.Set(currentVariable_, argumentNode_, Value);
      }
    }

    /// <summary>
    /// Marks the position on the manipulator's segment, on the mother controller's image: a
    /// cross on the sample (the last one for a position past the segment's end).
    /// </summary>
    public virtual unsafe void UpdateChildControl()
    {
      Profile* profile = ((ProfileController)manipulatorController_).Profile;
      int last = Profile.Line(profile).Profile.Length - 1;
      int position = System.Convert.ToInt32(AnyVariable.Get(currentVariable_, argumentNode_));
      System.Drawing.PointF at = Profile.At(profile, System.Math.Max(0, System.Math.Min(position, last)));
      Point2D point;
      point.x_ = at.X;
      point.y_ = at.Y;
      Point2D.Draw(&point, false, (System.Drawing.Bitmap)((ImageForm)motherController_.Control).pictureBox2.Image);
    }

    /// <summary>
    /// After the mother changes, the position is marked on its image from now on.
    /// </summary>
    public void ResetProfilePosition()
    {
      motherController_.AddChild(this);
    }
  };
}
