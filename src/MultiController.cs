/*
 * Groups several controllers and drives them as one, passing most calls and property writes on to
 * an ordered list of child controllers. Children join through InsertController, which gives each
 * one the same list instance as its container. The setters for variable, operation,
 * external-widget flag and state store the value here first and then write it to every child in
 * insertion order. Update, show, mother and child-management calls only forward. HideCtrl stops at
 * the first child that fails. The group reports itself as a structure and not a property, and has
 * no manipulator or real window control of its own.
 */
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;

using Viz;

namespace obroRex
{
    class MultiController : IController
    {
        /// <summary>
        /// Callback shape for the native side; every bool is marshalled as a single byte (U1), so
        /// managed and native code must agree on one-byte booleans.
        /// </summary>
        public unsafe delegate void ControllerEventDelegate(Operation* operation, [MarshalAs(UnmanagedType.U1)] bool isFirstExecution,
                                                            AnyVariable* modifiedVariable, [MarshalAs(UnmanagedType.U1)] bool isMouseLeftButtonDown,
                                                            [MarshalAs(UnmanagedType.U1)] bool isExternalParameter);

        public ControllerEventDelegate controllerEventDelegate_;

        private unsafe Engine* engine_;
        private int argumentIndex_;
        private int argumentNode_;
        private Collection<IController> container_;
        private string argumentName_;
        private string variableIdentifier_;
        private parameterType argumentType_;
        private attributeValue argumentAttr_;
        private unsafe AnyVariable* currentVariable_;
        private controllerState argumentState_;
        private IController motherController_;
        /// <summary>
        /// Writing this public field directly skips the propagation done by the CurrentOperation
        /// setter, so children keep their old operation.
        /// </summary>
        public unsafe Operation* currentOperation_;
        private Collection<IController> controllers_ = new Collection<IController>();
        /// <summary>
        /// Writing this public field directly leaves children unchanged; only the IsExternalWidget
        /// setter passes the flag down.
        /// </summary>
        public bool isExternalWidget_;

        /* 
         * Operations
         */

        public virtual void UpdateControl([MarshalAs(UnmanagedType.U1)] bool isChildCall, [MarshalAs(UnmanagedType.U1)] bool isMouseLeftButtonDown)
        {
            // The incoming isChildCall is not passed on: every child receives false, while the
            // mouse-button flag is passed through unchanged.
            for (int i = 0; i < controllers_.Count; ++i)
            {
                controllers_[i].UpdateControl(false, isMouseLeftButtonDown);
            }
        }

        public virtual void UpdateProperty()
        {
            for (int i = 0; i < controllers_.Count; ++i)
            {
                controllers_[i].UpdateProperty();
            }
        }

        public virtual void UpdateChildControl()
        {
            for (int i = 0; i < controllers_.Count; ++i)
            {
                controllers_[i].UpdateChildControl();
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool HideCtrl([MarshalAs(UnmanagedType.U1)] bool isChildCall)
        {
            // Children are asked in order and the loop returns false at the first refusal.
            // Children before it are already hidden and children after it are not asked. An empty
            // list yields true.
            for (int i = 0; i < controllers_.Count; ++i)
            {
                if (!controllers_[i].HideCtrl(isChildCall))
                {
                    return false;
                }
            }

            return true;
        }

        public virtual void ShowCtrl([MarshalAs(UnmanagedType.U1)] bool bringToFront)
        {
            for (int i = 0; i < controllers_.Count; ++i)
            {
                controllers_[i].ShowCtrl(bringToFront);
            }
        }

        public virtual void SetMotherController(IController motherController)
        {
            // Children receive the same mother controller as this group rather than the group
            // itself. With children A and B and mother M, A, B and this group all end up pointing
            // at M.
            motherController_ = motherController;

            for (int i = 0; i < controllers_.Count; ++i)
            {
                controllers_[i].SetMotherController(motherController);
            }
        }

        public virtual void AddChild(IController controller)
        {
            // The same controller object is handed to each child in turn, so each child's own
            // AddChild decides how it is attached.
            for (int i = 0; i < controllers_.Count; ++i)
            {
                controllers_[i].AddChild(controller);
            }
        }

        public virtual void RemoveChild(IController controller)
        {
            for (int i = 0; i < controllers_.Count; ++i)
            {
                controllers_[i].RemoveChild(controller);
            }
        }

        public virtual void SetWindowPossiblity([MarshalAs(UnmanagedType.U1)] bool isPossible)
        {
            for (int i = 0; i < controllers_.Count; ++i)
            {
                controllers_[i].SetWindowPossiblity(isPossible);
            }
        }

        /* 
         * Properties
         */

        public void InsertController(IController controller)
        {
            // The container is set before Add, so the child gets the very list it sits in and can
            // reach its siblings through it. There is no duplicate check: inserting the same
            // controller twice lists it twice and forwards every call to it twice.
            controller.ControllerContainer = controllers_;
            controllers_.Add(controller);
        }

        /// <summary>
        /// Returns the live list. Adding to it directly bypasses InsertController, so the new entry
        /// never gets its ControllerContainer set.
        /// </summary>
        public System.Collections.ObjectModel.Collection<IController> Controllers
        {
            get { return controllers_; }
        }

        public virtual bool IsProperty
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return false; }
        }

        public virtual string VariableIdentifier
        {
            get { return variableIdentifier_; }
            set { variableIdentifier_ = value; }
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

        public virtual unsafe AnyVariable* CurrentVariable
        {
            get
            {
                return currentVariable_;
            }
            set
            {
                // The local value is stored before the children are updated, so a child that reads
                // back through its container sees the new value here.
                currentVariable_ = value;

                for (int i = 0; i < controllers_.Count; ++i)
                {
                    controllers_[i].CurrentVariable = value;
                }
            }
        }

        public virtual unsafe Operation* CurrentOperation
        {
            get
            {
                return currentOperation_;
            }
            set
            {
                currentOperation_ = value;

                for (int i = 0; i < controllers_.Count; ++i)
                {
                    controllers_[i].CurrentOperation = value;
                }
            }
        }

        public virtual bool IsExternalWidget
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return isExternalWidget_;
            }

            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                isExternalWidget_ = value;

                for (int i = 0; i < controllers_.Count; ++i)
                {
                    controllers_[i].IsExternalWidget = value;
                }
            }
        }

        public virtual IController Manipulator
        {
            // There is no manipulator at group level: the getter always yields null and the setter
            // discards its value.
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
            get
            {
                return argumentState_;
            }
            set
            {
                argumentState_ = value;

                for (int i = 0; i < controllers_.Count; ++i)
                {
                    controllers_[i].ControllerState = value;
                }
            }
        }

        public virtual System.Windows.Forms.Control Control
        {
            get
            {
                // Each read builds a new Label that has no parent. Two reads therefore never
                // return the same object, and only the name "MultiController" identifies it.
                System.Windows.Forms.Label dummy = new System.Windows.Forms.Label();
                dummy.Name = "MultiController";
                return dummy;
            }
        }

        public virtual bool IsStructure
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return true; }
        }
    }
}
