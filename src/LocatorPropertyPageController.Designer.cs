using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using Viz;

namespace obroRex
{
	/// <summary>
	/// Description of LocatorPropertyPageController.
	/// </summary>
	
	partial class LocatorPropertyPageController : PropertySheetController
	{
		static Collection<int> propertyPageNodes_ = new Collection<int>();

		unsafe public LocatorPropertyPageController(Form parentForm,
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
				int pageIndex;
				pageIndex = 0;
				SetPageTitle(propertyPageNodes_[pageIndex], "");
				AddProperties (propertyPageNodes_[pageIndex]);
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
		
		private void checkBoxViewScores_CheckedChanged(Object sender, EventArgs e)
		{
			motherController_.UpdateControl(false, false);
		}
		
		private void checkBoxViewContrasts_CheckedChanged(Object sender, EventArgs e)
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
			CheckBox viewScores;
			this.viewScores_ = viewScores = new CheckBox();
			viewScores.Checked = true;
			viewScores.AutoSize = true;
			viewScores.Location = new Point(30, 2);
			viewScores.Margin = new Padding(0);
			viewScores.TabIndex = 0;
			viewScores.Text = "View scores";
			viewScores.UseVisualStyleBackColor = true;
			viewScores.CheckedChanged += new EventHandler(this.checkBoxViewScores_CheckedChanged);
			this.panel1.Controls.Add(this.viewScores_);
			
			
			CheckBox viewContrasts;
			this.viewContrasts_ = viewContrasts = new CheckBox();
			viewContrasts.AutoSize = true;
			viewContrasts.Location = new Point(120, 2);
			viewContrasts.Margin = new Padding(0);
			viewContrasts.TabIndex = 0;
			viewContrasts.Text = "View contrasts";
			viewContrasts.UseVisualStyleBackColor = true;
			viewContrasts.CheckedChanged += new EventHandler(this.checkBoxViewContrasts_CheckedChanged);
			this.panel1.Controls.Add(this.viewContrasts_);
			
			string controllerName;
			controllerName = "";
			AddControlFromExternalController (controllerName, controllerName);
			
			BuildPage();
		}
		
		public void AddControlFromExternalController(string controllerName, string targetPageName)
		{
			AddPropertyExternalControl(propertyControllers_[0].Control, true);
			SetColSpan(propertyControllers_[0].Control, 2 );
		}
	}
}
