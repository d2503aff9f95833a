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
						    subRadioButtonMenu_.checkedChanged_ += new RadioButtonGroupWidget.CheckedChanged(SubmenuType_ChangeEvent);
						    subRadioButtonMenu_.Label = "Shape";

						}
					else
						{
						    subTabMenu_.pageChanged_ += new TabGroupWidget.PageChanged(SubTabMenuChangeEvent);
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

		/// <summary>
		/// The page of the variable's shape is shown first (a reset may have changed the shape),
		/// then the page's controls are updated.
		/// </summary>
		public override void UpdateControl(bool isChildCall, bool isMouseLeftButtonDown)
		{
			SelectShapeFromCurrentProperties();
			base.UpdateControl(isChildCall, isMouseLeftButtonDown);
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
		/// The morphology the kernel preview is drawn with.
		/// </summary>
		unsafe private Viz.Morpho* kernelMorpho_ = Viz.Morpho.New();

		/// <summary>
		/// Handler of the shape radio menu: the chosen shape (the radio item's text, tagged with
		/// its page node) becomes the variable's value, then its page is built.
		/// </summary>
		unsafe public void SubmenuType_ChangeEvent(object sender, System.EventArgs e)
		{
			RadioButton shape = (RadioButton)sender;
			Viz.AnyVariable.Set(currentVariable_, argumentNode_, shape.Text);
			ChangePage((int)shape.Tag);
		}

		/// <summary>
		/// Selects the shape item (and builds its page) that matches the kernel shape held in the
		/// current variable.
		/// </summary>
		unsafe public void SelectShapeFromCurrentProperties()
		{
			SelectPage((string)Viz.AnyVariable.Get(currentVariable_, argumentNode_), menuType_);
		}

		/// <summary>
		/// Clears the kernel preview image: black, but for its centre pixel, which the kernel
		/// applied to it turns into the kernel's shape.
		/// </summary>
		unsafe public void ResetKernelImage()
		{
			byte[] pixels = new byte[101 * 101];
			pixels[50 * 101 + 50] = 255;
			fixed (byte* data = pixels)
			{
				Viz.Image.SetData(kernelSrc_, 101, 101, Viz.PixelTypes.miriRex_UInt8, data, 101, 0);
			}
		}

		/// <summary>
		/// Draws the current kernel into the preview picture box: the centre pixel is dilated
		/// once by the kernel of the variable's shape and size.
		/// </summary>
		unsafe public void DrawKernel()
		{
			string shapeName = (string)Viz.AnyVariable.Get(currentVariable_, argumentNode_);
			int shape;
			int property;

			for (shape = 0; shape < propertyPageNodes_.Count; shape++)
			{
				if (Viz.Catalogue.Get(propertyPageNodes_[shape]).Name.CompareTo(shapeName) == 0)
				{
					int[] propertyNodes = Viz.Catalogue.GetChildren(propertyPageNodes_[shape]);
					for (property = 0; property < propertyNodes.Length; property++)
					{
						if (Viz.Catalogue.Get(propertyNodes[property]).Name.CompareTo("Size") == 0)
						{
							int size = Convert.ToInt32(Viz.AnyVariable.Get(currentVariable_, propertyNodes[property]));
							Viz.Morpho.SetShape(kernelMorpho_, shape, size, size);
						}
					}
				}
			}
			Viz.Morpho.SetOperation(kernelMorpho_, 1);
			Viz.Morpho.SetIterations(kernelMorpho_, 1);
			Viz.Morpho.Apply(kernelMorpho_, kernelSrc_);

			Viz.Image.Draw(kernelSrc_, (Bitmap)kernelImagePictureBox_.Image);
			kernelImagePictureBox_.Invalidate();
		}
	}
}
