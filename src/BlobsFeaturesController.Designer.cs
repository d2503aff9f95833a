using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Viz;

namespace obroRex
{
	/// <summary>
	/// Description of BlobsFeaturesController.
	/// </summary>
	
	[DefaultMember("Item")]
	partial class BlobsFeaturesController : GenericFeaturesController
	{
		private ContextMenu contextMenu;
		public int blobRow_;
		
		unsafe public BlobsFeaturesController(Form parentForm,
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
				MultiSelect = false;
				SelectionChanged += new EventHandler(BlobsFeatures_SelectionChanged);
				DataBindingComplete += new DataGridViewBindingCompleteEventHandler(BlobsFeatures_BindingComplete);
				MouseClick += new MouseEventHandler(BlobsFeatures_MouseClick);
				blobRow_ = int.MinValue;
				MenuItem menuItem = new MenuItem();
				menuItem.Text = "&Copy to Clipboard";
				menuItem.Click += new EventHandler(BlobsFeatures_CopyMenuClick);
				ContextMenu cm = new ContextMenu();
				contextMenu = cm;
				cm.MenuItems.Add(menuItem);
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
		
		unsafe public void BlobsFeatures_SelectionChanged(System.Object sender, System.EventArgs e)
		{
			if (this.Parent != null && Focused == true && CurrentRow != null)
			{
				blobRow_ = CurrentRow.Index;
				controllerEventDelegate_( CurrentOperation, CurrentVariable, true, false, false, false);
			}
		}
		
		public void BlobsFeatures_BindingComplete(System.Object sender, DataGridViewBindingCompleteEventArgs e)
		{
			ClearSelection();
		}
		
		private void BlobsFeatures_MouseClick(Object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				contextMenu.Show(this, e.Location);
			}
		}
		
		private void BlobsFeatures_CopyMenuClick(System.Object sender, System.EventArgs e)
		{
            MultiSelect = true;
	     	SelectAll();
			// An empty grid has no content to copy, and the clipboard refuses null.
			DataObject content = GetClipboardContent();
			if (content != null)
				Clipboard.SetDataObject (content);
            MultiSelect = false; 
		}
	}
}
