using System.Runtime.InteropServices;

namespace obroRex
{
	partial class LocatorController
	{
		/// <summary>
		/// The locator's property sheet, whose "View scores" and "View contrasts" boxes say what
		/// is written on each match; set by whoever builds the sheet.
		/// </summary>
		public PropertySheetController propertySheet_;

		/// <summary>
		/// Registers with the mother when it changes, so the regions and matches are drawn on its
		/// image and dragged there from now on.
		/// </summary>
		public override void SetMotherController(IController motherController)
		{
			if (motherController_ != motherController)
			{
				motherController_ = motherController;
				motherController_.AddChild(this);
			}
		}

		/// <summary>
		/// Draws the search and model regions and the matches (green) on the mother's image, at the
		/// image window's scale of one, with what the sheet's boxes ask written on them.
		/// </summary>
		public override unsafe void UpdateChildControl()
		{
			System.Drawing.Bitmap canvas = (System.Drawing.Bitmap)((ImageForm)motherController_.Control).pictureBox2.Image;
			Viz.Locator.Draw((Viz.Locator*)Viz.AnyVariable.GetTool(currentVariable_), propertySheet_.viewScores_.Checked, propertySheet_.viewContrasts_.Checked, 1.0, (int)Viz.PredefinedColors.Lime, canvas);
		}

		public override unsafe Viz.DraggingHandles HitTest(int x, int y)
		{
			return Viz.Locator.HitTest((Viz.Locator*)Viz.AnyVariable.GetTool(currentVariable_), x, y);
		}

		/// <summary>
		/// Moves the grabbed handle of a region to (x, y); the locator holds the new region, so the
		/// run only updates the controls.
		/// </summary>
		public override unsafe void Drag(int x, int y, [MarshalAs(UnmanagedType.U1)]bool isMouseLeftButtonDown)
		{
			Viz.Locator.Drag((Viz.Locator*)Viz.AnyVariable.GetTool(currentVariable_), x, y);
			if (controllerEventDelegate_ != null)
				controllerEventDelegate_(currentOperation_, currentVariable_, true, false, isMouseLeftButtonDown, IsExternalWidget);
		}
	}
}
