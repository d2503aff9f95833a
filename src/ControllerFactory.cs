/*
 * Creates a VariableSelector for an engine argument. When a variable is given, the selector's
 * events go to the parent operation's ReplaceController, so in that case the parent must be an
 * OperationHandler.
 */
using System.Windows.Forms;
using Viz;

namespace obroRex
{
    partial class ControllerFactory
    {        
        public ControllerFactory()
        {
        }
       
        public static unsafe IController CreateSelector(object parentOperation, Engine * engine, AnyVariable * variable, int argumentNode, int argumentIndex, int operationID, bool reset)
        {
            VariableSelector selector = new VariableSelector(engine, variable, argumentNode, argumentIndex, operationID, reset);
            if( variable != null )
                selector.selectorEventDelegate_ = new VariableSelector.SelectorEventDelegate(((OperationHandler)parentOperation).ReplaceController);
            
            return selector;
        }

    }
}
