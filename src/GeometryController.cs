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


	}
}
