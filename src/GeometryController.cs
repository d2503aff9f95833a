using System.Windows.Forms;
using Viz;


namespace obroRex
{
	/// <summary>
	/// Geometry argument editor; all construction is passed straight to GenericChildController.
	/// </summary>
	internal class GeometryController : GenericChildController
	{
        public unsafe GeometryController(Engine * engine, AnyVariable * variable, int argumentNode, int argumentIndex, int operationID ,bool reset):
        													base(engine,variable, argumentNode, argumentIndex, operationID,reset)
		{
		}

		/// <summary>The measures are written on the mother's image from now on.</summary>
		public override void SetMotherController(IController motherController)
		{
			if (motherController_ != motherController)
			{
				motherController_ = motherController;
				motherController_.AddChild(this);
			}
		}

		/// <summary>
		/// Writes the length of each side of the geometry's quad and the angle at each corner, the
		/// first side (the Distance output) in red.
		/// </summary>
		public override unsafe void UpdateChildControl()
		{
			Viz.Geometry.Draw((Viz.Geometry*)Viz.AnyVariable.GetTool(currentVariable_), true, true, 2, true, (System.Drawing.Bitmap)((ImageForm)motherController_.Control).pictureBox2.Image);
		}

		/// <summary>The measures are not dragged: the quad's points are (QuadController).</summary>
		public override Viz.DraggingHandles HitTest(int x, int y)
		{
			return Viz.DraggingHandles.None;
		}
	}
}
