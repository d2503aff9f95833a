using System.Windows.Forms;
using Viz;

namespace obroRex
{
	/// <summary>
	/// Description of RegionController.
	/// </summary>
	
	class RegionController : GenericChildController
	{
        unsafe public RegionController(Engine *engine,
                                AnyVariable *variable,
                                int argumentNode,
                                int argumentIndex,
                                int operationID,
                                bool reset) : base(engine, variable, argumentNode, argumentIndex, operationID, reset)
        {
		}
	}
}
