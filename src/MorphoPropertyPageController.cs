using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace obroRex
{
	partial class MorphoPropertyPageController : PropertySheetController
	{
	
		/// <summary>
		/// Static, so the page nodes are shared by every instance and keep growing with each
		/// AddNode call.
		/// </summary>
		static Collection<int> propertyPageNodes_ = new Collection<int>();

		public static void AddNode(int node) 
		{
			propertyPageNodes_.Add(node);
		}
		
		public override Collection<int>  GetPropertyPageNodes()
		{
			return propertyPageNodes_;
		}
		

		private Panel kernelImagePanel_;
		private PictureBox	 kernelImagePictureBox_;
		unsafe private Viz.Image* kernelSrc_;
		unsafe private	Viz.Image* kernelDst_;
		unsafe public MorphoPropertyPageController(Form parentForm, Viz.Engine* engine, Viz.AnyVariable* variable, int argumentNode, int argumentIndex, int operationID, bool reset)
		:base(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset)
		{
			// Cleared only after every step completes; if any step throws, the finally block
			// disposes the half-built form before the exception leaves the constructor.
			bool stillInExceptionState = true;
			
			try
			{
					// One page node means no radio menu is created, so subRadioButtonMenu_ would
					// be null at the handler hook below.
					numberPages_ = propertyPageNodes_.Count;
					menuType_=menuType.SubMenu;

					CreateKernelImage();

					CreateSubMenu(propertyPageNodes_);

					if  (menuType_ == menuType.SubMenu)
						{
						    subRadioButtonMenu_.checkedChanged_ =
						    	(RadioButtonGroupWidget.CheckedChanged)
						    	System.Delegate.Combine(subRadioButtonMenu_.checkedChanged_, new RadioButtonGroupWidget.CheckedChanged(SubmenuType_ChangeEvent));						
						    subRadioButtonMenu_.Label = "Shape";

						}
					else
						{
						    subTabMenu_.pageChanged_ =
						    	(TabGroupWidget.PageChanged)
						    	System.Delegate.Combine(subTabMenu_.pageChanged_, new TabGroupWidget.PageChanged(SubTabMenuChangeEvent));	
						}

					SelectShapeFromCurrentProperties();

					stillInExceptionState = false;
			}
				finally
			{
					if (stillInExceptionState == true)
					{
					    Dispose(true);		
					}
			}
			
		}

		unsafe public void DispatchEvent(Viz.Operation* operation, Viz.AnyVariable* modifiedVariable, bool updateControlsOnly, bool updateMotherController, bool isMouseLeftButtonDown, bool isExternalParameter)
		{  
			if ( controllerEventDelegate_ != null )
				controllerEventDelegate_(CurrentOperation, currentVariable_, false , false , false, isExternalParameter);
			// After notifying listeners the kernel preview is cleared and redrawn for the new
			// values.
			ResetKernelImage();
			DrawKernel();
		}
	


		unsafe public void ChangePage(ValueType node)
		{
			// The page is rebuilt from scratch; the kernel panel is added after BuildPage so it
			// sits below the page's controls.
			ResetPage();
			SetPageTitle((int)node,"");
			AddProperties((int)node);

			BuildPage();

			AddControl(kernelImagePanel_);

			if ( controllerEventDelegate_ != null )
				controllerEventDelegate_(CurrentOperation, currentVariable_, false , false , false, IsExternalWidget);

			ResetKernelImage();
			DrawKernel();
		}

		unsafe public void CreateKernelImage()
		{
				kernelSrc_ = Viz.Image.New();
                // The kernel source is a 101 x 101 8-bit image matching the 101 x 101 picture box
                // and bitmap below.
                Viz.Image.Create(kernelSrc_, 101, 101, Viz.PixelTypes.miriRex_UInt8, 0, 0, 0);

				kernelImagePanel_ = new System.Windows.Forms.Panel();
				kernelImagePictureBox_ = new System.Windows.Forms.PictureBox();
				kernelImagePictureBox_.AutoSize = true;
				kernelImagePanel_.Controls.Add(kernelImagePictureBox_);
				kernelImagePictureBox_.Size = new Size(101,101);

				kernelImagePictureBox_.Image = new Bitmap(101,101);
		}


		/// <summary>
		/// Handler of the shape radio menu: rebuilds the page for the chosen shape's node.
		/// </summary>
		public void SubmenuType_ChangeEvent(object sender, System.EventArgs e)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Selects the shape item (and builds its page) that matches the kernel shape held in the
		/// current variable.
		/// </summary>
		unsafe public void SelectShapeFromCurrentProperties()
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Clears the kernel preview image.
		/// </summary>
		unsafe public void ResetKernelImage()
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Draws the current kernel into the preview picture box.
		/// </summary>
		unsafe public void DrawKernel()
		{
			throw new NotImplementedException();
		}
	}
}
