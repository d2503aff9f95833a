using System.Windows.Forms;
using Viz;

namespace obroRex
{
	/// <summary>
	/// Description of BlobsController.
	/// </summary>
	
	partial class BlobsController : GenericChildController
	{
		unsafe public BlobsController (
			Engine *engine,
			AnyVariable *variable,
			int argumentNode,
			int argumentIndex,
			int operationID,
			bool reset) : base(engine, variable, argumentNode, argumentIndex, operationID, reset)
		{
		}
	}
}
