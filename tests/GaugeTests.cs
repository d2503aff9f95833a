/*
 * Each test builds a fresh main window, writes a synthetic grey image to a temporary PNG and reads
 * it with the "Read from File" operation. It then adds a gauge or tool by walking the catalogue's
 * menu tree by name. Private members are reached through reflection: the window's operation
 * handler, a sheet's page and outside controllers, and the protected mouse handlers of Control.
 * Any rename of those members breaks the tests. After each change, made through a controller, the
 * engine or the mouse, the tests read back the gauge's edges, the variable's value or the drawn
 * canvas. They compare these with positions worked out from the known geometry.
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
    /// <summary>
    /// The gauges measured along scan lines, the edge map, the snake gauge, the path and the
    /// comparator, as the main window runs them on an image of known shapes; and the substitution
    /// of an operation by another choice of its class.
    /// </summary>
    public unsafe class GaugeTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so every test gets its own
        /// window and handler, and Dispose closes that window afterwards.
        /// </summary>
        private readonly MainForm form_ = new MainForm();
        private readonly OperationHandler handler_;

        public GaugeTests()
        {
            form_.Show();
            // The handler sits in the private field operationHandler_, so it is read by reflection
            // after the form is shown.
            handler_ = (OperationHandler)typeof(MainForm).GetField("operationHandler_", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form_);
        }

        public void Dispose()
        {
            form_.Dispose();
        }

        private static int Node(int parent, string name)
        {
            // A negative parent searches the top-level menus, and any other value searches that
            // node's children. Single throws if the name is missing there or appears twice.
            return (parent < 0 ? Catalogue.GetMenus() : Catalogue.GetChildren(parent)).Single(n => Catalogue.Get(n).Name == name);
        }

        /// <summary>
        /// Reads a 320 x 240 image, grey 40, with a disc of grey 200 and radius 50 round (90, 120)
        /// and a rectangle of grey 200 from (180, 70) to (279, 169); with patch, the 10 x 10
        /// square at (220, 110) is grey 120.
        /// </summary>
        private void ReadShapes(bool patch)
        {
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".png");
            using (Bitmap bitmap = new Bitmap(320, 240))
            {
                for (int y = 0; y < 240; y++)
                    for (int x = 0; x < 320; x++)
                    {
                        // A pixel belongs to the disc when its squared distance to (90, 120) is at
                        // most 2500, the square of radius 50. For example, (140, 120) gives 2500
                        // and is bright, while (141, 120) gives 2601 and is dark. The rectangle
                        // bounds are half-open, so x runs 180 to 279.
                        int grey = (x - 90) * (x - 90) + (y - 120) * (y - 120) <= 2500 || (x >= 180 && x < 280 && y >= 70 && y < 170) ? 200 : 40;
                        // The patch is applied after the shape test and lies wholly inside the
                        // rectangle. Exactly its 100 pixels therefore differ between the patched
                        // and plain images.
                        if (patch && x >= 220 && x < 230 && y >= 110 && y < 120)
                            grey = 120;
                        bitmap.SetPixel(x, y, Color.FromArgb(grey, grey, grey));
                    }
                // The file name comes from a new Guid, so two reads in one test never share a
                // file.
                bitmap.Save(path);
            }
            int file = Node(-1, "File");
            int image = Node(file, "Image");
            handler_.NewOperation(file, image, Node(image, "Read from File"));
            ((StringController)handler_.currentCommandPanel_.localControllers_[0]).Value = path;
            handler_.ApplyOperation();
        }

        /// <summary>Adds the operation of that menu, class and name, and gives its property sheet.</summary>
        private PropertySheetController Add(string menu, string className, string operation)
        {
            int menuNode = Node(-1, menu);
            int classNode = Node(menuNode, className);
            handler_.NewOperation(menuNode, classNode, Node(classNode, operation));
            // Single throws unless the new operation's panel holds exactly one property sheet.
            return handler_.currentCommandPanel_.localControllers_.OfType<PropertySheetController>().Single();
        }

        private ImageController InputImage()
        {
            // The first image controller is the input canvas; tests press on pictureBox2 and read
            // its drawn pixels.
            return handler_.currentCommandPanel_.localControllers_.OfType<ImageController>().First();
        }

        /// <summary>Runs the operation again after the engine's gauge was changed directly.</summary>
        private void Rerun(PropertySheetController sheet)
        {
            // Values written straight into the engine through Set bypass the sheet, so this run is
            // needed before the shape can show them.
            handler_.DoRun(sheet.CurrentOperation, sheet.CurrentVariable, true, false, false, false);
        }

        private static T External<T>(PropertySheetController sheet)
        {
            FieldInfo field = typeof(PropertySheetController).GetField("propertyControllers_", BindingFlags.Instance | BindingFlags.NonPublic);
            // propertyControllers_ holds the controllers kept outside the property page, such as
            // the plot, site and path index. Exactly one of type T must be present.
            return ((System.Collections.ObjectModel.Collection<IController>)field.GetValue(sheet)).OfType<T>().Single();
        }

        /// <summary>The controller of the sheet's property of that name, on the page shown.</summary>
        private static IController Property(PropertySheetController sheet, string name)
        {
            // Only the page currently shown is searched. Controllers are matched by the name of
            // their catalogue node.
            CommandPanel page = (CommandPanel)typeof(PropertySheetController).GetField("propertySheet_", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(sheet);
            return page.localControllers_.Single(c => Catalogue.Get(c.ControllerNode).Name == name);
        }

        private static void Type(IController controller, string text)
        {
            // The first control named textBox1 anywhere under the controller receives the text.
            // The tests read the gauge's result right after the change.
            controller.Control.Controls.Find("textBox1", true)[0].Text = text;
        }

        private static void Mouse(Control control, string method, int x, int y)
        {
            // OnMouseDown and OnMouseUp are protected, so they are invoked by reflection. Each
            // raises a left-button event with one click at (x, y) in the control's coordinates.
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        private static void Click(Control control, int x, int y)
        {
            // A click is a press and a release at the same point, with no move in between.
            Mouse(control, "OnMouseDown", x, y);
            Mouse(control, "OnMouseUp", x, y);
        }

        private static T Shape<T>(PropertySheetController sheet) where T : GaugeShape, new()
        {
            // The shape of type T is built from the tool pointer held by the sheet's current
            // variable.
            return GaugeShape.Of<T>(AnyVariable.GetTool(sheet.CurrentVariable));
        }

        private static System.Collections.Generic.IEnumerable<Control> Descendants(Control control)
        {
            // Descendants are listed depth first, each control before its own children.
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }

        private static string[] Polarities(GaugeShape shape)
        {
            // Each edge's polarity_ value is cast to the Polarities enum, and its name is returned
            // as text.
            return shape.Edges.Select(e => ((Polarities)e.polarity_).ToString()).ToArray();
        }

        private static double DistanceToDisc(Edge edge)
        {
            // This is the distance from the disc's centre minus its radius. An edge at (140.5,
            // 120), for example, gives 50.5 - 50 = 0.5.
            return Math.Abs(Math.Sqrt((edge.x_ - 90) * (edge.x_ - 90) + (edge.y_ - 120) * (edge.y_ - 120)) - 50);
        }

        [Fact]
        public void TheEdgeLineFindsTheBordersOnEachScanLineInOrderAndShowsItsSamplesAsAsked()
        {
            ReadShapes(false);
            EdgeLinePropertyPageController sheet = (EdgeLinePropertyPageController)Add("Edge Gauging", "Gauges", "Edge Line");
            GaugeShape line = Shape<EdgeLineShape>(sheet);

            // Laid across the middle: 7 scan lines from x = 80 to 240, at y = 90, 100, ... 150.
            Assert.Equal("", form_.toolStripStatusLabel1.Text);
            // Each of the 7 scan lines yields 2 edges, one leaving the disc and one entering the
            // rectangle, giving 14.
            Assert.Equal(14, EdgeLine.GetCount((EdgeLine*)AnyVariable.GetTool(sheet.CurrentVariable)));
            for (int i = 0; i < 7; i++)
            {
                double y = 90 + 10 * i;
                Assert.Equal(new[] { "Falling", "Rising" }, Polarities(line).Skip(2 * i).Take(2));
                // For y = 90, sqrt(2500 - 900) = 40, so the disc's last bright pixel is x = 130.
                // The border then lies halfway to 131, at 130.5. At y = 120 the same sum gives
                // 140.5.
                Assert.Equal(90 + Math.Floor(Math.Sqrt(2500 - (y - 120) * (y - 120))) + 0.5, line.Edges[2 * i].x_, 6);
                // The rectangle's first column is x = 180, so its left border sits between 179 and
                // 180.
                Assert.Equal(179.5, line.Edges[2 * i + 1].x_, 6);
                Assert.Equal(y, line.Edges[2 * i].y_, 6);
            }

            // The plot shows the middle scan line, y = 120, which the gauge's edge point holds.
            Assert.Equal("edgeLine1 plot", External<EdgeLinePlotController>(sheet).Text);
            // These two edges are the middle line's, the same ones checked for i = 3 in the loop
            // above.
            Assert.Equal(new[] { 140.5, 179.5 }, ((EdgePointGauge)Variable.Of(sheet.CurrentVariable).Value).Edges.Select(e => e.x_));

            Bitmap canvas() => (Bitmap)InputImage().pictureBox2.Image;
            // (150, 100) lies between the disc and the rectangle, on the background of grey 40. It
            // is yellow only while the sample points are drawn.
            Assert.Equal(Color.Yellow.ToArgb(), canvas().GetPixel(150, 100).ToArgb());
            sheet.Controls.Find("checkBox1", true).OfType<CheckBox>().Single(c => c.Text == "Show Sample Points").Checked = false;
            Assert.Equal(Color.FromArgb(40, 40, 40).ToArgb(), canvas().GetPixel(150, 100).ToArgb());
        }

        [Fact]
        public void TheEdgeArcFollowsTheDiscAndKeepsTheEdgesOfTheChosenPolarity()
        {
            ReadShapes(false);
            PropertySheetController sheet = Add("Edge Gauging", "Gauges", "Edge Arc");
            Point2D center = GaugeShape.P(90, 120);
            // The arc is placed on the disc's centre with radius 50.
            EdgeArc.Set((EdgeArc*)AnyVariable.GetTool(sheet.CurrentVariable), &center, 50, 20);
            Rerun(sheet);

            // Nine scan lines over the upper half, each from the inside out: bright to dark.
            GaugeShape arc = Shape<EdgeArcShape>(sheet);
            Assert.Equal(Enumerable.Repeat("Falling", 9), Polarities(arc));
            Assert.All(arc.Edges, e => Assert.True(DistanceToDisc(e) <= 1));
            // A y of at most 121 keeps every edge on the upper half, with one pixel of slack for
            // the sub-pixel position.
            Assert.All(arc.Edges, e => Assert.True(e.y_ <= 121));

            RadioButtonGroupWidget polarity = (RadioButtonGroupWidget)Property(sheet, "Polarity").Control;
            polarity.SelectItem("Rising");
            // Inside-out lines across a bright disc only go from bright to dark, so no rising edge
            // is found. Any brings all 9 back.
            Assert.Empty(arc.Edges);
            polarity.SelectItem("Any");
            Assert.Equal(9, arc.Edges.Count);
        }

        [Fact]
        public void TheEdgeEllipseFindsTheDiscAllRound()
        {
            ReadShapes(false);
            PropertySheetController sheet = Add("Edge Gauging", "Gauges", "Edge Ellipse");
            Point2D center = GaugeShape.P(90, 120);
            EdgeEllipse.Set((EdgeEllipse*)AnyVariable.GetTool(sheet.CurrentVariable), &center, 50, 50, 0, 20);
            Rerun(sheet);

            GaugeShape ellipse = Shape<EdgeEllipseShape>(sheet);
            // The 16 lines go all round the disc, each from inside to outside, so every edge
            // falls.
            Assert.Equal(Enumerable.Repeat("Falling", 16), Polarities(ellipse));
            Assert.All(ellipse.Edges, e => Assert.True(DistanceToDisc(e) <= 1));
        }

        [Fact]
        public void TheEdgeRectangleFindsItsSidesAndKeepsTheEdgesThatReachTheThreshold()
        {
            ReadShapes(false);
            PropertySheetController sheet = Add("Edge Gauging", "Gauges", "Edge Rectangle");
            // A centre of (230, 120) and size 100 x 100 cover the rectangle's pixels from 180 to
            // 279 and from 70 to 169.
            Point2D center = GaugeShape.P(230, 120);
            Point2D size = GaugeShape.P(100, 100);
            EdgeRectangle.Set((EdgeRectangle*)AnyVariable.GetTool(sheet.CurrentVariable), &center, &size, 0, 20);
            Rerun(sheet);

            // Five scan lines a side, clockwise from the top, each from the inside out.
            GaugeShape rectangle = Shape<EdgeRectangleShape>(sheet);
            Assert.Equal(Enumerable.Repeat("Falling", 20), Polarities(rectangle));
            // The top border lies between dark row 69 and bright row 70. In the same way the right
            // side sits at 279.5, the bottom at 169.5 and the left at 179.5.
            Assert.All(rectangle.Edges.Take(5), e => Assert.Equal(69.5, e.y_, 6));
            Assert.All(rectangle.Edges.Skip(5).Take(5), e => Assert.Equal(279.5, e.x_, 6));
            Assert.All(rectangle.Edges.Skip(10).Take(5), e => Assert.Equal(169.5, e.y_, 6));
            Assert.All(rectangle.Edges.Skip(15), e => Assert.Equal(179.5, e.x_, 6));

            // The borders' contrast is 160 grey levels.
            Type(Property(sheet, "Contrast Threshold"), "161");
            Assert.Empty(rectangle.Edges);
            Type(Property(sheet, "Contrast Threshold"), "160");
            Assert.Equal(20, rectangle.Edges.Count);
        }

        [Fact]
        public void TheEdgeMapKeepsTheOutlinesOfTheShapes()
        {
            ReadShapes(false);
            PropertySheetController sheet = Add("Edge Gauging", "Edge Map", "Edge Map");
            EdgeMapPixels map = (EdgeMapPixels)Variable.Of(sheet.CurrentVariable).Value;
            ImageData image = Variable.Of(InputImage().CurrentVariable).Image;

            // (140, 120) is the disc's rightmost pixel and (180, 120) the rectangle's leftmost.
            // The disc's centre (90, 120) lies in a flat area.
            Assert.Contains(new Point(140, 120), map.Pixels);
            Assert.Contains(new Point(180, 120), map.Pixels);
            Assert.DoesNotContain(new Point(90, 120), map.Pixels);
            // Every map pixel must have different grey values on its two sides, either across x or
            // across y. The image is indexed as [x, y].
            Assert.All(map.Pixels, p => Assert.True(image[p.X - 1, p.Y] != image[p.X + 1, p.Y] || image[p.X, p.Y - 1] != image[p.X, p.Y + 1]));
            Assert.Equal(Color.Lime.ToArgb(), ((Bitmap)InputImage().pictureBox2.Image).GetPixel(140, 120).ToArgb());
        }

        [Fact]
        public void TheSnakeGrowsPointByPointAndFindsTheBordersItCrosses()
        {
            ReadShapes(false);
            PropertySheetController sheet = Add("Edge Gauging", "Gauges", "Snake Gauge");
            Control canvas = InputImage().pictureBox2;
            // The three clicks lay the snake along y = 120, from x = 20 to x = 300.
            Click(canvas, 20, 120);
            Click(canvas, 160, 120);
            Click(canvas, 300, 120);

            GaugeShape snake = Shape<PolylineShape>(sheet);
            Assert.Equal(new[] { "Rising", "Falling", "Rising", "Falling" }, Polarities(snake));
            // The disc starts at x = 40 (90 - 50), which gives 39.5. It ends at 140, giving 140.5.
            // The rectangle spans 180 to 279, giving 179.5 and 279.5.
            Assert.Equal(new[] { 39.5, 140.5, 179.5, 279.5 }, snake.Edges.Select(e => e.x_));

            // A press on a point takes it: dragged onto the disc, the snake starts inside it.
            Mouse(canvas, "OnMouseDown", 21, 121);
            Mouse(canvas, "OnMouseUp", 60, 120);
            Assert.Equal(new[] { "Falling", "Rising", "Falling" }, Polarities(snake));
        }

        [Fact]
        public void ThePathFindsTheBordersThroughItsSitesAndItsCurrentSiteIsDragged()
        {
            ReadShapes(false);
            PathPropertyPageController sheet = (PathPropertyPageController)Add("Edge Gauging", "Gauges", "Path");

            // Sites at (40, 120), (120, 60), (200, 180), (280, 120): out of the disc, into and
            // out of the rectangle twice.
            GaugeShape path = Shape<PathShape>(sheet);
            Assert.Equal(new[] { "Falling", "Rising", "Falling", "Rising", "Falling" }, Polarities(path));

            Control canvas = InputImage().pictureBox2;
            Mouse(canvas, "OnMouseDown", 40, 120);
            // Dragging the first site from (40, 120) to (10, 120) puts the path's start outside
            // the disc, so a rising edge is added where it enters.
            Mouse(canvas, "OnMouseUp", 10, 120);
            Assert.Equal(new[] { "Rising", "Falling", "Rising", "Falling", "Rising", "Falling" }, Polarities(path));
            Assert.Equal("10", External<SiteController>(sheet).Controls.Find("textBox1", true)[0].Text);

            // Index 3 selects the fourth site, (280, 120), which the site controller then shows.
            Type(External<IntPathController>(sheet), "3");
            Assert.Equal("280", External<SiteController>(sheet).Controls.Find("textBox1", true)[0].Text);
        }

        [Fact]
        public void TheComparatorFindsTheChangedPatchAndNothingWhereTheImagesAgree()
        {
            ReadShapes(false);
            // Two images are read, the second with the patch. The comparator is added after both.
            ReadShapes(true);
            PropertySheetController sheet = Add("Inspection", "Comparator", "Comparator");
            ComparatorRegion region = (ComparatorRegion)Variable.Of(sheet.CurrentVariable).Value;
            Assert.Empty(region.Differences);

            // The panel's last variable selector picks the reference image.
            ComboBox reference = handler_.currentCommandPanel_.localControllers_.OfType<VariableSelector>().Last().Control.Controls.OfType<ComboBox>().Single();
            reference.SelectedIndex = reference.Items.IndexOf("image1");
            // With the variable named image1 as reference, exactly the patch's 10 x 10 = 100
            // pixels differ. Their bounds are the patch itself.
            Assert.Equal(100, region.Differences.Count);
            Assert.Equal(new Rectangle(220, 110, 10, 10), region.Bounds);

            // The region covers the middle half of the image; moved left by 100, it misses the patch.
            Control canvas = InputImage().pictureBox2;
            // The region spans x = 80 to 240. Dragged left by 100, it spans -20 to 140, which lies
            // left of the patch at x = 220.
            Mouse(canvas, "OnMouseDown", 150, 100);
            Mouse(canvas, "OnMouseUp", 50, 100);
            Assert.Empty(region.Differences);
        }

        [Fact]
        public void AnotherChoiceOfTheClassReplacesTheOperationInPlace()
        {
            ReadShapes(false);
            Add("Edge Gauging", "Gauges", "Edge Point");
            ReadShapes(false);
            // Three operations exist: a read, the edge point and a read. Index 1 selects the edge
            // point.
            handler_.SelectOperationFromList(1, false);

            // The search finds the radio group whose buttons include "Edge Arc", which is the
            // choice of the selected operation's class.
            RadioButtonGroupWidget choices = Descendants(handler_.operationForm_).OfType<RadioButtonGroupWidget>().Single(w => Descendants(w).OfType<RadioButton>().Any(r => r.Text == "Edge Arc"));
            choices.SelectItem("Edge Arc");

            // Still three operations, the second one now the arc, in the engine and in the list.
            Assert.True(handler_.IsLastOperation(2));
            Assert.Equal(1, handler_.CurrentOperationID);
            PropertySheetController sheet = handler_.currentCommandPanel_.localControllers_.OfType<PropertySheetController>().Single();
            Assert.IsType<EdgeArcPropertyPageController>(sheet);
            Assert.Equal("Edge Arc", Catalogue.Get(Viz.Operation.GetNode(sheet.CurrentOperation)).Name);
            // A new arc has 9 scan lines, as in the arc test.
            Assert.Equal(9, Shape<EdgeArcShape>(sheet).Lines.Count);
            TreeView tree = (TreeView)handler_.operationList_.Controls.Find("treeView1", true)[0];
            Assert.Equal(new[] { "Read from File", "Edge Arc", "Read from File" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Name));
        }
    }
}
