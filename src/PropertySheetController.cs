using System;

using System.Drawing;
using System.Windows.Forms;
using System.Media;
using System.Collections.ObjectModel;


namespace obroRex
{
	partial class PropertySheetController : OperationForm,  IController
	{
		unsafe protected Viz.Engine*    engine_;
		protected int                    argumentIndex_;
		protected int                    argumentNode_;
		protected Collection<IController> container_;
		protected string                 argumentName_;
		protected string                 variableIdentifier_;
		protected parameterType          argumentType_;
		protected attributeValue         argumentAttr_;
		protected controllerState        argumentState_;
		protected Form                   parentForm_;
		protected IController            motherController_;
		unsafe protected Viz.AnyVariable*      currentVariable_;
		protected bool                   isDisplayed_;
		protected CommandPanel           propertySheet_;
		protected HelpWidget             helpPageNodeWidget_;
		protected menuType               menuType_;
		protected RadioButtonGroupWidget subRadioButtonMenu_;
		protected TabGroupWidget         subTabMenu_;
		protected int                    numberPages_;
		protected Collection<IController> propertyControllers_;
		public unsafe delegate void  ControllerEventDelegate(Viz.Operation* operation, Viz.AnyVariable* modifiedVariable, bool updateControlsOnly, bool updateMotherController, bool isMouseLeftButtonDown, bool isExternalParameter);
		unsafe public ControllerEventDelegate          controllerEventDelegate_;
		public CheckBox             viewFilled_;
		public CheckBox             viewAll_;
		public CheckBox             viewEndpoints_;
		public CheckBox             viewScores_;
		public CheckBox             viewContrasts_;
		public Button               ToggleSymbologies_;



		protected void AddControlFromExternalController(string controllerName,string targetPageName)
		{
			int propertiesIndex;

			for(propertiesIndex = 0 ; propertiesIndex < propertyControllers_.Count ; propertiesIndex ++ )
			{
				// Only the named controller's control is added; an empty name (the path sheet's)
				// adds every external control.
				if ( controllerName.Length != 0 && propertyControllers_[propertiesIndex].ControllerName != controllerName )
					continue;
				// With a single page every external control goes on it; otherwise they are added
				// only when the selected page name equals targetPageName, so controls for other
				// pages are skipped until their page is shown.
				if ( numberPages_ == 1 )
				{
					AddPropertyExternalControl(propertyControllers_[propertiesIndex].Control,false);
				} else 
					if (GetSelectedPageName(menuType_).CompareTo(targetPageName) == 0)
				{
					AddPropertyExternalControl(propertyControllers_[propertiesIndex].Control, false);
				}

			}
		}

		protected void AddPropertyController(IController controller)
		{
			propertySheet_.InsertController(controller);
		}

		/// <summary>
		/// Builds the command panel, then places the help widget (if any) ahead of the user
		/// controls group, either inside the tab group or directly on the form. Layout stays
		/// suspended while adding so the form lays out once.
		/// </summary>
		protected unsafe void BuildPage()
		{
			propertySheet_.BuildCommandPanel();
			if (menuType_ == menuType.SubMenuTabs )
			{
				SuspendOperationLayout();
				subTabMenu_.SuspendTabGroupLayout();
				if ( helpPageNodeWidget_ != null)
				{
					subTabMenu_.AddControl(helpPageNodeWidget_);
				}
				subTabMenu_.AddControl(propertySheet_.GetUserControlsGroup());
				subTabMenu_.ResumeTabGroupLayout();
				subTabMenu_.UpdateTabControl();
				// The panel's layout is resumed here as well as the operation layout.
				tableLayoutPanel1.ResumeLayout();
				ResumeOperationLayout();
			}
			else
			{
				SuspendOperationLayout();
				if ( helpPageNodeWidget_ != null)
				{
					AddControl(helpPageNodeWidget_);
				}
				AddControl(propertySheet_.GetUserControlsGroup());
				tableLayoutPanel1.ResumeLayout();
				ResumeOperationLayout();
			
			}
		}

		protected void SetColSpan(System.Windows.Forms.Control control,int columnCount)
		{
			propertySheet_.SetColSpan( control, columnCount);
		}

		protected unsafe void AddPropertyExternalControl(System.Windows.Forms.Control control,bool autoSizeRow)
		{
			propertySheet_.InsertExternalControl(control);
		}

		protected void UpdateProperties()
		{
			int s;
			int p;

			// Local controllers are read before external ones, so a value pushed by an external
			// controller is taken last.
			for(s = 0 ; s < propertySheet_.localControllers_.Count ; s ++ )
			{
					propertySheet_.localControllers_[s].UpdateProperty();
			}

			for(p = 0 ; p < propertyControllers_.Count ; p ++ )
			{
					propertyControllers_[p].UpdateProperty();
			}
		}

		protected unsafe void UpdateControls(bool isMouseLeftButtonDown, bool isChildCall)
		{
			int s;
			int p;

			for(s = 0 ; s < propertySheet_.localControllers_.Count ; s ++ )
			{
					propertySheet_.localControllers_[s].UpdateControl(isChildCall, isMouseLeftButtonDown);
			}

			for(p = 0 ; p < propertyControllers_.Count ; p ++ )
			{
					propertyControllers_[p].UpdateControl(isChildCall, isMouseLeftButtonDown);
			}

		}
		
		/// <summary>
		/// Radio buttons are created only for more than one page; with zero or one page
		/// subRadioButtonMenu_ stays null. Tabs are always created, even for a single page.
		/// </summary>
		protected void  CreateSubMenu(Collection<int> propertyPageNodes)
		{
			switch (menuType_)
			{
				case	menuType.SubMenu :
                    if (propertyPageNodes.Count > 1)
						{
							subRadioButtonMenu_ = new RadioButtonGroupWidget();
							FillSubMenu(propertyPageNodes);
							AddControl(subRadioButtonMenu_);
							subRadioButtonMenu_.AddMenuHandler();
					}
					break;
				case 	menuType.SubMenuTabs :
					{
						subTabMenu_ = new TabGroupWidget();
						FillSubMenu(propertyPageNodes);
						AddControl(subTabMenu_);
					}
					break;
				default:
					break;
			}
		}

		protected void AddPage(string pageName)
		{
			switch(menuType_)
			{
			case menuType.SubMenu:
				// The new radio item is added and then its group is rebuilt, so each call regroups
				// all items.
				subRadioButtonMenu_.AddItem(pageName,-1 );
				subRadioButtonMenu_.CreateItemGroup();
				break;
			case menuType.SubMenuTabs:
				subTabMenu_ .AddPage(pageName,-1);
				break;
			default:
				break;
			}
		}

		protected void ResetTabControl()
		{
			if( subTabMenu_ != null )
			{
				subTabMenu_.SuspendTabGroupLayout();
				subTabMenu_.ClearTabControl();
				subTabMenu_.ResumeTabGroupLayout();
			}
		}

		/// <summary>
		/// The controller is given this sheet's list as its container before it is appended, so it
		/// can find its siblings.
		/// </summary>
		public void InsertExternalController(IController controller)
		{
			controller.ControllerContainer = propertyControllers_;
			propertyControllers_.Add(controller);
		}

		/// <summary>
		/// The delegate always receives CurrentOperation and currentVariable_, not the arguments
		/// passed in.
		/// </summary>
		unsafe public void DispatchEvent(Viz.Operation* operation, Viz.AnyVariable* modifiedVariable, bool updateControlsOnly, bool updateMotherController, bool isMouseLeftButtonDown, bool isExternalParameter)
		{  
			if ( controllerEventDelegate_ != null )
				controllerEventDelegate_(CurrentOperation, currentVariable_, updateControlsOnly, updateMotherController, isMouseLeftButtonDown, isExternalParameter);
		}
		public virtual Collection<int> GetPropertyPageNodes()
		{
			return null;
		}	


		public virtual void UpdateControl(bool isChildCall, bool isMouseLeftButtonDown)
		{
			UpdateControls(isMouseLeftButtonDown, isChildCall);
			if (menuType_ == menuType.SubMenuTabs )
			{
				subTabMenu_.UpdateTabControl();
			}
		}
		
		public virtual void UpdateProperty()
		{
			UpdateProperties();
		}


		public virtual void UpdateChildControl()
		{
			int p;

			for (p = 0; p < propertyControllers_.Count; p++)
			{
				propertyControllers_[p].UpdateChildControl();
			}
		}

		/// <summary>
		/// Children are asked first; the first child that refuses stops the walk and this window
		/// stays. A window whose state is below PinedWindow is hidden, and stays a child of the MDI
		/// parent (on Mono, a hidden child taken from its parent comes back as a visible top-level
		/// window); pinned windows are never hidden here.
		/// </summary>
		public virtual bool HideCtrl(bool isChildCall)
		{
			int p;

			for(p = 0 ; p < propertyControllers_.Count ; p ++ )
			{
					if (propertyControllers_[p].HideCtrl(isChildCall)== false)
						return false;
			}

				if ( argumentState_ < controllerState.PinedWindow )
				{
	                    Hide();
						return true;
				}
				return false;
		}

		public virtual void ShowCtrl(bool bringToFront)
		{

			int p;

			for(p = 0 ; p < propertyControllers_.Count ; p ++ )
			{
					propertyControllers_[p].ShowCtrl(bringToFront);
			}
			 
			
			if ( bringToFront )
				BringToFront();

			// The first image marks an open window, the second a pinned one.
			if ( argumentState_ <= controllerState.openned)
				pictureBox1.Image = imageList1.Images[0];
			else
				pictureBox1.Image = imageList1.Images[1];

			pictureBox1.Show();
			// After the first display the position is fixed to Manual, so reopening keeps where
			// the user left the window.
			if ( isDisplayed_ )
			{
				StartPosition = FormStartPosition.Manual;
			}

			// The MDI parent is attached just before showing, for a window that never had it.
			if (!Visible ) 
			{
				MdiParent = parentForm_;
				Show();
			}

			isDisplayed_  = true;
			
		}


		public virtual void SetMotherController(IController motherController)
		{
			int p;
			motherController_ = motherController;
			for(p = 0 ; p < propertyControllers_.Count ; p ++ )
			{
					propertyControllers_[p].SetMotherController(motherController);
			}
		}
		
		public virtual void AddChild(IController controller)
		{
			int p;
			for(p = 0 ; p < propertyControllers_.Count ; p ++ )
			{
					propertyControllers_[p].AddChild(controller);
			}
		}

		public virtual void RemoveChild(IController controller)
		{
			int p;
			for(p = 0 ; p < propertyControllers_.Count ; p ++ )
			{
					propertyControllers_[p].RemoveChild(controller);
			}
		}

		public virtual void SetWindowPossiblity(bool isPossible)
		{
			int p;
			for(p = 0 ; p < propertyControllers_.Count ; p ++ )
			{
					propertyControllers_[p].SetWindowPossiblity(isPossible);
			}
		}
		


		public virtual bool IsProperty
		{
			get
			{
				return false;
			}
		}


		public virtual string VariableIdentifier
		{
			get
			{
				return variableIdentifier_;
			}

			set
			{
				variableIdentifier_ = value;
				Text = value;
			}
		}
		
		public virtual string ControllerName
		{
			get
			{
				return argumentName_;
			}

			set
			{
				argumentName_ = value;
			}
		}

		public virtual int ControllerNode
		{
			get
			{
				return argumentNode_;
			}
		}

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

		unsafe public virtual Viz.AnyVariable* CurrentVariable
		{
			get
			{
				return currentVariable_;
			}

			set
			{
				// Setting the variable, operation, external flag or state cascades to external
				// controllers and, except for state, also to the panel's local controllers.
				int p;
				currentVariable_ = value;
			
				for(p = 0 ; p < propertyControllers_.Count ; p ++ )
					{
						propertyControllers_[p].CurrentVariable = value;
					}
				
				for(p = 0 ; p < propertySheet_.localControllers_.Count ; p ++ )
					{
						propertySheet_.localControllers_[p].CurrentVariable = value;
					}
			}
		}

		unsafe public virtual Viz.Operation* CurrentOperation
		{
			get
			{
				return currentOperation_;
			}
			set
			{
				int p;
				currentOperation_ = value;
			
				for(p = 0 ; p < propertyControllers_.Count ; p ++ )
					{
						propertyControllers_[p].CurrentOperation = value;
					}
				
				for(p = 0 ; p < propertySheet_.localControllers_.Count ; p ++ )
					{
						propertySheet_.localControllers_[p].CurrentOperation = value;
					}
				
			}
		}
		public bool isExternalWidget_;
		public virtual bool IsExternalWidget
		{
			get
			{
				return isExternalWidget_;
			}
			set
			{
			    isExternalWidget_ = value;
				int p;
			
				for(p = 0 ; p < propertyControllers_.Count ; p ++ )
					{
						propertyControllers_[p].IsExternalWidget = value;
					}
				
				for(p = 0 ; p < propertySheet_.localControllers_.Count ; p ++ )
					{
						propertySheet_.localControllers_[p].IsExternalWidget = value;
					}
				
			}
		}


		public unsafe Viz.Operation* currentOperation_;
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

		public void SuspendImageLayout()
		{
			parentForm_.SuspendLayout();
			SuspendOperationLayout();
		}


		public void ResumeImageLayout()
		{
			ResumeOperationLayout();
			parentForm_.ResumeLayout();
		}


		/// <summary>
		/// Orders MDI children so the parameter window is on top, the parameters panel below it,
		/// and pinned windows below those, with MainListForm children at the bottom. It runs only
		/// while visible and active, unless forced.
		/// </summary>
		public void SetFormOrder(bool forceActivation)
		{
			int k,l;
			Form parametersPanel = null;			
			Form parameterWindow = null;
			
			
			if ( Visible && ( isActiveForm_ || forceActivation ))
			{				
				for (k = 0; k < MdiParent.MdiChildren.Length; k++) 
				{
					// Exact type match, so subclasses of OperationForm (including this one) are
					// not taken as the parameter window; the contextual help form is excluded by
					// name. If several match, the last one wins.
					if ( MdiParent.MdiChildren[k].GetType().Equals(typeof(OperationForm) ))
					{
						if ( MdiParent.MdiChildren[k].Name.CompareTo("OperationContextualHelpForm") != 0 )
							parameterWindow = MdiParent.MdiChildren[k];
					} 
					else if ( MdiParent.MdiChildren[k].GetType().Equals(typeof(ParametersPanel) ))
						parametersPanel = MdiParent.MdiChildren[k];				
				}

				
				if (argumentState_ > controllerState.openned)
				{
					// The Tag marks this window's state for other sheets scanning the children;
					// a child without a Tag counts as unpinned.
					Tag = "Pined";
					if ( parameterWindow != null && parametersPanel != null )
					{
						ZOrder.SetZOrderTop(parameterWindow);
						ZOrder.SetZOrder(parametersPanel, parameterWindow);
						ZOrder.SetZOrder(this, parametersPanel);
					}					
					else if ( parameterWindow != null )
					{
						ZOrder.SetZOrderTop(parameterWindow);
						ZOrder.SetZOrder(this, parameterWindow);
					}
					else if ( parametersPanel != null )
					{
						ZOrder.SetZOrderTop(parametersPanel);
						ZOrder.SetZOrder(this, parametersPanel);
					}
					
					// Each other pinned window is placed under the previous one, giving a chain
					// that starts at this window.
					Form lastForm = this;

					for (k = 0; k < MdiParent.MdiChildren.Length; k++) 
					{
						if ( string.Compare((string)MdiParent.MdiChildren[k].Tag, "Pined") == 0 )
						{
							if ( MdiParent.MdiChildren[k] != this )
							{
								ZOrder.SetZOrder(MdiParent.MdiChildren[k], lastForm);
								lastForm = MdiParent.MdiChildren[k];
							}
						}

					}					

				}
				else
				{
					Tag = "UnPined";
					// Unpinned windows are not moved themselves; only the pinned chain is
					// restacked below the top parameter form.
					if ( parameterWindow != null || parametersPanel != null )
					{
						Form topForm = null;
						if ( parameterWindow != null )
						{
							if ( parametersPanel != null )
							{
								ZOrder.SetZOrderTop(parameterWindow);
								ZOrder.SetZOrder(parametersPanel, parameterWindow);
								topForm = parametersPanel;
							}
							else
							{
								ZOrder.SetZOrderTop(parameterWindow);
								topForm = parameterWindow;
							}				
						}
						else if ( parametersPanel != null )
						{
							ZOrder.SetZOrderTop(parametersPanel);
							topForm = parametersPanel;
						}

						for (l = 0; l < MdiParent.MdiChildren.Length; l++) 
						{
							if ( string.Compare((string)MdiParent.MdiChildren[l].Tag, "Pined") == 0 )
							{
								ZOrder.SetZOrder(MdiParent.MdiChildren[l], topForm);
								topForm = MdiParent.MdiChildren[l];
							}
						}

					}
				}
				
				for (k = 0; k < MdiParent.MdiChildren.Length; k++) 
				{
					if ( MdiParent.MdiChildren[k].GetType().Equals(typeof(MainListForm) ))
					{
						ZOrder.SetZOrderBottom( MdiParent.MdiChildren[k]);
					}
				}
			}


		}

		public void  PropertySheetController_ResizeEnd(object  sender, System.EventArgs e)
		{ 
			SetFormOrder(false);
		}
		
		
		public void  PropertySheetController_Paint(object  sender,System.Windows.Forms.PaintEventArgs e)
		{ 
			SetFormOrder(false);
		}
		
			
		 
		public void  PropertySheetController_Activated(object  sender, System.EventArgs e)
		{
			isActiveForm_ = true;
			SetFormOrder(false);
		}
		 
		
		
		public void  PropertySheetController_Deactivate(object  sender, System.EventArgs e)
		{ 
			isActiveForm_ = false;
		}


		public virtual controllerState ControllerState
		{
			get
			{
				return argumentState_;
			}
		
			set
			{
				int p;
                argumentState_ = value;
			
				for(p = 0 ; p < propertyControllers_.Count ; p ++ )
					{
						propertyControllers_[p].ControllerState = value;
					}
			
				// Without an MDI parent there is no sibling list to reorder.
				if ( MdiParent != null )
					SetFormOrder(true);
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
				return true;
			}
		}


 		public bool SelectPage(string pageName, menuType type)
		{
			switch( type)
			{
				case menuType.SubMenu:
					if ( subRadioButtonMenu_ != null)
						return subRadioButtonMenu_.SelectItem(pageName);
					else return true;
				case menuType.SubMenuTabs:
					// The tab branch has no null check: subTabMenu_ must exist when type is
					// SubMenuTabs.
					return subTabMenu_.SelectPage(pageName);
				default:
					return true;
			}
		}

		public bool SelectPage(int index, menuType type)
		{
			switch( type)
			{
				case menuType.SubMenu:
					if ( subRadioButtonMenu_ != null)
						subRadioButtonMenu_.SelectItemFromIndex(index);
						return true;
				case menuType.SubMenuTabs:
					return subTabMenu_.SelectPage(index);
				default:
					return true;
			}
		}

		public string GetSelectedPageName(menuType type)
		{
			switch( type)
			{
				case menuType.SubMenu:
					if (subRadioButtonMenu_ != null)
					{
						return subRadioButtonMenu_.GetSelectedItemName();
					}
					else return "";
				case menuType.SubMenuTabs:
					return subTabMenu_.GetSelectedPageName();
				default:
					return "";
			}
		}

		public int GetSelectedPageIndex(menuType type)
		{
			switch( type)
			{
				case menuType.SubMenu:
					int index = 0;
					if ( subRadioButtonMenu_ == null )
						index = ~index;
					else
						index = subRadioButtonMenu_.GetSelectedIdx();
						return index;
				case menuType.SubMenuTabs:
					return subTabMenu_.GetSelectedPageIndex();
				default:
					return -1; // There is no menu
			}
		}


		/// <summary>
		/// How a sheet offers its pages: radio buttons (SubMenu) or tabs (SubMenuTabs). param_ and
		/// TABSUBMENU_MENU are the tabs; labelMenu, type_, RIGHT_MENU and GEOMETRYPROPERTYSHEET
		/// show no menu and are 0, the value of a sheet that never sets its type.
		/// </summary>
		public enum menuType
		{
			labelMenu = 0,
			type_ = 0,
			RIGHT_MENU = 0,
			GEOMETRYPROPERTYSHEET = 0,
			SubMenu = 1,
			SubMenuTabs = 2,
			param_ = SubMenuTabs,
			TABSUBMENU_MENU = SubMenuTabs
		}

		/// <summary>
		/// Page nodes registered for sheets that have no page class of their own; each page class
		/// keeps its own list behind its own AddNode.
		/// </summary>
		static private Collection<int> sheetPageNodes_ = new Collection<int>();

		public static void AddNode(int node)
		{
			sheetPageNodes_.Add(node);
		}

		/// <summary>
		/// Where the tool argument's operation lies and whether its values are reset: handed on to
		/// each property controller.
		/// </summary>
		protected int                    operationID_;
		protected bool                   reset_;

		/// <summary>
		/// Stores where the tool argument lives and creates the sheet's controller lists first, so
		/// the cascading properties can be set right away. The pages are built by the subclass.
		/// </summary>
		unsafe public PropertySheetController(Form parentForm, Viz.Engine* engine, Viz.AnyVariable* variable, int argumentNode, int argumentIndex, int operationID, bool reset)
		{
			propertyControllers_ = new Collection<IController>();
			propertySheet_ = new CommandPanel();

			parentForm_ = parentForm;
			engine_ = engine;
			currentVariable_ = variable;
			argumentNode_ = argumentNode;
			argumentIndex_ = argumentIndex;
			operationID_ = operationID;
			reset_ = reset;
			isDisplayed_ = false;

			Viz.Node argument = Viz.Catalogue.Get(argumentNode);
			argumentName_ = argument.Name;
			argumentType_ = argument.Type;
			argumentAttr_ = argument.Attributes;

			Name = "PropertySheetController";
			Location = new Point(230, 270);

			ResizeEnd += new EventHandler(PropertySheetController_ResizeEnd);
			Paint += new PaintEventHandler(PropertySheetController_Paint);
			Activated += new EventHandler(PropertySheetController_Activated);
			Deactivate += new EventHandler(PropertySheetController_Deactivate);
			pictureBox1.Click += new EventHandler(pictureBox1_Click);
		}

		/// <summary>
		/// The pin icon: pins the open sheet (it then stays when its operation is left, in the
		/// parameters panel, its properties still editable) or unpins the pinned one, and shows
		/// the icon of the new state.
		/// </summary>
		public void pictureBox1_Click(object sender, System.EventArgs e)
		{
			if ( argumentState_ < controllerState.PinedWindow )
				ControllerState = controllerState.PinedWindow;
			else
				ControllerState = controllerState.openned;
			ParametersPanel.PinAction(this, this);

			if ( argumentState_ <= controllerState.openned)
				pictureBox1.Image = imageList1.Images[0];
			else
				pictureBox1.Image = imageList1.Images[1];
		}

		/// <summary>
		/// Adds to the page one controller for each property the catalogue lists under node, made
		/// by the mapping the operation form uses and bound to the tool's variable. Each reports
		/// through the sheet's DispatchEvent, the page class's own when it declares one. A page
		/// that is no catalogue node (tagged -1, such as a plot page) has no property.
		/// </summary>
		protected unsafe void AddProperties(int node)
		{
			if ( node < 0 )
				return;

			int[] propertyNodes = Viz.Catalogue.GetChildren(node);
			for (int index = 0 ; index < propertyNodes.Length ; index ++ )
			{
				IController controller = ControllerFactory.CreateController(parentForm_, engine_, currentVariable_, propertyNodes[index], index, operationID_, reset_, true);
				controller.CurrentOperation = CurrentOperation;
				controller.IsExternalWidget = IsExternalWidget;
				ControllerFactory.SetEventDelegate(controller, this, "DispatchEvent");
				AddPropertyController(controller);
			}
		}

		/// <summary>
		/// Shows the page's help (helpPageNodeWidget_) while help is on: the legend of node, or
		/// title for a page that is no catalogue node.
		/// </summary>
		protected void SetPageTitle(int node, string title)
		{
			if ( MainForm.IsHelp )
				helpPageNodeWidget_ = new HelpWidget(node < 0 ? title : Viz.Catalogue.Get(node).Legend, 12, FontStyle.Regular);
			else
				helpPageNodeWidget_ = null;
		}

		/// <summary>
		/// Removes the current page's controls and controllers before another page is built: the
		/// tab group's page, or every control of the form but its radio menu (the page's help, its
		/// user controls and what the page class added after them), leaves, and a new, empty
		/// command panel takes the page's controllers.
		/// </summary>
		protected void ResetPage()
		{
			int c;

			if (menuType_ == menuType.SubMenuTabs )
			{
				ResetTabControl();
			}
			else
			{
				SuspendOperationLayout();
				for(c = tableLayoutPanel1.Controls.Count - 1 ; c >= 0 ; c -- )
				{
					if ( tableLayoutPanel1.Controls[c] != subRadioButtonMenu_ )
						RemoveControl(tableLayoutPanel1.Controls[c]);
				}
				ResumeOperationLayout();
			}
			helpPageNodeWidget_ = null;
			propertySheet_ = new CommandPanel();
		}

		/// <summary>
		/// Adds one radio item or tab per page node, named after the node in the catalogue and
		/// tagged with it.
		/// </summary>
		protected void FillSubMenu(Collection<int> propertyPageNodes)
		{
			int p;

			switch (menuType_)
			{
				case menuType.SubMenu:
					for(p = 0 ; p < propertyPageNodes.Count ; p ++ )
					{
						subRadioButtonMenu_.AddItem(Viz.Catalogue.Get(propertyPageNodes[p]).Name, propertyPageNodes[p]);
					}
					subRadioButtonMenu_.CreateItemGroup();
					break;
				case menuType.SubMenuTabs:
					for(p = 0 ; p < propertyPageNodes.Count ; p ++ )
					{
						subTabMenu_.AddPage(Viz.Catalogue.Get(propertyPageNodes[p]).Name, propertyPageNodes[p]);
					}
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Handler of the tab menu: hands the chosen node to the page class's ChangePage, which
		/// each page declares itself, public or private.
		/// </summary>
		public void SubTabMenuChangeEvent(ValueType node)
		{
			System.Reflection.MethodInfo changePage = GetType().GetMethod("ChangePage",
				System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic,
				null, new Type[] { typeof(ValueType) }, null);
			if (changePage == null)
				throw new NotImplementedException(GetType().Name + " has no ChangePage");
			try
			{
				changePage.Invoke(this, new object[] { node });
			}
			catch (System.Reflection.TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
    }
}
