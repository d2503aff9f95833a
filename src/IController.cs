using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace obroRex
{
    /// <summary>
    /// What every controller of an operation argument or a tool property offers: the operation
    /// handler, the command panels and the parameters panel reach controllers only through it.
    /// </summary>
    public interface IController
    {
        void UpdateControl(bool isChildCall, bool isMouseLeftButtonDown);
        void UpdateProperty();
        void UpdateChildControl();
        bool HideCtrl(bool isChildCall);
        void ShowCtrl(bool bringToFront);
        void SetMotherController(IController motherController);
        void AddChild(IController child);
        void RemoveChild(IController child);
        void SetWindowPossiblity(bool isPossible);

        bool IsProperty { get; }
        string VariableIdentifier { get; set; }
        string ControllerName { get; set; }
        int ControllerNode { get; }
        Collection<IController> ControllerContainer { get; set; }
        unsafe Viz.AnyVariable* CurrentVariable { get; set; }
        unsafe Viz.Operation* CurrentOperation { get; set; }
        bool IsExternalWidget { get; set; }
        IController Manipulator { get; set; }
        IController MotherController { get; }
        attributeValue ControllerAttributes { get; }
        parameterType ControllerType { get; }
        controllerState ControllerState { get; set; }
        Control Control { get; }
        bool IsStructure { get; }
    }
}
