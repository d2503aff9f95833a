using System.Runtime.InteropServices;

namespace obroRex
{
	partial class BlobsController
	{
		/// <summary>The blobs' property sheet, whose "View filled" and "View all" say how the blobs are drawn.</summary>
		public PropertySheetController sheet_;

		/// <summary>The blobs are drawn on the mother's image from now on.</summary>
		public override void SetMotherController(IController motherController)
		{
			if (motherController_ != motherController)
			{
				motherController_ = motherController;
				motherController_.AddChild(this);
			}
		}

		/// <summary>
		/// Draws every blob ("View all") or only the selected one, filled ("View filled") or
		/// outlined; the selected blob (Module1.SelectedBlobIndex) in red with its bounds.
		/// </summary>
		public override unsafe void UpdateChildControl()
		{
			Viz.Blobs* blobs = (Viz.Blobs*)Viz.AnyVariable.GetTool(currentVariable_);
			bool filled = sheet_.viewFilled_ != null && sheet_.viewFilled_.Checked;
			bool all = sheet_.viewAll_ == null || sheet_.viewAll_.Checked;
			System.Drawing.Bitmap canvas = (System.Drawing.Bitmap)((ImageForm)motherController_.Control).pictureBox2.Image;
			for (int i = 0; i < Viz.Blobs.GetCount(blobs); i++)
				if (all || i == Module1.SelectedBlobIndex)
					Viz.Blobs.DrawItem(blobs, i, filled, i == Module1.SelectedBlobIndex, canvas);
		}

		/// <summary>
		/// A press on a blob chooses it: its index is handed to the engine after the run its
		/// release makes (ImageController.blobIndex_). It is not dragged.
		/// </summary>
		public override unsafe Viz.DraggingHandles HitTest(int x, int y)
		{
			int blob = Viz.Blobs.FindAt((Viz.Blobs*)Viz.AnyVariable.GetTool(currentVariable_), x, y, 0);
			if (blob < 0)
				return Viz.DraggingHandles.None;
			ImageController.blobIndex_ = blob;
			return Viz.DraggingHandles.Point;
		}

		/// <summary>Reports the choice; the run only updates the controls.</summary>
		public override void Drag(int x, int y, [MarshalAs(UnmanagedType.U1)]bool isMouseLeftButtonDown)
		{
			if (!isMouseLeftButtonDown && controllerEventDelegate_ != null)
				unsafe { controllerEventDelegate_(currentOperation_, currentVariable_, true, false, false, IsExternalWidget); }
		}
	}
}
