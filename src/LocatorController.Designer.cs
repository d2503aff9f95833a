using System.Windows.Forms;
using Viz;

namespace obroRex
{
	/// <summary>
	/// Description of LocatorController.
	/// </summary>
	
	partial class LocatorController : GenericChildController
	{
		unsafe public LocatorController(Engine *engine,
                                 AnyVariable *variable,
                                 int argumentNode,
                                 int argumentIndex,
                                 int operationID,
                                 bool reset)
            : base(engine, variable, argumentNode, argumentIndex, operationID, reset)
        {
		}
	}
}
