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
            foreach (int node in Catalogue.GetPages(parameterType.EdgeLine))
                EdgeLinePropertyPageController.AddNode(node);
            foreach (int node in Catalogue.GetPages(parameterType.EdgeArc))
                EdgeArcPropertyPageController.AddNode(node);
            foreach (int node in Catalogue.GetPages(parameterType.EdgeEllipse))
                EdgeEllipsePropertyPageController.AddNode(node);
            foreach (int node in Catalogue.GetPages(parameterType.EdgeRectangle))
                EdgeRectanglePropertyPageController.AddNode(node);
            foreach (int node in Catalogue.GetPages(parameterType.EdgeMap))
                EdgeMapPropertyPageController.AddNode(node);
            foreach (int node in Catalogue.GetPages(parameterType.SnakeGauge))
                SnakeGaugePropertyPageController.AddNode(node);
            foreach (int node in Catalogue.GetPages(parameterType.Path))
                PathPropertyPageController.AddNode(node);
            foreach (int node in Catalogue.GetPages(parameterType.Comparator))
                ComparatorPropertyPageController.AddNode(node);
            foreach (int node in Catalogue.GetPages(parameterType.Histogram))
                HistogramPropertyPageController.AddNode(node);
            foreach (int node in Catalogue.GetPages(parameterType.Profile))
                ProfilePropertyPageController.AddNode(node);
            foreach (int node in Catalogue.GetPages(parameterType.Blobs))
                BlobsPropertyPageController.AddNode(node);
            foreach (int node in Catalogue.GetPages(parameterType.Mask))
                MaskPropertyPageController.AddNode(node);
            foreach (int node in Catalogue.GetPages(parameterType.Geometry))
                GeometryPropertyPageController.AddNode(node);
            foreach (int node in Catalogue.GetPages(parameterType.Locator))
                LocatorPropertyPageController.AddNode(node);
            foreach (int node in Catalogue.GetPages(parameterType.ShapeMatcher))
                ShapeMatcherPropertyPageController.AddNode(node);
            foreach (int node in Catalogue.GetPages(parameterType.Code1DReader))
                Code1DReaderPropertyPageController.AddNode(node);
            foreach (int node in Catalogue.GetPages(parameterType.Code2DReader))
                Code2DReaderPropertyPageController.AddNode(node);
            foreach (int node in Catalogue.GetPages(parameterType.CharReader))
                ReaderPropertyPageController.AddNode(node);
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
                    AddExternals(sheet, externals);
                    sheet.BuildPropertySheet();
                    return sheet;
                }
                case parameterType.Locator:
                {
                    // The grid goes on the sheet's page and the regions and matches are drawn on
                    // the input image, written on as the sheet's boxes ask; both report through
                    // the sheet.
                    LocatorPropertyPageController sheet = new LocatorPropertyPageController(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset);
                    LocatorController regions = new LocatorController(engine, variable, argumentNode, argumentIndex, operationID, reset);
                    regions.propertySheet_ = sheet;
                    IController[] externals = { new LocatorFeaturesController(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset), regions };
                    AddExternals(sheet, externals);
                    sheet.BuildPropertySheet();
                    return sheet;
                }
                case parameterType.ShapeMatcher:
                {
                    // The sheet builds its page itself; the plot is a window of its own, under
                    // the image's.
                    ShapeMatcherPropertyPageController sheet = new ShapeMatcherPropertyPageController(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset);
                    ShapeMatcherController plot = new ShapeMatcherController(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset);
                    plot.Location = new System.Drawing.Point(640, 360);
                    plot.WindowFormMode = true;
                    AddExternals(sheet, plot);
                    return sheet;
                }
                case parameterType.Code1DReader:
                case parameterType.Code2DReader:
                {
                    // The sheets build their pages themselves; the reader's window is drawn on
                    // the input image and reports through the sheet.
                    PropertySheetController sheet;
                    IController window;
                    if (Catalogue.Get(argumentNode).Type == parameterType.Code1DReader)
                    {
                        sheet = new Code1DReaderPropertyPageController(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset);
                        window = new Code1DReaderController(engine, variable, argumentNode, argumentIndex, operationID, reset);
                    }
                    else
                    {
                        sheet = new Code2DReaderPropertyPageController(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset);
                        window = new Code2DReaderController(engine, variable, argumentNode, argumentIndex, operationID, reset);
                    }
                    AddExternals(sheet, window);
                    return sheet;
                }
                case parameterType.CharReader:
                {
                    // The plot goes on the sheet's "Font" page and the reader's window is drawn
                    // on the input image; both report through the sheet.
                    ReaderPropertyPageController sheet = new ReaderPropertyPageController(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset);
                    IController[] externals = { new ReaderPlotController(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset), new CharReaderController(engine, variable, argumentNode, argumentIndex, operationID, reset) };
                    AddExternals(sheet, externals);
                    sheet.BuildPropertySheet();
                    return sheet;
                }
                case parameterType.Histogram:
                {
                    // The plot goes on the sheet's page and reports through the sheet.
                    HistogramPropertyPageController sheet = new HistogramPropertyPageController(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset);
                    HistogramPlotController plot = new HistogramPlotController(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset);
                    AddExternals(sheet, plot);
                    sheet.BuildPropertySheet();
                    return sheet;
                }
                case parameterType.Profile:
                case parameterType.Blobs:
                {
                    // The plot (grid) goes on the sheet's page and the segment (the blobs) is
                    // drawn on the input image; both report through the sheet.
                    PropertySheetController sheet;
                    IController[] externals;
                    if (Catalogue.Get(argumentNode).Type == parameterType.Profile)
                    {
                        sheet = new ProfilePropertyPageController(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset);
                        externals = new IController[] { new ProfilPlotController(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset), new ProfileController(engine, variable, argumentNode, argumentIndex, operationID, reset) };
                    }
                    else
                    {
                        sheet = new BlobsPropertyPageController(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset);
                        BlobsController blobs = new BlobsController(engine, variable, argumentNode, argumentIndex, operationID, reset);
                        blobs.sheet_ = sheet;
                        externals = new IController[] { new BlobsFeaturesController(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset), blobs };
                    }
                    AddExternals(sheet, externals);
                    if (sheet is ProfilePropertyPageController)
                        ((ProfilePropertyPageController)sheet).BuildPropertySheet();
                    else
                        ((BlobsPropertyPageController)sheet).BuildPropertySheet();
                    return sheet;
                }
                case parameterType.IntProfil:
                case parameterType.IntThicknessProfil:
                case parameterType.XYProfil:
                {
                    // The profile's position, thickness and anchor read its segment through a
                    // manipulator on the operation's profile argument.
                    IController controller;
                    if (Catalogue.Get(argumentNode).Type == parameterType.IntProfil)
                        controller = new IntProfilController(engine, variable, argumentNode, argumentIndex, operationID, reset);
                    else if (Catalogue.Get(argumentNode).Type == parameterType.IntThicknessProfil)
                        controller = new IntThicknessProfilController(engine, variable, argumentNode, argumentIndex, operationID, reset);
                    else
                        controller = new XYProfilController(engine, variable, argumentNode, argumentIndex, operationID, reset);
                    int[] arguments = Catalogue.GetChildren(Catalogue.Get(argumentNode).Parent);
                    for (int i = 0; i < arguments.Length; i++)
                        if (Catalogue.Get(arguments[i]).Type == parameterType.Profile)
                            controller.Manipulator = new ProfileController(engine, Viz.Engine.GetArgument(engine, operationID, i), arguments[i], i, operationID, reset);
                    return controller;
                }
                case parameterType.Mask:
                case parameterType.Geometry:
                {
                    // The sheets build their pages themselves; the region (the points and their
                    // measures) is drawn on the input image and reports through the sheet.
                    PropertySheetController sheet;
                    IController[] externals;
                    if (Catalogue.Get(argumentNode).Type == parameterType.Mask)
                    {
                        sheet = new MaskPropertyPageController(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset);
                        externals = new IController[] { new MaskController(engine, variable, argumentNode, argumentIndex, operationID, reset) };
                    }
                    else
                    {
                        sheet = new GeometryPropertyPageController(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset);
                        externals = new IController[] { new QuadController(engine, variable, argumentNode, argumentIndex, operationID, reset), new GeometryController(engine, variable, argumentNode, argumentIndex, operationID, reset) };
                    }
                    AddExternals(sheet, externals);
                    return sheet;
                }
                case parameterType.EdgeLine:
                {
                    // The plot is a window of its own and the gauge is drawn on the input image,
                    // its sample points as the sheet's box asks; both report through the sheet.
                    EdgeLinePropertyPageController sheet = new EdgeLinePropertyPageController(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset);
                    EdgeLineController gauge = new EdgeLineController(engine, variable, argumentNode, argumentIndex, operationID, reset);
                    gauge.propertySheet_ = sheet;
                    AddExternals(sheet, GaugeViews.InWindow(new EdgeLinePlotController(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset)), gauge);
                    sheet.BuildPropertySheet();
                    return sheet;
                }
                case parameterType.EdgeArc:
                {
                    // The plot is a window of its own and the gauge is drawn on the input image,
                    // its sample points as the sheet's box asks; both report through the sheet.
                    EdgeArcPropertyPageController sheet = new EdgeArcPropertyPageController(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset);
                    EdgeArcController gauge = new EdgeArcController(engine, variable, argumentNode, argumentIndex, operationID, reset);
                    gauge.propertySheet_ = sheet;
                    AddExternals(sheet, GaugeViews.InWindow(new EdgeArcPlotController(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset)), gauge);
                    sheet.BuildPropertySheet();
                    return sheet;
                }
                case parameterType.EdgeEllipse:
                {
                    // The plot is a window of its own and the gauge is drawn on the input image,
                    // its sample points as the sheet's box asks; both report through the sheet.
                    EdgeEllipsePropertyPageController sheet = new EdgeEllipsePropertyPageController(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset);
                    EdgeEllipseController gauge = new EdgeEllipseController(engine, variable, argumentNode, argumentIndex, operationID, reset);
                    gauge.propertySheet_ = sheet;
                    AddExternals(sheet, GaugeViews.InWindow(new EdgeEllipsePlotController(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset)), gauge);
                    sheet.BuildPropertySheet();
                    return sheet;
                }
                case parameterType.EdgeRectangle:
                {
                    // The plot is a window of its own and the gauge is drawn on the input image,
                    // its sample points as the sheet's box asks; both report through the sheet.
                    EdgeRectanglePropertyPageController sheet = new EdgeRectanglePropertyPageController(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset);
                    EdgeRectangleController gauge = new EdgeRectangleController(engine, variable, argumentNode, argumentIndex, operationID, reset);
                    gauge.propertySheet_ = sheet;
                    AddExternals(sheet, GaugeViews.InWindow(new EdgeRectanglePlotController(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset)), gauge);
                    sheet.BuildPropertySheet();
                    return sheet;
                }
                case parameterType.EdgeMap:
                {
                    // The edge map is drawn on the input image as the sheet's box asks, and
                    // reports through the sheet.
                    EdgeMapPropertyPageController sheet = new EdgeMapPropertyPageController(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset);
                    EdgeMapController edgeMap = new EdgeMapController(engine, variable, argumentNode, argumentIndex, operationID, reset);
                    edgeMap.propertySheet_ = sheet;
                    AddExternals(sheet, edgeMap);
                    sheet.BuildPropertySheet();
                    return sheet;
                }
                case parameterType.SnakeGauge:
                case parameterType.Comparator:
                {
                    // The sheets build their pages themselves; the snake or the region is drawn
                    // on the input image and reports through the sheet.
                    PropertySheetController sheet;
                    IController tool;
                    if (Catalogue.Get(argumentNode).Type == parameterType.SnakeGauge)
                    {
                        sheet = new SnakeGaugePropertyPageController(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset);
                        tool = new SnakeGaugeController(engine, variable, argumentNode, argumentIndex, operationID, reset);
                    }
                    else
                    {
                        sheet = new ComparatorPropertyPageController(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset);
                        tool = new ComparatorController(engine, variable, argumentNode, argumentIndex, operationID, reset);
                    }
                    AddExternals(sheet, tool);
                    return sheet;
                }
                case parameterType.Path:
                {
                    // The path and its sites are drawn on the input image, the current site
                    // dragged there; its place and which site it is (the "Sites" page's
                    // properties) are edited on the sheet's page. All report through the sheet.
                    PathPropertyPageController sheet = new PathPropertyPageController(parentForm, engine, variable, argumentNode, argumentIndex, operationID, reset);
                    PathController path = new PathController(engine, variable, argumentNode, argumentIndex, operationID, reset);
                    int[] sites = Catalogue.GetChildren(Catalogue.GetPages(parameterType.Path)[1]);
                    IntPathController currentSite = new IntPathController(engine, variable, sites[1], 1, operationID, reset);
                    currentSite.Manipulator = path;
                    IController[] externals = { path, new SiteController(engine, variable, sites[0], 0, operationID, reset, true), currentSite };
                    AddExternals(sheet, externals);
                    sheet.BuildPropertySheet();
                    return sheet;
                }
                default:
                    throw new NotImplementedException(Catalogue.Get(argumentNode).Type + " has no controller");
            }
        }

        /// <summary>The sheet takes the controllers as external ones, which report through it.</summary>
        private static void AddExternals(PropertySheetController sheet, params IController[] externals)
        {
            foreach (IController external in externals)
            {
                sheet.InsertExternalController(external);
                SetEventDelegate(external, sheet, "DispatchEvent");
            }
        }

        /// <summary>
        /// Points the controller's controllerEventDelegate_ (each controller class declares its own
        /// delegate type) at the receiver's method of that name, the most derived one.
        /// </summary>
        public static void SetEventDelegate(object controller, object receiver, string methodName)
        {
            FieldInfo field = controller.GetType().GetField("controllerEventDelegate_", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            MethodInfo method = receiver.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                ?? receiver.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            field.SetValue(controller, Delegate.CreateDelegate(field.FieldType, receiver, method));
        }
    }
}
