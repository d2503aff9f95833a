using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using Viz;

namespace obroRex
{
	/// <summary>
	/// Description of BlobsPropertyPageController.
	/// </summary>
	
	partial class BlobsPropertyPageController : PropertySheetController
	{
		static Collection<int> propertyPageNodes_ = new Collection<int>();

		unsafe public BlobsPropertyPageController(Form parentForm,
                                           Engine *engine,
                                           AnyVariable *variable,
                                           int argumentNode,
                                           int argumentIndex,
                                           int operationID,
                                           bool reset) : base (parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset)
		{
			bool success_ = false;
			try 
			{
				numberPages_ = propertyPageNodes_.Count;
				menuType_ = menuType.labelMenu;
				success_ = true;
			}
			finally 
			{
				if (success_ == false) 
				{
					Dispose (true);
				}
			}
		}
		
		private void checkBox1_CheckedChanged(Object sender, EventArgs e)
		{
			motherController_.UpdateControl(false, false);
		}
		
		private void checkBox2_CheckedChanged(Object sender, EventArgs e)
		{
			motherController_.UpdateControl(false, false);
		}
		
		public static void AddNode(int node)
		{
			propertyPageNodes_.Add(node);
		}
		
		public override Collection<int> GetPropertyPageNodes()
		{
			return propertyPageNodes_;
		}
		
		public void BuildPropertySheet()
		{
			int pageNode = propertyPageNodes_[0];
			SetPageTitle (pageNode, "");
			AddProperties (pageNode);
			
			string        controllerName;
			controllerName = "";
			AddControlFromExternalController (controllerName, controllerName);
			
			CheckBox viewFilled;
			this.viewFilled_ = viewFilled = new CheckBox();
			viewFilled.AutoSize = true;
			viewFilled.Location =  new Point(30, 2);
			viewFilled.Margin = new Padding(0);
			viewFilled.TabIndex = 0;
			viewFilled.Text = "View filled";
			viewFilled.UseVisualStyleBackColor = true;
			viewFilled.CheckedChanged += new EventHandler(this.checkBox1_CheckedChanged);
			this.panel1.Controls.Add(this.viewFilled_);
			
			
			CheckBox viewAll;
			this.viewAll_  = viewAll = new CheckBox();
			viewAll.Checked = true;
			viewAll.AutoSize = true;
			viewAll.Location = new Point( 110, 2);
			viewAll.Margin = new Padding(0);
			viewAll.TabIndex = 0;
			viewAll.Text = "View all";
			viewAll.UseVisualStyleBackColor = true;
			viewAll.CheckedChanged += new EventHandler(this.checkBox2_CheckedChanged);
			this.panel1.Controls.Add(this.viewAll_);
			
			BuildPage();
		}
		
		public void AddControlFromExternalController(string controllerName, string targetPageName)
		{
			AddPropertyExternalControl(propertyControllers_[0].Control, true);
		}
	}
}
