using System.Reflection;
using System.Windows.Forms;
using Viz;

namespace obroRex
{
	/// <summary>
	/// Description of LocatorFeaturesController.
	/// </summary>
	
	[DefaultMember("Item")]
	partial class LocatorFeaturesController : GenericFeaturesController
	{
		unsafe public LocatorFeaturesController(Form parentForm,
		                                 Engine *engine,
		                                 AnyVariable *variable, 
		                                 int argumentNode,
		                                 int argumentIndex, 
		                                 int operationID,
		                                 bool reset) : base (parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset)
		{
		}
	}
}
