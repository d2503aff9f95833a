using System;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using Viz;



namespace obroRex
{
	/// <summary>
	/// Floating-point editor for an engine parameter; text edits and slider releases are reported
	/// to the engine through controllerEventDelegate_.
	/// </summary>
	internal class FloatController : FloatWidget, IController
	{
        unsafe Engine * engine_;

		int argumentIndex_;
		int argumentNode_;
		Collection<IController> container_;
		string argumentName_;
		string variableIdentifier_;
		parameterType argumentType_;
		attributeValue argumentAttr_;
		controllerState argumentState_;
		unsafe AnyVariable * currentVariable_;
		bool isProperty_;
		bool isButtonLeftDown_;
		/// <summary>
		/// When set, the next text change is swallowed once and the flag is cleared, so one
		/// programmatic text update reaches no delegate.
		/// </summary>
		bool executionMutex_;

		public unsafe delegate void ControllerEventDelegate(Operation * operation, AnyVariable * modifiedVariable, bool updateControlsOnly,
		bool updateMotherController, bool isMouseLeftButtonDown, bool isExternalParameter);
		
		public ControllerEventDelegate controllerEventDelegate_;
		public unsafe Operation * currentOperation_;
		public bool isExternalWidget_;
		
		virtual public void UpdateChildControl()
		{
		}

		virtual public bool HideCtrl( bool isChildCall)
		{
			return true;
		}

		virtual public void ShowCtrl( bool bringToFront)
		{
		}
		virtual public void SetMotherController( IController motherController)
		{
		}

		virtual public void AddChild( IController controller)
		{
		}

		virtual public void RemoveChild( IController controller)
		{
		}
		virtual public void SetWindowPossiblity( bool isPossible)
		{
		}

		virtual public bool IsProperty
		{
				get{ return isProperty_; }
		}

		virtual public string VariableIdentifier
		{
				get{ return variableIdentifier_; }
				set{ variableIdentifier_ = value;}
		}

		virtual public string ControllerName
		{
				get{ return argumentName_; }
				set
				{
					argumentName_ = value;
					Label = value;
				}
		}

		virtual public int ControllerNode
		{
				get{ return argumentNode_; }
		}

		virtual public Collection<IController> ControllerContainer
		{
				get{ return container_; }
				set{ container_ = value;}
		}

		virtual public unsafe AnyVariable * CurrentVariable
		{
				get{ return currentVariable_; }
				set{ currentVariable_ = value;}
		}

		virtual public unsafe Operation * CurrentOperation
		{
				get{ return currentOperation_; }
				set{ currentOperation_ = value;}
		}

		virtual public bool IsExternalWidget
		{
				get{ return isExternalWidget_; }
				set{ isExternalWidget_ = value; }
		}

		virtual public IController Manipulator
		{
				get{	return null; }
				set{}
		}

		virtual public IController MotherController
		{
				get{	return null; }
		}

		virtual public attributeValue ControllerAttributes
		{
				get{ return argumentAttr_;}
		}

		virtual public parameterType ControllerType
		{
				get{ return argumentType_;}
		}

		virtual public controllerState ControllerState
		{
				get{ return argumentState_; }
				set{ argumentState_ = value;}
		}

		virtual public Control Control
		{
				get{ return this; }
		}

		virtual public bool IsStructure
		{
				get{ return false;}
		}

		/// <summary>
		/// Slider movement only updates the value and text; the engine is notified on mouse up, so
		/// a drag produces a single report.
		/// </summary>
		private void trackBar_Scroll(object sender, System.EventArgs e)
		{
			trackBar_Scroll();
		}

		/// <summary>
		/// Parses and clamps the text first so the value is current before the engine is notified.
		/// </summary>
		unsafe private void textBox_TextChanged(object sender, System.EventArgs e)
		{
		if(!executionMutex_)
		{
			textBox_TextChanged();
			
			if( controllerEventDelegate_ != null)
			{
				controllerEventDelegate_(currentOperation_, currentVariable_, false, false  , false, IsExternalWidget);
			}
		}
		else
		{
			executionMutex_ = false;
		}
	}

		/// <summary>
		/// Spin box changes update the value but do not call the delegate themselves.
		/// </summary>
		private void numericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			numericUpDown_ValueChanged();
		}

		private void trackBar_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if( e.Button == MouseButtons.Left)
			{
				isButtonLeftDown_ = true;
			}
		}

		/// <summary>
		/// The flag is cleared before the call, so the delegate always receives false for the left
		/// button state on release.
		/// </summary>
		unsafe private void trackBar_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if( e.Button == MouseButtons.Left)
			{
				isButtonLeftDown_ = false;
				if( controllerEventDelegate_ != null)
				{
					controllerEventDelegate_(currentOperation_, currentVariable_, false, false  , isButtonLeftDown_, IsExternalWidget);
				}
			}
		}

		/// <summary>
		/// Stores where the argument lives, takes its name, style and range from the catalogue
		/// node, wires the widget's events and shows the engine's value.
		/// </summary>
		public unsafe FloatController(Engine * engine, AnyVariable * variable, int argumentNode, int argumentIndex,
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
			Minimum = argument.Min;
			Maximum = argument.Max;

			trackBar1.Scroll += new System.EventHandler(trackBar_Scroll);
			trackBar1.MouseDown += new System.Windows.Forms.MouseEventHandler(trackBar_MouseDown);
			trackBar1.MouseUp += new System.Windows.Forms.MouseEventHandler(trackBar_MouseUp);
			textBox1.TextChanged += new System.EventHandler(textBox_TextChanged);
			numericUpDown1.ValueChanged += new System.EventHandler(numericUpDown_ValueChanged);

			UpdateControl(false, false);
		}

		/// <summary>
		/// Engine to widget: shows the argument's value when it differs from the widget's, so text
		/// being typed (such as "1.") that already stands for the engine's value is left alone.
		/// The text box changes only when the shown text does, and that one change is swallowed
		/// through executionMutex_, so showing the engine's value does not report it back.
		/// </summary>
		virtual public unsafe void UpdateControl( bool isChildCall, bool isMouseLeftButtonDown)
		{
			double value = Convert.ToDouble(AnyVariable.Get(currentVariable_, argumentNode_));
			if (value != Value)
			{
				if (value.ToString("0.###").CompareTo(textBox1.Text) != 0)
				{
					executionMutex_ = true;
				}
				Value = value;
			}
		}

		/// <summary>
		/// Widget to engine: writes the value into the argument. An output is the engine's to
		/// write, and an unchanged value is not written again (a write marks the variable changed).
		/// </summary>
		virtual public unsafe void UpdateProperty()
		{
			if (Catalogue.Get(argumentNode_).IsInput && Convert.ToDouble(AnyVariable.Get(currentVariable_, argumentNode_)) != Value)
			{
				AnyVariable.Set(currentVariable_, argumentNode_, Value);
			}
		}
	}
}
