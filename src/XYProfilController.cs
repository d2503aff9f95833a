/*
 * Shows a 2D point argument of an engine variable in an XY widget and keeps it in step with the
 * engine, as the anchor at the start of a profile segment. UpdateControl reads the point into
 * anchorX_/anchorY_ and the widget, and UpdateProperty writes widget edits back; text edits are
 * also reported through controllerEventDelegate_. executionMutex_ and updateFromWidget_ together
 * stop the widget's own text events and the engine refresh from feeding into each other. Once a
 * manipulator is set, choosing a mother controller attaches this controller to the mother's image
 * and lets ResetLocation lay the manipulator's profile segment when needed.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using Viz;


namespace obroRex
{
    internal class XYProfilController : XYWidget, IController
    {        
    #region protected               

    protected unsafe Engine* engine_;        
    protected int argumentIndex_, argumentNode_;
    protected Collection<IController> container_;
    protected unsafe AnyVariable* currentVariable_;
    protected string argumentName_, variableIdentifier_;
    protected parameterType argumentType_;
    protected attributeValue argumentAttr_;
    protected controllerState argumentState_;    
    protected IController manipulatorController_;
    protected IController motherController_;
    protected DraggingHandles direction_;
    protected string operationName_;
    /// <summary>
    /// The engine's point as last read by UpdateControl; UpdateProperty and ResetLocation compare
    /// against it.
    /// </summary>
    protected double anchorX_ , anchorY_ ;
    /// <summary>
    /// Set by a text edit so that the next UpdateControl keeps the widget's text; it is cleared at
    /// the end of UpdateControl, so only one refresh is skipped.
    /// </summary>
    protected bool updateFromWidget_ = false;    

#endregion


    /// <summary>
    /// Raised after a user text edit with the current operation and variable, false for the three
    /// update and mouse flags, and IsExternalWidget.
    /// </summary>
    public XYProfilController.ControllerEventDelegate controllerEventDelegate_;
    public bool isExternalWidget_ = false;
    public unsafe Operation* currentOperation_;

#region && PUBLIC members  
        
        public unsafe delegate void ControllerEventDelegate(Operation* operation, AnyVariable* modifiedVariable, Boolean updateControlsOnly, bool updateMotherController, bool isMouseLeftButtonDown, bool isExternalParameter);

        public virtual bool HideCtrl(bool isChildCall)
        {
            // Only states below eLocked let the controller hide; at eLocked or above nothing is
            // changed and false is returned.
            if ( argumentState_ < controllerState.eLocked )
            {          
                // Detaches from the mother first, so the mother then hides (as a child call) and
                // refreshes without this controller.
                if( this.motherController_ != null ) 
                    motherController_.RemoveChild(this);      
          
                if( motherController_ != null ) 
                {
                    motherController_.HideCtrl(true);
                    motherController_.UpdateControl(true, false);
                }
            
                return true;
            }                 
            return false;
        }

        public virtual void ShowCtrl(bool bringToFront)
        {
            // Unlike HideCtrl, there is no state check: the controller re-attaches to the mother,
            // which is shown and refreshed.
            if( this.motherController_ != null ) 
              motherController_.AddChild(this);      
          
            if( motherController_ != null ) 
            {
                motherController_.ShowCtrl(false);
                motherController_.UpdateControl(true, false);
            }

        }

        public virtual string VariableIdentifier
        {
           get { return this.variableIdentifier_;  }
           set { this.variableIdentifier_ = value; }
        }

        public virtual void SetMotherController(IController motherController)
        {          
           // A new mother is taken only when a manipulator is already set, because ResetLocation
           // reads the manipulator's profile; without one, motherController_ stays as it was.
           if( motherController_ != motherController )
           {
             if( manipulatorController_ != null )  
             {
              motherController_ = motherController;      
              ResetLocation();      
            }
          }          
        }        

        public virtual string ControllerName
        {
          get{ return this.argumentName_; }
          set{ this.argumentName_ = value;
               this.Label = value; //for profile controller, name and lable are synonyms.
             }
        }

        public virtual int ControllerNode
        {
          get{ return this.argumentNode_; }          
        }

        public virtual Collection<IController> ControllerContainer
        {
          get{ return this.container_; }
          set{ this.container_ = value; }
        }

        public virtual unsafe AnyVariable * CurrentVariable
        {
          get{ return this.currentVariable_; }
          set{ currentVariable_ = value;      }
        }

        /// <summary>
        /// This controller holds no children, so AddChild and RemoveChild do nothing.
        /// </summary>
        public virtual void AddChild(IController controller)
        {       
        }

        public virtual void RemoveChild(IController controller)
        {            
        }

        /// <summary>
        /// Only stores the manipulator and does not reposition anything. ResetLocation casts it to
        /// ProfileController, so that is the type it must hold before a mother is set.
        /// </summary>
        public void SetManipulatorController(IController profileController)
        {
         if( this.manipulatorController_ != profileController )
         {
            this.manipulatorController_ = profileController;
            
         }
        }
        

        public virtual bool IsExternalWidget
        {
          get{ return this.isExternalWidget_; }
          set{ this.isExternalWidget_ = value; }
        }

        public virtual unsafe Operation* CurrentOperation
        {
          get{ return this.currentOperation_; }
          set{ this.currentOperation_ = value; }
        }        

        public virtual IController Manipulator
        {
           get{ return this.manipulatorController_;}
           set{ SetManipulatorController(value);}
        }

        public virtual IController MotherController
        {
           get{ return this.motherController_; }           
        }

        public virtual attributeValue ControllerAttributes
        {
          get{ return this.argumentAttr_; }
        }

        public virtual parameterType ControllerType
        {
          get{ return this.argumentType_; }
        }

        public virtual controllerState ControllerState
        {
          get{ return this.argumentState_; }          
          set{ this.argumentState_ = value; }
        }

        public virtual Control Control
        {
         // The widget itself is the WinForms control.
         get{ return this; }
        }

        public virtual void SetWindowPossiblity(bool isPossible)
        {
        }

        public virtual bool IsProperty
        {
          get{ return false; }
        }

        public virtual bool IsStructure
        {
          get{ return false; }
        }

        public unsafe void textBox_TextChanged(Object sender, EventArgs e)
        {            
            // A set executionMutex_ marks a text change made by UpdateControl: it is consumed here
            // and nothing is reported. Otherwise the edit came from the user, and it is handled by
            // the widget and then reported.
            if (!executionMutex_)
            {
                updateFromWidget_ = true;
                textBox_TextChanged();
                if (controllerEventDelegate_ != null)
                    controllerEventDelegate_(currentOperation_, currentVariable_, false, false, false, IsExternalWidget);
            }
            else                        
                executionMutex_ = false;
            
        }

        public  void numericUpDown_ValueChanged(Object sender, EventArgs e)
        {
            // Spinner changes go only to the widget's own handler; they neither set
            // updateFromWidget_ nor raise controllerEventDelegate_.
            numericUpDown_ValueChanged();
        }

#endregion
#region && construction and engine updates

        /// <summary>
        /// Stores where the argument lives, takes its name and style from the catalogue node,
        /// wires the widget's events and shows the engine's point.
        /// </summary>
        public unsafe XYProfilController(Engine* engine, AnyVariable* variable, int argumentNode, int argumentIndex, int operationID, bool reset)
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

            // Handlers are attached before the first UpdateControl, so the text changes of that
            // initial fill reach textBox_TextChanged and are absorbed by executionMutex_ rather
            // than reported as edits.
            textBox1.TextChanged += new EventHandler(textBox_TextChanged);
            textBox2.TextChanged += new EventHandler(textBox_TextChanged);
            numericUpDown1.ValueChanged += new EventHandler(numericUpDown_ValueChanged);
            numericUpDown2.ValueChanged += new EventHandler(numericUpDown_ValueChanged);

            UpdateControl(false, false);
        }

        /// <summary>
        /// Engine to widget: shows the anchor (anchorX_, anchorY_), unless the widget has just
        /// reported it (updateFromWidget_: it may be text still being typed). Each text box whose
        /// text changes raises one change event, which executionMutex_ swallows.
        /// </summary>
        public virtual unsafe void UpdateControl(bool isChildCall, bool isMouseLeftButtonDown)
        {
            Point2D point = (Point2D)AnyVariable.Get(currentVariable_, argumentNode_);
            anchorX_ = point.x_;
            anchorY_ = point.y_;
            Point2D shown = Value;
            // Example: the engine holds (3,4) and the widget shows (1,4). The x text "1" differs
            // from "3", so the mutex is set and the first assignment's event clears it. The y text
            // already reads "4", so the mutex stays false and the second assignment changes no
            // text.
            if (!updateFromWidget_ && (point.x_ != shown.x_ || point.y_ != shown.y_))
            {
                // x is written first with the old y, so each Value assignment changes at most one
                // text box and the single mutex flag covers it.
                shown.x_ = point.x_;
                executionMutex_ = point.x_.ToString("0.###").CompareTo(textBox1.Text) != 0;
                Value = shown;
                executionMutex_ = point.y_.ToString("0.###").CompareTo(textBox2.Text) != 0;
                Value = point;
            }
            updateFromWidget_ = false;
        }

        /// <summary>
        /// Widget to engine: writes the anchor into the argument when it changed; the run moves the
        /// segment's start there.
        /// </summary>
        public virtual unsafe void UpdateProperty()
        {
            // Writes only when the widget differs from the last value read, so an unchanged widget
            // does not rewrite the argument.
            if (anchorX_ != Value.x_ || anchorY_ != Value.y_)
                AnyVariable.Set(currentVariable_, argumentNode_, Value);
        }

        /// <summary>
        /// Marks the anchor on the mother controller's image (the segment's start handle, which
        /// drags it, lies on it).
        /// </summary>
        public virtual unsafe void UpdateChildControl()
        {
            Point2D point = (Point2D)AnyVariable.Get(currentVariable_, argumentNode_);
            // The mother's control must be an ImageForm; the point is drawn straight into the
            // bitmap shown in its pictureBox2.
            Point2D.Draw(&point, false, (System.Drawing.Bitmap)((ImageForm)motherController_.Control).pictureBox2.Image);
        }

        /// <summary>
        /// After the mother changes, the anchor is marked on its image; when the manipulator's
        /// segment was never laid, or the anchor lies off the image, the segment is laid across the
        /// image's middle, half its width long, and the anchor put on its start.
        /// </summary>
        public unsafe void ResetLocation()
        {
            // Attaching happens before any early return, so the anchor is tied to the new mother
            // even when the segment is kept.
            motherController_.AddChild(this);

            Image* image = AnyVariable.GetImage(motherController_.CurrentVariable);
            // The manipulator must be a ProfileController; SetMotherController calls this only
            // once a manipulator is set.
            Profile* profile = ((ProfileController)manipulatorController_).Profile;
            // Returns early when the image is empty (width 0), or when the segment already has a
            // line and the anchor is left of and above the image's far edges. Otherwise the
            // segment is laid anew.
            if (image->width_ == 0 || (Profile.Line(profile).Length != 0 && anchorX_ < image->width_ && anchorY_ < image->height_))
                return;
            Point2D start, end;
            // Example for a 640x480 image: start (160,240) and end (480,240), a horizontal segment
            // centred on the image and half its width long.
            start.x_ = image->width_ / 4;
            start.y_ = end.y_ = image->height_ / 2;
            end.x_ = start.x_ + image->width_ / 2;
            Profile.Set(profile, &start, &end);
            // The anchor argument is set to the new start, and UpdateControl then reloads
            // anchorX_/anchorY_ and the widget from it.
            AnyVariable.Set(currentVariable_, argumentNode_, start);
            UpdateControl(false, false);
        }

#endregion
    }//class XYProfilController ends
}//namespace obroRex ends
