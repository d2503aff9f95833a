using System;
using System.Reflection;
using System.Windows.Forms;
using Viz;

namespace obroRex
{
    /// <summary>
    /// The parameterType → controller mapping that the operation form and the property sheets
    /// share, and the wiring of a controller's event delegate to its receiver.
    /// </summary>
    partial class ControllerFactory
    {
        /// <summary>
        /// Registers each page class's page nodes from the catalogue, once and in page order,
        /// before the first controller is made.
        /// </summary>
        static ControllerFactory()
        {
            foreach (int node in Catalogue.GetPages(parameterType.Morpho))
                MorphoPropertyPageController.AddNode(node);
            foreach (int node in Catalogue.GetPages(parameterType.EdgePoint))
                EdgePointPropertyPageController.AddNode(node);
        }

        public static unsafe IController CreateController(Form parentForm, Engine* engine, AnyVariable* variable, int argumentNode, int argumentIndex, int operationID, bool reset, bool isProperty)
        {
            switch (Catalogue.Get(argumentNode).Type)
            {
                case parameterType.String:
                    return new StringController(engine, variable, argumentNode, argumentIndex, operationID, reset, isProperty);
                case parameterType.Int:
                    return new IntController(engine, variable, argumentNode, argumentIndex, operationID, reset, isProperty);
                case parameterType.Float:
                    return new FloatController(engine, variable, argumentNode, argumentIndex, operationID, reset, isProperty);
                case parameterType.Bool:
                    return new BoolController(engine, variable, argumentNode, argumentIndex, operationID, reset, isProperty);
                case parameterType.Enum:
                    return new EnumController(engine, variable, argumentNode, argumentIndex, operationID, reset, isProperty);
                case parameterType.XY:
                    return new XYController(engine, variable, argumentNode, argumentIndex, operationID, reset, isProperty);
                case parameterType.RGB:
                    return new RgbController(engine, variable, argumentNode, argumentIndex, operationID, reset, isProperty);
                case parameterType.Image:
                    return new ImageController(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset);
                case parameterType.Morpho:
                    return new MorphoPropertyPageController(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset);
                case parameterType.EdgePoint:
                {
                    // The grid goes on the sheet's page, the plot is a window of its own, and the
                    // gauge is drawn on the input image; the three report through the sheet.
                    EdgePointPropertyPageController sheet = new EdgePointPropertyPageController(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset);
                    EdgePointPlotController plot = new EdgePointPlotController(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset);
                    plot.WindowFormMode = true;
                    IController[] externals = { new EdgePointFeaturesController(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset), plot, new EdgePointController(engine, variable, argumentNode, argumentIndex, operationID, reset) };
                    foreach (IController external in externals)
                    {
                        sheet.InsertExternalController(external);
                        SetEventDelegate(external, sheet, "DispatchEvent");
                    }
                    sheet.BuildPropertySheet();
                    return sheet;
                }
                default:
                    throw new NotImplementedException(Catalogue.Get(argumentNode).Type + " has no controller");
            }
        }

        /// <summary>
        /// Points the controller's controllerEventDelegate_ (each controller class declares its own
        /// delegate type) at the receiver's method of that name, the most derived one.
        /// </summary>
        public static void SetEventDelegate(object controller, object receiver, string methodName)
        {
            FieldInfo field = controller.GetType().GetField("controllerEventDelegate_", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (field == null)
                return;
            MethodInfo method = receiver.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                ?? receiver.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            field.SetValue(controller, Delegate.CreateDelegate(field.FieldType, receiver, method));
        }
    }
}
