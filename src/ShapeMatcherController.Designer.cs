using System.Windows.Forms;
using Viz;

namespace obroRex
{
	/// <summary>
	/// Description of ShapeMatcherController.
	/// </summary>
	partial class ShapeMatcherController:GenericPlotController
	{
		unsafe public ShapeMatcherController(Form parentForm,
                                      Engine *engine,
                                      AnyVariable *variable,
                                      int argumentNode,
                                      int argumentIndex,
                                      int operationID,
                                      bool reset) : base (parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset)
		{     
			bool success_ = false;
			try 
			{
				SetSize(512, 256);
				success_ = true;
			}
			finally 
			{
				if (success_ == false) 
				{
					Dispose (true);
				}
			}
		}
	}
}
