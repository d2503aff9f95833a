using System;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using Viz;


namespace obroRex
{
	/// <summary>
	/// Radio-button or list editor for an enumerated engine parameter; every selection change is
	/// reported through controllerEventDelegate_, and in mixed mode a "Custom" entry enables the
	/// numeric box for a free value.
	/// </summary>
	internal class EnumController : RadioButtonGroupWidget, IController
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
        bool customEvent_;

		public unsafe delegate void ControllerEventDelegate(Operation * operation, AnyVariable * modifiedVariable, bool updateControlsOnly,
		bool updateMotherController, bool isMouseLeftButtonDown, bool isExternalParameter);
		
		public ControllerEventDelegate controllerEventDelegate_;
		public unsafe Operation * currentOperation_;
		public bool isExternalWidget_;
		
		public EnumController()
		{
		}

		virtual public void UpdateChildControl()
		{
		}

		/// <summary>
		/// Always reports success; this controller has no hide logic of its own.
		/// </summary>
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
				// Keeps the visible label in step with the controller name.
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

		/// <summary>
		/// No manipulator or mother controller is kept; the getters always return null and the
		/// setter ignores its value.
		/// </summary>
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



		unsafe private void numericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			if( controllerEventDelegate_ != null)
			{
				controllerEventDelegate_(currentOperation_, currentVariable_, false, false  , false, IsExternalWidget);
			}
		}

		/// <summary>
		/// In mixed mode the "Custom" tag decides whether the numeric box is editable; the engine
		/// is notified on every selection change either way.
		/// </summary>
		unsafe private void listView1_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(isMixed_)
			{
				if(GetItemTag().CompareTo("Custom") == 0)
				{
					customEvent_ = true;			 
					numericUpDown.Enabled = true;
				}
				else
				{
					customEvent_ = false;
					numericUpDown.Enabled = false;
				}
			}
			
			if(controllerEventDelegate_ != null)
			{
				controllerEventDelegate_(currentOperation_, currentVariable_, false, false  , false, IsExternalWidget);
			}
		}
		unsafe private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
		{
			ComboBox cmb = (ComboBox)sender;

			if(isMixed_)
			{
				// Assumes tags_ is index-aligned with the combo box items, so SelectedIndex must
				// be valid (not -1) when this fires.
				if(((string)tags_[cmb.SelectedIndex]).CompareTo("Custom") == 0)
				{
					customEvent_ = true;			 
					numericUpDown.Enabled = true;
				}
				else
				{
					customEvent_ = false;
					numericUpDown.Enabled = false;
				}
			}

			if(controllerEventDelegate_ != null)
			{
				controllerEventDelegate_(currentOperation_, currentVariable_, false, false  , false, IsExternalWidget);
			}
		}

		/// <summary>
		/// Fires for both the button being checked and the one being unchecked; only the checked
		/// one is acted on, so the engine hears one event per selection.
		/// </summary>
		unsafe private void radioButton_CheckedChanged(object sender, EventArgs e)
		{
			RadioButton rdbButton = (RadioButton)sender;

			if(rdbButton.Checked)
			{
				// In mixed mode the last radio button is taken to be the "Custom" entry, and it is
				// kept mutually exclusive with the others by hand.
				if(isMixed_)
				{
					if(((string)rdbButton.Tag).CompareTo("Custom") == 0)
					{
						customEvent_ = true;			 
						numericUpDown.Enabled = true;
						//uncheck everything else
						for(int i = 0; i < radioButtons_.Count-1; i++)
							radioButtons_[i].Checked = false;
					}
					else
					{
						customEvent_ = false;
						numericUpDown.Enabled = false;			
						//setting the last entry to false
						radioButtons_[radioButtons_.Count-1].Checked = false;
					}
				}

				if(controllerEventDelegate_ != null)
				{
					controllerEventDelegate_(currentOperation_, currentVariable_, false, false , false, IsExternalWidget);
				}
			}
		}

		/// <summary>
		/// Stores where the argument lives, takes its name and style from the catalogue node, adds
		/// its items (and the "Custom" entry in mixed style), wires the widget's events and shows
		/// the engine's choice.
		/// </summary>
		public unsafe EnumController(Engine * engine, AnyVariable * variable, int argumentNode, int argumentIndex,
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
			isMixed_ = (argument.Attributes & attributeValue.ATTR_STYLE_MIXED) != 0;
			SetState(argument.IsInput, argument.Attributes);

			checkedChanged_ = new CheckedChanged(radioButton_CheckedChanged);
			listView1.SelectedIndexChanged += new EventHandler(listView1_SelectedIndexChanged);
			comboBox1.SelectedIndexChanged += new EventHandler(comboBox1_SelectedIndexChanged);

			// An output shows its value in a label only: it gets no items.
			if(argument.IsInput)
			{
				for(int i = 0; i < argument.Items.Length; i++)
					AddItem(argument.Items[i], argument.Items[i]);
				if(isMixed_)
				{
					AddCustomItem();
					numericUpDown.ValueChanged += new EventHandler(numericUpDown_ValueChanged);
				}
				CreateItemGroup();
				AddMenuHandler();
				SelectItemFromTag(Convert.ToString(AnyVariable.Get(currentVariable_, argumentNode_)));
			}

			UpdateControl(false, false);
		}

		/// <summary>
		/// The tag of the selected item, or null while none is selected.
		/// </summary>
		private string SelectedItemTag()
		{
			if((argumentAttr_ & attributeValue.ATTR_STYLE_VIEWER) != 0)
				return listView1.SelectedItems.Count == 0 ? null : GetItemTag();
			if((argumentAttr_ & attributeValue.ATTR_STYLE_SCANNER) != 0)
				return comboBox1.SelectedIndex < 0 ? null : GetItemTag();
			return GetItemTag();
		}

		/// <summary>
		/// Engine to widget: selects the engine's item, or "Custom" with its value when the value
		/// is none of the items. The selection is changed only when it differs, and the delegate
		/// is taken off meanwhile, so showing the engine's choice does not report it back. While
		/// nothing is selected (a list view between the old item's deselection and the new one's
		/// selection) the selection is left to the user.
		/// </summary>
		virtual public unsafe void UpdateControl( bool isChildCall, bool isMouseLeftButtonDown)
		{
			Node argument = Catalogue.Get(argumentNode_);
			string value = Convert.ToString(AnyVariable.Get(currentVariable_, argumentNode_));

			if(!argument.IsInput)
			{
				label1.Text = value;
				return;
			}

			ControllerEventDelegate controllerEventDelegate = controllerEventDelegate_;
			controllerEventDelegate_ = null;
			try
			{
				bool isCustom = Array.IndexOf(argument.Items, value) < 0;
				string selected = SelectedItemTag();
				if(selected != null && (isCustom ? selected != "Custom" : selected != value))
					SelectItemFromTag(value);
				if(isCustom && numericUpDown != null && numericUpDown.Value != Convert.ToDecimal(value))
					numericUpDown.Value = Convert.ToDecimal(value);
			}
			finally
			{
				controllerEventDelegate_ = controllerEventDelegate;
			}
		}

		/// <summary>
		/// Widget to engine: writes the selected item, or the custom value, into the argument. An
		/// output is the engine's to write, and an unchanged choice is not written again (a write
		/// marks the variable changed). A list view reports the old item's deselection before the
		/// new item's selection: in between nothing is selected, and nothing is written.
		/// </summary>
		virtual public unsafe void UpdateProperty()
		{
			string value = customEvent_ ? Convert.ToInt32(numericUpDown.Value).ToString() : SelectedItemTag();
			if(value != null && Catalogue.Get(argumentNode_).IsInput && value != Convert.ToString(AnyVariable.Get(currentVariable_, argumentNode_)))
			{
				AnyVariable.Set(currentVariable_, argumentNode_, value);
			}
		}
	}
}
