using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Viz;

namespace obroRex
{
    partial class GenericPlotController
    {
        /// <summary>
        /// Stores where the tool argument lives. The window's events are wired when WindowFormMode
        /// is set; a plot shown inside its property sheet gives its canvas (Control) instead.
        /// </summary>
        unsafe public GenericPlotController(Form parentForm,
                                            Engine *engine,
                                            AnyVariable *variable,
                                            int argumentNode,
                                            int argumentIndex,
                                            int operationID,
                                            [MarshalAs(UnmanagedType.U1)]bool reset)
        {
            parentForm_ = parentForm;
            engine_ = engine;
            currentVariable_ = variable;
            argumentNode_ = argumentNode;
            argumentIndex_ = argumentIndex;
            isDisplayed_ = false;
            resizeMutex_ = false;
            windowFormMode_ = false;
        }
    }
}
