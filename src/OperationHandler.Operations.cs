using System;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace obroRex
{
    /// <summary>
    /// The operation handler's other half: its construction, the menus of the operation form, and
    /// inserting, selecting, substituting and deleting operations in the engine.
    /// </summary>
    public partial class OperationHandler
    {
        public unsafe OperationHandler(Form parentForm, Viz.Engine* engine, Collection<IController> controllers, MainListForm mainListForm, ParametersPanel parametersPanel)
        {
            parentForm_ = parentForm;
            engine_ = engine;
            controllers_ = controllers;
            mainListForm_ = mainListForm;
            parametersPanel_ = parametersPanel;
            currentOperationID_ = -1;

            spiraleCpt_ = (int*)Marshal.AllocHGlobal(sizeof(int));
            *spiraleCpt_ = 0;
            currentWindowPosition_ = (windowPosition*)Marshal.AllocHGlobal(sizeof(windowPosition));
            *currentWindowPosition_ = windowPosition.TLO;
        }

        /// <summary>The class tabs of the menu node, or null when the menu has a single class.</summary>
        public TabGroupWidget CreateClassMenuControl(int node, int classNode, int choiceNode)
        {
            throw new NotImplementedException();
        }

        /// <summary>The operations of the class as radio buttons tagged with their operationItemInfo.</summary>
        public RadioButtonGroupWidget CreateChoiceMenuControl(int node, int classNode, int choiceNode)
        {
            throw new NotImplementedException();
        }

        /// <summary>Leaving a class tab asks to keep or delete the current operation.</summary>
        public unsafe void ClassMenuChangeEvent(ValueType node)
        {
            throw new NotImplementedException();
        }

        /// <summary>Replaces the current operation by the chosen one.</summary>
        public void SubstituteOperation(operationItemInfo itemInfo)
        {
            throw new NotImplementedException();
        }

        /// <summary>Removes the operation from the engine, its controllers and the list.</summary>
        public unsafe void _DeleteOperation(int operationID, bool keepOperationForm)
        {
            throw new NotImplementedException();
        }

        public unsafe int RetrieveOperationID(Viz.Operation* operation)
        {
            throw new NotImplementedException();
        }

        /// <summary>Resets the current operation's arguments to their defaults.</summary>
        public unsafe Viz.AnyVariable* InitControllers()
        {
            throw new NotImplementedException();
        }

        /// <summary>Stacks the windows of the pinned (or of the other) controllers.</summary>
        public static unsafe void SetParametersOrder(Viz.Engine* engine, Form containerForm, bool isPined)
        {
            throw new NotImplementedException();
        }

        public void UpdateChangedVariable(bool isMouseLeftButtonDown)
        {
            throw new NotImplementedException();
        }

        /// <summary>Makes the operation current and shows its form, as chosen from the list.</summary>
        public unsafe void SelectOperation(int operationID, int classNode, int choiceNode)
        {
            throw new NotImplementedException();
        }

        /// <summary>True when no later operation uses an output of this one.</summary>
        public unsafe bool CheckOperationDeletion(int operationID)
        {
            throw new NotImplementedException();
        }

        /// <summary>Binds the argument to the variable chosen in a selector and re-runs.</summary>
        public unsafe void ReplaceController(Viz.AnyVariable* variable, int argumentIndex, int operationID)
        {
            throw new NotImplementedException();
        }
    }
}
