using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Viz;

namespace obroRex
{
    partial class GenericFeaturesController
    {
        /// <summary>
        /// Stores where the tool argument lives. The grid sizes itself to its rows (up to
        /// maxDataGridViewWidth_ x maxDataGridViewHeight_) until the user resizes it.
        /// </summary>
        unsafe public GenericFeaturesController(Form parentForm,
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
            automaticResizing_ = true;
            maxDataGridViewWidth_ = 640;
            maxDataGridViewHeight_ = 400;
            numberOfDecimal_ = 2;
            Resize += new EventHandler(FeaturesGrid_Resize);
        }
    }
}
