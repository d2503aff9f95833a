using System;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace obroRex
{
    /// <summary>
    /// The window of an image argument. Its child controllers (tools, points, sites) draw on it
    /// and are dragged on it with the mouse.
    /// </summary>
    partial class ImageController : ImageForm, IController
    {
        /// <summary>
        /// Blob chosen on the image, handed to the engine after the next run; int.MinValue means
        /// none is pending.
        /// </summary>
        public static int blobIndex_ = int.MinValue;

        #region Fields

        protected Form parentForm_;
        protected unsafe Viz.Engine* engine_;
        protected int argumentIndex_;
        protected int argumentNode_;
        protected Collection<IController> container_;
        protected string argumentName_;
        protected string variableIdentifier_;
        protected parameterType argumentType_;
        protected attributeValue argumentAttr_;
        protected controllerState argumentState_;
        protected unsafe Viz.AnyVariable* currentVariable_;
        protected IController motherController_;
        protected Collection<IController> children_;
        protected bool isWindowPossible_;

        public unsafe delegate void ControllerEventDelegate(Viz.Operation* operation, Viz.AnyVariable* modifiedVariable,
            [MarshalAs(UnmanagedType.U1)]bool updateControlsOnly,
            [MarshalAs(UnmanagedType.U1)]bool updateMotherController,
            [MarshalAs(UnmanagedType.U1)]bool isMouseLeftButtonDown,
            [MarshalAs(UnmanagedType.U1)]bool isExternalParameter);
        public ControllerEventDelegate controllerEventDelegate_;

        public bool isExternalWidget_;
        public unsafe Viz.Operation* currentOperation_;
        #endregion

        /// <summary>
        /// The child being dragged on the image, from the press that grabbed one of its handles to
        /// the release.
        /// </summary>
        protected IController draggedChild_;

        /// <summary>
        /// Stores where the argument lives and wires the pin icon and the mouse on the canvas; the
        /// image itself is shown by UpdateControl.
        /// </summary>
        public unsafe ImageController(Form parentForm, Viz.Engine* engine, Viz.AnyVariable* variable, int argumentNode, int argumentIndex, int operationID, [MarshalAs(UnmanagedType.U1)]bool reset)
        {
            children_ = new Collection<IController>();
            parentForm_ = parentForm;
            engine_ = engine;
            currentVariable_ = variable;
            argumentNode_ = argumentNode;
            argumentIndex_ = argumentIndex;
            Name = "ImageController";
            Location = new System.Drawing.Point(640 + 24 * argumentIndex, 24 * argumentIndex);

            pictureBox1.Click += new EventHandler(pictureBox1_Click);
            pictureBox2.MouseDown += new MouseEventHandler(pictureBox2_MouseDown);
            pictureBox2.MouseMove += new MouseEventHandler(pictureBox2_MouseMove);
            pictureBox2.MouseUp += new MouseEventHandler(pictureBox2_MouseUp);
        }

        /// <summary>
        /// The pin icon: pins the open window (it then stays when its operation is left, in the
        /// parameters panel) or unpins the pinned one, and shows the icon of the new state.
        /// </summary>
        public void pictureBox1_Click(object sender, EventArgs e)
        {
            if (argumentState_ < controllerState.PinedWindow)
                ControllerState = controllerState.PinedWindow;
            else
                ControllerState = controllerState.openned;
            ParametersPanel.PinAction(this, this);
            pictureBox1.Image = imageList1.Images[argumentState_ < controllerState.PinedWindow ? 0 : 1];
        }

        /// <summary>
        /// A left press grabs the handle under it of the topmost child drawn there (the last one
        /// drawn), if any.
        /// </summary>
        private void pictureBox2_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            for (int c = children_.Count - 1; c >= 0; c--)
            {
                if (HitTest(children_[c], e.X, e.Y) != Viz.DraggingHandles.None)
                {
                    draggedChild_ = children_[c];
                    return;
                }
            }
        }

        /// <summary>The grabbed handle follows the mouse while the button is down.</summary>
        private void pictureBox2_MouseMove(object sender, MouseEventArgs e)
        {
            if (draggedChild_ != null && e.Button == MouseButtons.Left)
                Drag(draggedChild_, e.X, e.Y, true);
        }

        /// <summary>The release puts the handle down where it is and ends the drag.</summary>
        private void pictureBox2_MouseUp(object sender, MouseEventArgs e)
        {
            if (draggedChild_ == null)
                return;
            IController child = draggedChild_;
            draggedChild_ = null;
            Drag(child, e.X, e.Y, false);
        }

        /// <summary>The children dragged on the image: the tools and the points.</summary>
        private static Viz.DraggingHandles HitTest(IController child, int x, int y)
        {
            GenericChildController tool = child as GenericChildController;
            if (tool != null)
                return tool.HitTest(x, y);
            XYController point = child as XYController;
            if (point != null)
                return point.HitTest(x, y);
            return Viz.DraggingHandles.None;
        }

        private static void Drag(IController child, int x, int y, bool isMouseLeftButtonDown)
        {
            GenericChildController tool = child as GenericChildController;
            if (tool != null)
                tool.Drag(x, y, isMouseLeftButtonDown);
            XYController point = child as XYController;
            if (point != null)
                point.Drag(x, y, isMouseLeftButtonDown);
        }

        #region Methods

        /// <summary>
        /// Engine to window: draws the image, then lets every child draw on it.
        /// </summary>
        public virtual unsafe void UpdateControl([MarshalAs(UnmanagedType.U1)]bool isChildCall, [MarshalAs(UnmanagedType.U1)]bool isMouseLeftButtonDown)
        {
            Text = variableIdentifier_;
            Viz.Image* image = currentVariable_ == null ? null : Viz.AnyVariable.GetImage(currentVariable_);
            if (image == null || image->width_ == 0)
            {
                pictureBox2.Image = null;
                return;
            }
            System.Drawing.Bitmap canvas = pictureBox2.Image as System.Drawing.Bitmap;
            if (canvas == null || canvas.Width != image->width_ || canvas.Height != image->height_)
            {
                canvas = new System.Drawing.Bitmap(image->width_, image->height_);
                SetSize(Math.Max(image->width_, minImageWidth_), image->height_);
            }
            Viz.Image.Draw(image, canvas);
            pictureBox2.Image = canvas;
            UpdateChildControl();
            pictureBox2.Invalidate();
        }

        /// <summary>
        /// Window to engine.
        /// </summary>
        public virtual void UpdateProperty()
        {
            // An image window edits nothing itself: its children write their own values.
        }

        public virtual void UpdateChildControl()
        {
            int c;
            for (c = 0; c < children_.Count; c++)
            {
                children_[c].UpdateChildControl();
            }
        }

        /// <summary>
        /// Hides the window (or keeps it for its pinned state and remaining children).
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool HideCtrl([MarshalAs(UnmanagedType.U1)]bool isChildCall)
        {
            if (argumentState_ < controllerState.PinedWindow)
            {
                Hide();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shows the window in the MDI parent with its pin icon.
        /// </summary>
        public virtual void ShowCtrl([MarshalAs(UnmanagedType.U1)]bool bringToFront)
        {
            pictureBox1.Image = imageList1.Images[argumentState_ < controllerState.PinedWindow ? 0 : 1];
            pictureBox1.Show();
            if (MdiParent == null)
                MdiParent = parentForm_;
            if (!Visible)
                Show();
            if (bringToFront)
                BringToFront();
        }

        public virtual void SetMotherController(IController motherController)
        {
            motherController_ = motherController;
        }

        public virtual void AddChild(IController controller)
        {
            if (!children_.Contains(controller))
                children_.Add(controller);
        }

        public virtual void RemoveChild(IController controller)
        {
            children_.Remove(controller);
        }

        public virtual void SetWindowPossiblity([MarshalAs(UnmanagedType.U1)]bool isPossible)
        {
            isWindowPossible_ = isPossible;
        }
        #endregion

        #region Properties

        public virtual bool IsProperty
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return false; }
        }

        public virtual string VariableIdentifier
        {
            get { return variableIdentifier_; }
            set
            {
                variableIdentifier_ = value;
                Text = value;
            }
        }

        public virtual string ControllerName
        {
            get { return argumentName_; }
            set { argumentName_ = value; }
        }

        public virtual int ControllerNode
        {
            get { return argumentNode_; }
        }

        public virtual Collection<IController> ControllerContainer
        {
            get { return container_; }
            set { container_ = value; }
        }

        public virtual unsafe Viz.AnyVariable* CurrentVariable
        {
            get { return currentVariable_; }
            set { currentVariable_ = value; }
        }

        public virtual unsafe Viz.Operation* CurrentOperation
        {
            get { return currentOperation_; }
            set { currentOperation_ = value; }
        }

        public virtual bool IsExternalWidget
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return isExternalWidget_; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { isExternalWidget_ = value; }
        }

        public virtual IController Manipulator
        {
            get { return null; }
            set { }
        }

        public virtual IController MotherController
        {
            get { return motherController_; }
        }

        public virtual attributeValue ControllerAttributes
        {
            get { return argumentAttr_; }
        }

        public virtual parameterType ControllerType
        {
            get { return argumentType_; }
        }

        public virtual controllerState ControllerState
        {
            get { return argumentState_; }
            set { argumentState_ = value; }
        }

        public virtual Control Control
        {
            get { return this; }
        }

        public virtual bool IsStructure
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return false; }
        }
        #endregion
    }
}
