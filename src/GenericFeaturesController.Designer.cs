using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Viz;

namespace obroRex
{
	/// <summary>
	/// Description of GenericFeaturesController.
	/// </summary>
	
	[DefaultMember("Item")]
	partial class GenericFeaturesController : FeaturesGrid, IController
	{
		protected     Form parentForm_;
		unsafe protected Engine *engine_;
		protected int argumentIndex_;
		protected int argumentNode_;
		protected Collection<IController> container_;
		protected string argumentName_;
		protected string variableIdentifier_;
		protected parameterType argumentType_;
		protected attributeValue argumentAttr_;
		protected controllerState argumentState_;
		unsafe protected AnyVariable *currentVariable_;
		protected Graphics gxImage;
        protected bool isDisplayed_;
        protected int maxDataGridViewWidth_; 
        protected int maxDataGridViewHeight_; 
        protected bool automaticResizing_;
        protected bool resizeMutex_;
        protected int numberOfDecimal_;
        unsafe public delegate void ControllerEventDelegate(Viz.Operation *operation, Viz.AnyVariable *modifiedVariable, bool updateControlsOnly, bool updateMotherController, bool isMouseLeftButtonDown, bool isExternalParameter);
		public ControllerEventDelegate controllerEventDelegate_;
		unsafe public Operation *currentOperation_;
		public bool isExternalWidget_;
		
		unsafe public void AutomaticResizeForm(int width)
		{
            if (automaticResizing_ == true)
            {
                resizeMutex_ = true;
                int dgwWidth;
                int dgwHeight = dgwWidth = 0;
                if (this.ColumnCount > 0)
                {
                    dgwHeight = Columns[0].HeaderCell.Size.Height;
                }
                if (RowCount > 0)
                {
                    dgwHeight += RowCount * Rows[0].Cells[0].Size.Height;
                    for (int i = 0; i < ColumnCount; i++)
                    {
                        dgwWidth += Rows[0].Cells[i].Size.Width;
                    }
                }
                if (!isDisplayed_ || RowCount == 0)
                {
                    dgwWidth = width;
                }
                dgwWidth = dgwWidth <= maxDataGridViewWidth_ ? dgwWidth : maxDataGridViewWidth_;
                dgwHeight = dgwHeight <= maxDataGridViewHeight_ ? dgwHeight : maxDataGridViewHeight_;
                ClientSize = new System.Drawing.Size(dgwWidth + 20, dgwHeight + 20); 
                isDisplayed_ = true; 
            }
		}

		public virtual void UpdateControl(bool isChildCall, bool isMouseLeftButtonDown)
		{
		}
		public virtual void UpdateProperty()
		{
		}
		public virtual void UpdateChildControl()
		{
		}
		public virtual bool HideCtrl(bool isChildCall)
		{
			return true;
		}
		public virtual void ShowCtrl(bool bringToFront)
		{
		}

		public virtual void SetMotherController(IController motherController)
		{
		}
		public virtual void AddChild(IController controller)
		{
		}
		public virtual void RemoveChild(IController controller)
		{
		}
		public virtual void SetWindowPossiblity(bool isPossible)
		{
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
		
		unsafe public virtual AnyVariable *CurrentVariable
		{
			get
			{
				return currentVariable_;
			}
			set
			{
				currentVariable_ = value;
			}
		}
		
		unsafe public virtual Operation *CurrentOperation
		{
			get
			{
				return currentOperation_;
			}
			set
			{
				currentOperation_ = value;
			}
		}
		
		public virtual bool IsExternalWidget
		{
			get
			{
				return isExternalWidget_;
			}
			set
			{
				isExternalWidget_ = value;
			}
		}
		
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

		public void SuspendFeatureLayout()
        {
            parentForm_.SuspendLayout();
            this.SuspendLayout();
		}
		public void ResumeFeatureLayout()
        {
            this.ResumeLayout();
            parentForm_.ResumeLayout();
		}
		
		public virtual controllerState ControllerState
		{
			get
			{
				return argumentState_;
			}
			set
			{
				argumentState_ = value;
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
				return true;
			}
		}
		public void FeaturesGrid_Resize(Object sender, EventArgs e)
		{
			if (resizeMutex_ != true)
			{
				automaticResizing_ = false;
			}
			resizeMutex_ = false;
		}
	}
}
