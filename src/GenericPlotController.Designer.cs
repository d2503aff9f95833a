using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using Viz;

namespace obroRex
{
    partial class GenericPlotController : ImageForm, IController
    {
		protected Form parentForm_;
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
		protected bool resizeMutex_;
		unsafe public delegate void ControllerEventDelegate(Viz.Operation *operation, Viz.AnyVariable *modifiedVariable, bool updateControlsOnly, bool updateMotherController, bool isMouseLeftButtonDown, bool isExternalParameter);
		public ControllerEventDelegate controllerEventDelegate_;
		unsafe public Operation *currentOperation_;
		public bool isExternalWidget_;
		public bool windowFormMode_;
        
		public virtual void ImageForm_Resize(object sender, EventArgs e)
        {
            if (resizeMutex_ == false)
            {
                Control container = (Control)sender;
                if (container.ClientSize.Width > minImageWidth_)
                {
                    if (container.ClientSize.Height > toolBarHeight_)
                    {
                        SetSize(container.ClientSize.Width, container.ClientSize.Height - toolBarHeight_);
                        UpdateControl(false, false);
                    }
                }
            }
            resizeMutex_ = false;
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
			if (argumentState_ < controllerState.unPinedPreviouslyPined)
			{
				// Stays a child of the MDI parent: on Mono, a hidden child taken from its parent
				// comes back as a visible top-level window.
				Hide();
				return true;
			}
			return false;
        }
		public virtual void ShowCtrl(bool bringToFront)
        {
			if (bringToFront == true) 
			{
				BringToFront();
			}
			if (argumentState_ <= controllerState.unPinedPreviouslyPined)
			{
				pictureBox1.Image = imageList1.Images[0];
			}
			else 
			{
				pictureBox1.Image = imageList1.Images[1];
			}
			pictureBox1.Show();
			if (isDisplayed_ == true)
			{
				StartPosition = FormStartPosition.Manual;
			}
			if (WindowFormMode == true && this.Visible == false)
			{
				MdiParent = parentForm_; 
				resizeMutex_ = true;
				Show();
			}
			isDisplayed_ = true;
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
		
		public void SuspendImageLayout()
        {
            parentForm_.SuspendLayout();
            this.SuspendLayout();
		}
		public void ResumeImageLayout()
        {
            this.ResumeLayout();
            parentForm_.ResumeLayout();
		}
        
		public void SetFormOrder(bool forceActivation)
        {
            Form pannelForm = null;
            Form operationForm = null;

            if (this.Visible == true && (isActiveForm_ == true || forceActivation == true))
            {
                for (int i = 0; i < MdiParent.MdiChildren.Length; i++)
                {
                    if (MdiParent.MdiChildren[i].GetType() == typeof(OperationForm))
                    {
                        if (MdiParent.MdiChildren[i].Name.CompareTo("OperationContextualHelpForm") != 0)
                            operationForm = MdiParent.MdiChildren[i];
                    }
                    else if (MdiParent.MdiChildren[i].GetType() == typeof(ParametersPanel))
                        pannelForm = MdiParent.MdiChildren[i];
                }
                if (argumentState_ > controllerState.unPinedPreviouslyPined)
                {
                    this.Tag = "Pined";
                    if (operationForm != null && pannelForm != null)
                    {
                        ZOrder.SetZOrderTop(operationForm);
                        ZOrder.SetZOrder(pannelForm, operationForm);
                        ZOrder.SetZOrder(this, pannelForm);
                    }
                    else if (operationForm != null)
                    {
                        ZOrder.SetZOrderTop(operationForm);
                        ZOrder.SetZOrder(this, operationForm);
                    }
                    else if (pannelForm != null)
                    {
                        ZOrder.SetZOrderTop(pannelForm);
                        ZOrder.SetZOrder(this, pannelForm);
                    }

                    Form previous = this;
                    for (int i = 0; i < MdiParent.MdiChildren.Length; i++)
                    {
                        if (string.Compare((string)MdiParent.MdiChildren[i].Tag, "Pined") == 0 && MdiParent.MdiChildren[i] != this)
                        {
                            ZOrder.SetZOrder(MdiParent.MdiChildren[i], previous);
                            previous = MdiParent.MdiChildren[i];
                        }
                    }
                }
                else
                {
                    this.Tag = "UnPined";
                    if (operationForm != null || pannelForm != null)
                    {
                        Form previous = null;
                        if (operationForm != null)
                        {
                            if (pannelForm != null)
                            {
                                ZOrder.SetZOrderTop(operationForm);
                                ZOrder.SetZOrder(pannelForm, operationForm);
                                previous = pannelForm;
                            }
                            else
                            {
                                ZOrder.SetZOrderTop(operationForm);
                                previous = operationForm;
                            }
                        }
                        else if (pannelForm != null)
                        {
                            ZOrder.SetZOrderTop(pannelForm);
                            previous = pannelForm;
                        }
                        for (int i = 0; i < MdiParent.MdiChildren.Length; i++)
                        {
                            if (string.Compare((string)MdiParent.MdiChildren[i].Tag, "Pined") == 0)
                            {
                                ZOrder.SetZOrder(MdiParent.MdiChildren[i], previous);
                                previous = MdiParent.MdiChildren[i];
                            }
                        }
                    }
                }
                for (int i = 0; i < MdiParent.MdiChildren.Length; i++)
                {
                    if (MdiParent.MdiChildren[i].GetType() == typeof(MainListForm))
                    {
                        ZOrder.SetZOrderBottom(MdiParent.MdiChildren[i]);
                        return;
                    }
                }
            }
        }

		public void ImageForm_ResizeEnd(System.Object sender, System.EventArgs e)
		{
            SetFormOrder(false);
		}
		
		public void ImageForm_Paint(System.Object sender, System.Windows.Forms.PaintEventArgs e)
        {
            SetFormOrder(false);
            DoubleBuffered = true;
            if (pictureBox2.Image != null)
                e.Graphics.DrawImage(pictureBox2.Image, new Point(0, 0));
        }

        public void ImageForm_Activated(object sender, EventArgs e)
        {
            isActiveForm_ = true;
            SetFormOrder(false);
        }
		
		public void ImageForm_Deactivate(System.Object sender, System.EventArgs e)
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
				argumentState_ = value;
				if (WindowFormMode && MdiParent != null)
				{
                    SetFormOrder(true);
				}
				else
				{
					MdiParent = null;
				}
			}
		}
		
		public virtual Control Control
		{
			get
			{
				return pictureBox2;
			}
		}
		
		public virtual bool IsStructure
		{
			get
			{
				return true;
			}
		}
		
		public bool WindowFormMode
		{
			get
			{
				return windowFormMode_;
			}
			set
			{
				windowFormMode_ = value;
				// Taken off first, so that setting the mode again adds each handler once and
				// switching it off leaves none.
				pictureBox2.Paint -= new PaintEventHandler(ImageForm_Paint);
				ResizeEnd -= new EventHandler(ImageForm_ResizeEnd);
				Paint -= new PaintEventHandler(ImageForm_Paint);
				Activated -= new EventHandler(ImageForm_Activated);
				Deactivate -= new EventHandler(ImageForm_Deactivate);
				if (value == true)
				{
					pictureBox2.Paint += new PaintEventHandler(ImageForm_Paint);
					ResizeEnd += new EventHandler(ImageForm_ResizeEnd);
					Paint += new PaintEventHandler(ImageForm_Paint);
					
					Activated	+=new EventHandler(ImageForm_Activated); 
					Deactivate +=new EventHandler(ImageForm_Deactivate);
				}
				else
				{
					MdiParent = null;
				}
			}
		}
	}
}
