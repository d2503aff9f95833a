using System.Runtime.InteropServices;

namespace obroRex {
    class MaskController : GenericChildController {
      public unsafe MaskController(Viz.Engine* engine, Viz.AnyVariable* variable, int argumentNode, int argumentIndex, int operationID, [MarshalAs(UnmanagedType.U1)]  bool reset) : base(engine, variable, argumentNode, argumentIndex, operationID, reset)
      {
      }

      /// <summary>
      /// Does nothing unless a parent controller is set; the fixed colour is assigned before the
      /// region is passed to DrawRegion.
      /// </summary>
      public override unsafe void UpdateChildControl() {
	if(motherController_ != null) {
	  // The region sits 28 bytes into the current variable's memory, so this offset must match
	  // that unmanaged layout.
	  Viz.Region* region = (Viz.Region*)((byte*)currentVariable_ + 28);
	  Module1.DrawingColor = Viz.PredefinedColors.Teal;
	  Module1.DrawRegion(region);
	}
      }

      /// <summary>
      /// The region is drawn on the mother's image from now on: into the canvas the mother shows
      /// at each drawing.
      /// </summary>
      public override unsafe void SetMotherController(IController motherController) {
	if(motherController_ != motherController) {
	  motherController_ = motherController;
	  motherController_.AddChild(this);
	  ImageForm window = (ImageForm)motherController.Control;
	  Viz.Region.SetCanvas(&currentVariable_->region_, () => (System.Drawing.Bitmap)window.pictureBox2.Image);
	}
      }

      /// <summary>
      /// The region is laid by the mask's properties, not dragged.
      /// </summary>
      public override Viz.DraggingHandles HitTest(int x, int y) {
	return Viz.DraggingHandles.None;
      }
    }
}
