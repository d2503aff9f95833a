using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Viz;

namespace obroRex
{
    partial class GenericPlotController
    {
        /// <summary>
        /// Stores where the tool argument lives and wires the resizing of the canvas and the pin
        /// icon. The window's other events are wired when WindowFormMode is set; a plot shown
        /// inside its property sheet gives its canvas (Control) instead.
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

            Node argument = Catalogue.Get(argumentNode);
            argumentName_ = argument.Name;
            argumentType_ = argument.Type;
            argumentAttr_ = argument.Attributes;

            Resize += new EventHandler(ImageForm_Resize);
            pictureBox1.Click += new EventHandler(pictureBox1_Click);
        }

        /// <summary>
        /// Sizes the canvas to the given width (its height kept) and the window round it. Setting
        /// resizeMutex_ marks the resize that follows as coming from code, so the resize handler
        /// only lays out the toolbar.
        /// </summary>
        public void AutomaticResizeForm(int width)
        {
            resizeMutex_ = true;
            SetSize(width, pictureBox2.Height);
        }

        /// <summary>
        /// The pin icon: pins the open plot (it then stays when its operation is left, in the
        /// parameters panel) or unpins the pinned one, and shows the icon of the new state.
        /// </summary>
        public void pictureBox1_Click(object sender, EventArgs e)
        {
            if (argumentState_ <= controllerState.unPinedPreviouslyPined)
                ControllerState = controllerState.PinedWindow;
            else
                ControllerState = controllerState.openned;
            ParametersPanel.PinAction(this, this);
            pictureBox1.Image = imageList1.Images[argumentState_ <= controllerState.unPinedPreviouslyPined ? 0 : 1];
        }
    }
}
