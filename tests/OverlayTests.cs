/*
 * Drives the main window through its operation handler, read by reflection, to check an edge point
 * gauge over a two-step image. It covers the edges the gauge lists in its grid, how polarity and
 * contrast threshold filter them, and how dragging its start on the image view moves it. It also
 * covers how its plot and sheet pin into the parameters panel, and how MDI child windows are
 * restacked. Each test gets a freshly shown MainForm from the constructor, which Dispose releases,
 * so tests share no window. Private fields and protected mouse handlers are reached by reflection,
 * so each step runs the same code as a user's action.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Viz;
using Xunit;

namespace obroRex.Tests
{
    /// <summary>The edge point gauge as the main window shows it: overlay, grid, plot, pinning and stacking.</summary>
    public unsafe class OverlayTests : IDisposable
    {
        private readonly MainForm form_ = new MainForm();
        private readonly OperationHandler handler_;
        private readonly ParametersPanel panel_;

        public OverlayTests()
        {
            form_.Show();
            // The handler sits in a private field of MainForm, so it is read by reflection; the
            // parameters panel that the pinning test checks is taken from it.
            handler_ = (OperationHandler)typeof(MainForm).GetField("operationHandler_", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form_);
            panel_ = handler_.parametersPanel_;
        }

        public void Dispose()
        {
            form_.Dispose();
        }

        private static int Node(int parent, string name)
        {
            // Searches the top menus when parent is negative, and otherwise the parent's children;
            // Single throws when no node or several nodes carry that name, so a renamed catalogue
            // entry fails here.
            return (parent < 0 ? Catalogue.GetMenus() : Catalogue.GetChildren(parent)).Single(n => Catalogue.Get(n).Name == name);
        }

        /// <summary>
        /// Reads a 320 x 120 image, grey 50 but 200 from x = 100 to 199 (a rising then a falling
        /// step), then adds an edge point gauge on it.
        /// </summary>
        private EdgePointPropertyPageController AddEdgePointOnSteps()
        {
            // The image is written to a uniquely named temporary PNG, so the Read from File
            // operation loads it like any user file.
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".png");
            using (Bitmap bitmap = new Bitmap(320, 120))
            {
                // Columns 100 to 199 are 200 and the rest are 50, so the profile rises between x =
                // 99 and 100 and falls between 199 and 200. The gauge reports these edges as 99.50
                // and 199.50, each with a contrast of 200 - 50 = 150.
                for (int y = 0; y < 120; y++)
                    for (int x = 0; x < 320; x++)
                        bitmap.SetPixel(x, y, x >= 100 && x < 200 ? Color.FromArgb(200, 200, 200) : Color.FromArgb(50, 50, 50));
                bitmap.Save(path);
            }
            int file = Node(-1, "File");
            int image = Node(file, "Image");
            // The read operation's first local controller is its file name, and ApplyOperation
            // runs it, so the gauge added next has an image to measure.
            handler_.NewOperation(file, image, Node(image, "Read from File"));
            ((StringController)handler_.currentCommandPanel_.localControllers_[0]).Value = path;
            handler_.ApplyOperation();

            int gauging = Node(-1, "Edge Gauging");
            int gauges = Node(gauging, "Gauges");
            // The edge point operation is left current and not applied; its property page is the
            // single controller of that type on the command panel.
            handler_.NewOperation(gauging, gauges, Node(gauges, "Edge Point"));
            return handler_.currentCommandPanel_.localControllers_.OfType<EdgePointPropertyPageController>().Single();
        }

        private static T External<T>(PropertySheetController sheet)
        {
            // The sheet keeps its plot, grid and other external controllers in the private
            // propertyControllers_ collection; Single requires exactly one controller of type T
            // there.
            FieldInfo field = typeof(PropertySheetController).GetField("propertyControllers_", BindingFlags.Instance | BindingFlags.NonPublic);
            return ((System.Collections.ObjectModel.Collection<IController>)field.GetValue(sheet)).OfType<T>().Single();
        }

        /// <summary>The controller of the sheet's property of that name.</summary>
        private static IController Property(PropertySheetController sheet, string name)
        {
            // propertySheet_ is the sheet's private command panel, and its local controllers are
            // matched by the catalogue name of their node.
            CommandPanel page = (CommandPanel)typeof(PropertySheetController).GetField("propertySheet_", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(sheet);
            return page.localControllers_.Single(c => Catalogue.Get(c.ControllerNode).Name == name);
        }

        /// <summary>Types the threshold into its text box, as the user does.</summary>
        private static void SetThreshold(PropertySheetController sheet, int threshold)
        {
            // Setting the text of textBox1 raises the same change as typing, and the tests read
            // the grid right after, so the gauge reruns on that change.
            Property(sheet, "Contrast Threshold").Control.Controls.Find("textBox1", true)[0].Text = threshold.ToString();
        }

        /// <summary>The grid's rows: X and polarity of each edge.</summary>
        private static string[] Rows(EdgePointFeaturesController grid)
        {
            // Cell 1 holds the edge's X with two decimals and cell 4 its polarity, giving rows
            // such as 99.50 Rising.
            return grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value + " " + r.Cells[4].Value).ToArray();
        }

        private static void Mouse(Control control, string method, int x, int y)
        {
            // OnMouseDown, OnMouseMove and OnMouseUp are protected on Control, so they are invoked
            // with a single left-button press at (x, y) in the control's coordinates.
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        /// <summary>
        /// Polarity Falling keeps only the edge at 199.50. With Any selected again, a threshold of
        /// 150 keeps both edges of contrast 150 and 151 drops them, so an edge passes when its
        /// contrast is at least the threshold.
        /// </summary>
        [Fact]
        public void TheGaugeFindsTheStepsWithTheirPolarities()
        {
            EdgePointPropertyPageController sheet = AddEdgePointOnSteps();
            EdgePointFeaturesController grid = External<EdgePointFeaturesController>(sheet);
            Assert.Equal("", form_.toolStripStatusLabel1.Text);
            Assert.Equal(new[] { "99.50 Rising", "199.50 Falling" }, Rows(grid));

            RadioButtonGroupWidget polarity = (RadioButtonGroupWidget)Property(sheet, "Polarity").Control;
            polarity.SelectItem("Falling");
            Assert.Equal(new[] { "199.50 Falling" }, Rows(grid));
            polarity.SelectItem("Any");
            SetThreshold(sheet, 150);
            Assert.Equal(2, Rows(grid).Length);
            SetThreshold(sheet, 151);
            Assert.Empty(Rows(grid));
        }

        [Fact]
        public void DraggingTheStartOfTheGaugeOnTheImageMovesItAndChangesTheEdges()
        {
            EdgePointPropertyPageController sheet = AddEdgePointOnSteps();
            EdgePointFeaturesController grid = External<EdgePointFeaturesController>(sheet);
            ImageController image = handler_.currentCommandPanel_.localControllers_.OfType<ImageController>().Single();
            Assert.Equal(new[] { "99.50 Rising", "199.50 Falling" }, Rows(grid));

            // The gauge lies across the middle, half the width long: from (80, 60) to (240, 60).
            Mouse(image.pictureBox2, "OnMouseDown", 81, 61);
            // Pressing near the start at (80, 60) grabs that end; the move and the release at x =
            // 150 drag it there while the end stays at 240.
            Mouse(image.pictureBox2, "OnMouseMove", 120, 61);
            Mouse(image.pictureBox2, "OnMouseUp", 150, 60);
            Assert.Equal(new[] { "199.50 Falling" }, Rows(grid));
            EdgePointGauge gauge = (EdgePointGauge)Variable.OfTool(AnyVariable.GetTool(sheet.CurrentVariable)).Value;
            // The gauge now spans 150 to 240, so Length is 240 - 150 = 90 and X, its centre, is
            // (150 + 240) / 2 = 195. The rising edge at 99.50 lies outside that span, so only the
            // falling edge remains.
            Assert.Equal(195, gauge.X);
            Assert.Equal(90, gauge.Length);

            Bitmap canvas = (Bitmap)image.pictureBox2.Image;
            // The redrawn view paints the gauge in lime at (170, 60), inside the new span, while
            // (120, 60), no longer covered, shows the image's grey 200.
            Assert.Equal(Color.Lime.ToArgb(), canvas.GetPixel(170, 60).ToArgb());
            Assert.Equal(Color.FromArgb(200, 200, 200).ToArgb(), canvas.GetPixel(120, 60).ToArgb());
        }

        [Fact]
        public void PinnedPlotAndSheetStayInTheParametersPanelAndRerunTheirOperation()
        {
            EdgePointPropertyPageController sheet = AddEdgePointOnSteps();
            EdgePointFeaturesController grid = External<EdgePointFeaturesController>(sheet);
            EdgePointPlotController plot = External<EdgePointPlotController>(sheet);
            // The operation pointer is kept before the selection changes, so the pin checks below
            // still refer to the edge point operation.
            Viz.Operation* operation = sheet.CurrentOperation;

            // Clicking the pin icon of the plot and then of the sheet pins both to the parameters
            // panel, which then shows.
            plot.pictureBox1_Click(plot.pictureBox1, EventArgs.Empty);
            sheet.pictureBox1_Click(sheet.pictureBox1, EventArgs.Empty);
            Assert.True(handler_.IsPined(operation, plot, plot.ControllerNode, false));
            Assert.True(handler_.IsPined(operation, sheet, sheet.ControllerNode, false));
            Assert.True(panel_.Visible);

            // Selecting the read operation at index 0 keeps the pinned controllers visible. A
            // threshold typed on the pinned sheet still reruns the edge point gauge without making
            // its operation current.
            handler_.SelectOperationFromList(0, false);
            Assert.True(plot.Visible);
            Assert.True(sheet.Visible);
            SetThreshold(sheet, 151);
            Assert.Empty(Rows(grid));
            Assert.Equal(0, handler_.CurrentOperationID);

            // A second click on the plot's icon unpins it.
            plot.pictureBox1_Click(plot.pictureBox1, EventArgs.Empty);
            Assert.False(handler_.IsPined(operation, plot, plot.ControllerNode, false));

            // The widget is built for the first property of the first edge point page and parked
            // in its own panel, so the move into the parameters panel and back can be checked
            // against that parent.
            IntController widget = new IntController(null, Variable.Of(sheet.CurrentVariable).Native, Catalogue.GetChildren(Catalogue.GetPages(parameterType.EdgePoint)[0])[0], 0, 1, false, true);
            Panel home = new Panel();
            home.Controls.Add(widget);
            // Adding moves the widget into the parameters panel's form; removing returns it to the
            // panel it came from and leaves it unpinned.
            handler_.AddControllerToParametersPanel(operation, widget, widget.ControllerNode, true);
            Assert.Same(panel_, widget.FindForm());
            handler_.RemoveControllerFromParametersPanel(operation, widget, widget.ControllerNode, true);
            Assert.Same(home, widget.Parent);
            Assert.False(handler_.IsPined(operation, widget, widget.ControllerNode, true));
        }

        [Fact]
        public void StackingCallsRestackTheWindowsThroughTheUser32StandIn()
        {
            // Two MDI children of the main form are shown, and the MDI client's handle is the
            // parent whose top child GetTopForm reports.
            Form first = new Form { MdiParent = form_, Text = "first" };
            Form second = new Form { MdiParent = form_, Text = "second" };
            first.Show();
            second.Show();
            IntPtr client = form_.Controls.OfType<MdiClient>().Single().Handle;

            // SetZOrderTop raises first, SetZOrder(first, second) then leaves second on top, and
            // SetZOrderBottom(second) moves it off the top.
            ZOrder.SetZOrderTop(first);
            Assert.Equal(first.Handle, ZOrder.GetTopForm(client));
            ZOrder.SetZOrder(first, second);
            Assert.Equal(second.Handle, ZOrder.GetTopForm(client));
            ZOrder.SetZOrderBottom(second);
            Assert.NotEqual(second.Handle, ZOrder.GetTopForm(client));
        }
    }
}
