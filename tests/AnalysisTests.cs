/*
 * Drives the main window end to end on generated images. Each test writes a grey PNG to the temp
 * folder and reads it through File > Image > Read from File. It then adds an analysis operation
 * from the menus and sets its arguments through the same widgets a user touches. Finally it checks
 * the engine's outputs, grids, plots, clipboard text and overlay pixels. Private fields, controls
 * and handlers are reached by reflection. Argument and Canvas read handler_'s current panel, so
 * AddOnImage runs first in each test.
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
    /// <summary>The analysis tools (histogram, profile, blobs, mask, geometry) on images made here, and the class tabs of their menu.</summary>
    public unsafe class AnalysisTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance, and so a new shown MainForm, for each test; Dispose below
        /// releases it.
        /// </summary>
        private readonly MainForm form_ = new MainForm();
        private readonly OperationHandler handler_;

        public AnalysisTests()
        {
            form_.Show();
            // The handler is a private field of MainForm, read by reflection; if the field is not
            // found, GetField gives null and the GetValue call throws.
            handler_ = (OperationHandler)typeof(MainForm).GetField("operationHandler_", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form_);
        }

        public void Dispose()
        {
            form_.Dispose();
        }

        /// <summary>
        /// A negative parent searches the top menus, any other the parent's children. Single throws
        /// when no node, or more than one, has that name, so a renamed catalogue entry fails here.
        /// </summary>
        private static int Node(int parent, string name)
        {
            return (parent < 0 ? Catalogue.GetMenus() : Catalogue.GetChildren(parent)).Single(n => Catalogue.Get(n).Name == name);
        }

        /// <summary>Reads an image of that size and grey levels, then adds the operation menu > cls > operation.</summary>
        private void AddOnImage(int width, int height, Func<int, int, int> grey, string menu, string cls, string operation)
        {
            // A fresh file name on each call, so no test reads another's image.
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".png");
            using (Bitmap bitmap = new Bitmap(width, height))
            {
                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                        bitmap.SetPixel(x, y, Color.FromArgb(grey(x, y), grey(x, y), grey(x, y)));
                bitmap.Save(path);
            }
            int file = Node(-1, "File");
            int image = Node(file, "Image");
            handler_.NewOperation(file, image, Node(image, "Read from File"));
            ((StringController)handler_.currentCommandPanel_.localControllers_[0]).Value = path;
            handler_.ApplyOperation();
            // With a null menu only the read image is made, and no analysis operation is added.
            if (menu != null)
                handler_.NewOperation(Node(-1, menu), Node(Node(-1, menu), cls), Node(Node(Node(-1, menu), cls), operation));
        }

        /// <summary>The current operation's controller of the argument of that name.</summary>
        private IController Argument(string name)
        {
            // VariableSelector controllers are skipped so the name matches the argument's own
            // controller; First throws if the current operation has none of that name.
            return handler_.currentCommandPanel_.localControllers_.First(c => !(c is VariableSelector) && Catalogue.Get(c.ControllerNode).Name == name);
        }

        private static T External<T>(PropertySheetController sheet)
        {
            // The sheet's controller list is private; Single requires exactly one controller of
            // type T, such as the plot or grid the sheet shows.
            FieldInfo field = typeof(PropertySheetController).GetField("propertyControllers_", BindingFlags.Instance | BindingFlags.NonPublic);
            return ((System.Collections.ObjectModel.Collection<IController>)field.GetValue(sheet)).OfType<T>().Single();
        }

        /// <summary>Types the value into the text box of the sheet's property of that name, as the user does.</summary>
        private static void Type(PropertySheetController sheet, string name, string text)
        {
            // The page behind the sheet is private; its controllers are matched by their catalogue
            // name.
            CommandPanel page = (CommandPanel)typeof(PropertySheetController).GetField("propertySheet_", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(sheet);
            Control control = page.localControllers_.Single(c => Catalogue.Get(c.ControllerNode).Name == name).Control;
            // Radio groups are chosen by item. Every other property gets the text in its nested
            // textBox1, and setting Text raises the box's change event as typing does.
            if (control is RadioButtonGroupWidget)
                ((RadioButtonGroupWidget)control).SelectItem(text);
            else
                control.Controls.Find("textBox1", true)[0].Text = text;
        }

        private static void Mouse(Control control, string method, int x, int y)
        {
            // OnMouseDown and OnMouseUp are protected members of Control, so they are invoked by
            // reflection, with one left-button click at (x, y).
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        private static void Click(Control control, int x, int y)
        {
            // Down and up at the same point: a click with no drag.
            Mouse(control, "OnMouseDown", x, y);
            Mouse(control, "OnMouseUp", x, y);
        }

        /// <summary>Runs the handler of a right-click menu item, as choosing it does, and returns the clipboard's lines.</summary>
        private static string[] Copy(object controller, string handler)
        {
            // The menu handler is private and gets a null sender. Empty lines are dropped from the
            // clipboard text, so a trailing newline adds no line.
            controller.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(controller, new object[] { null, EventArgs.Empty });
            return Clipboard.GetText().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        }

        private Bitmap Canvas
        {
            // The bitmap shown for the operation's Image argument, where the tools draw their
            // overlays.
            get { return (Bitmap)((ImageController)Argument("Image")).pictureBox2.Image; }
        }

        [Fact]
        public void TheHistogramCountsEachGreyLevelAndCopiesTheCounts()
        {
            // Columns 0 to 9 are black, 10 to 29 are grey 128 and 30 to 39 are white. Over 20 rows
            // that makes 10 x 20 = 200, 20 x 20 = 400 and 200 pixels, the counts expected below.
            AddOnImage(40, 20, (x, y) => x < 10 ? 0 : x < 30 ? 128 : 255, "Image Analysis", "Histogram", "Histogram");
            HistogramPlotController plot = External<HistogramPlotController>((PropertySheetController)Argument("Histogram"));

            string[] lines = Copy(plot, "HistogramPlot_CopyMenuClick");
            // One line for each grey level from 0 to 255; empty levels such as 1 keep a zero
            // count.
            Assert.Equal(256, lines.Length);
            Assert.Equal(new[] { "0\t200", "1\t0", "128\t400", "255\t200" }, new[] { lines[0], lines[1], lines[128], lines[255] });
            Bitmap bars = (Bitmap)plot.pictureBox2.Image;
            // Only levels 0, 128 and 255 have pixels. The plot is expected to be black just right
            // of its middle and white at a quarter of its width, both three pixels above the
            // bottom.
            Assert.Equal(Color.Black.ToArgb(), bars.GetPixel(bars.Width / 2 + 1, bars.Height - 3).ToArgb());
            Assert.Equal(Color.White.ToArgb(), bars.GetPixel(bars.Width / 4, bars.Height - 3).ToArgb());
        }

        [Fact]
        public void TheProfileSamplesTheRampAcrossItsBandFromItsAnchor()
        {
            // Only row 20 is a ramp (grey level = x); the rows round it are black.
            AddOnImage(200, 40, (x, y) => y == 20 ? x : 0, "Image Analysis", "Profile", "Profile");
            ProfilePropertyPageController sheet = (ProfilePropertyPageController)Argument("Profile");
            // Reads the samples afresh on each call, so each assertion sees the state after the
            // edit just before it.
            Func<double[]> values = () => Viz.Profile.Line((Viz.Profile*)AnyVariable.GetTool(sheet.CurrentVariable)).Profile;

            // The plot is on the sheet's "Plot" page; the segment lies across the middle from the
            // anchor: (50, 20) to (150, 20).
            Assert.Same(sheet, External<ProfilPlotController>(sheet).Control.FindForm());
            // 101 samples, one per pixel from x = 50 to x = 150 inclusive, each equal to its x on
            // the ramp row.
            Assert.Equal(Enumerable.Range(50, 101).Select(v => (double)v), values());
            Argument("Thickness").Control.Controls.Find("textBox1", true)[0].Text = "3";
            // A thickness of 3 averages rows 19 to 21. Two of those rows are black, so the first
            // sample is (50 + 0 + 0) / 3.
            Assert.Equal(50 / 3.0, values()[0], 6);
            Argument("Anchor").Control.Controls.Find("textBox1", true)[0].Text = "60";
            // Anchor 60 shifts the segment to x = 60..160, still over three rows: 60 / 3 = 20 at
            // sample 0 and 160 / 3 at sample 100.
            Assert.Equal(new[] { 20.0, 160 / 3.0 }, new[] { values()[0], values()[100] });
            Assert.Equal("0\t60\t20\t20", Copy(sheet, "ProfilPlot_CopyMenuClick")[0]);

            // Dragging the segment's start moves the anchor.
            ImageController image = (ImageController)Argument("Image");
            // The press at (61, 20) is next to the start at (60, 20), and the release at (90, 20)
            // drags the start there. With three rows the first sample becomes 90 / 3 = 30.
            Mouse(image.pictureBox2, "OnMouseDown", 61, 20);
            Mouse(image.pictureBox2, "OnMouseUp", 90, 20);
            Assert.Equal("90", Argument("Anchor").Control.Controls.Find("textBox1", true)[0].Text);
            Assert.Equal(30, values()[0], 6);
        }

        [Fact]
        public void TheFirstPositionTypedMovesTheProfilesMarker()
        {
            // Every row is a ramp here; the test checks only that the typed Position reaches the
            // band of the tool's native structure.
            AddOnImage(200, 40, (x, y) => x, "Image Analysis", "Profile", "Profile");
            Argument("Position").Control.Controls.Find("textBox1", true)[0].Text = "7";
            Assert.Equal(7, Viz.Profile.Band((Viz.Profile*)AnyVariable.GetTool(Argument("Profile").CurrentVariable)).Position);
        }

        [Fact]
        public void BlobsListTheDiscsAndTheChosenOneIsMarkedFromTheGridOrTheImage()
        {
            // Each disc is {centre x, centre y, radius}. Their column ranges, 15-25, 52-68 and
            // 88-112, do not overlap.
            int[][] discs = { new[] { 20, 15, 5 }, new[] { 60, 30, 8 }, new[] { 100, 40, 12 } };
            Func<int, int, bool> inDisc = (x, y) => discs.Any(d => (x - d[0]) * (x - d[0]) + (y - d[1]) * (y - d[1]) <= d[2] * d[2]);
            AddOnImage(120, 60, (x, y) => inDisc(x, y) ? 255 : 0, "Image Analysis", "Blobs", "Blobs");
            BlobsFeaturesController grid = External<BlobsFeaturesController>((PropertySheetController)Argument("Blobs"));

            Assert.Equal(3, grid.RowCount);
            for (int b = 0; b < 3; b++)
            {
                // A pixel in some disc and within this disc's own columns can only belong to this
                // disc, so the count is its area. Each row should read its 1-based number, then
                // the area, centre x and centre y as text.
                int area = Enumerable.Range(0, 120 * 60).Count(p => inDisc(p % 120, p / 120) && Math.Abs(p % 120 - discs[b][0]) <= discs[b][2]);
                Assert.Equal(new object[] { b + 1, area.ToString(), discs[b][0].ToString(), discs[b][1].ToString() },
                    Enumerable.Range(0, 4).Select(c => grid.Rows[b].Cells[c].Value));
            }

            // A row chosen in the grid: the second disc is outlined in red, the others in green.
            grid.blobRow_ = 1;
            grid.controllerEventDelegate_(grid.CurrentOperation, grid.CurrentVariable, true, false, false, false);
            Assert.Equal(1, Module1.SelectedBlobIndex);
            // (68, 30) is the right edge of the second disc, 60 + 8, and (25, 15) is the right
            // edge of the first, 20 + 5, where the outlines lie.
            Assert.Equal(Color.Red.ToArgb(), Canvas.GetPixel(68, 30).ToArgb());
            Assert.Equal(Color.Lime.ToArgb(), Canvas.GetPixel(25, 15).ToArgb());

            // A blob clicked on the image becomes the grid's row.
            Click(((ImageController)Argument("Image")).pictureBox2, 100, 40);
            Assert.Equal(2, Module1.SelectedBlobIndex);
            Assert.True(grid.Rows[2].Selected);
            Assert.Equal(Color.Red.ToArgb(), Canvas.GetPixel(112, 40).ToArgb());
        }

        [Fact]
        public void BlobsJoinByCornersOnlyWithEightNeighboursAndTakeTheThresholdLevelAsBright()
        {
            // Two bright pixels touching by a corner, one exactly at the threshold, one just below.
            AddOnImage(12, 6, (x, y) => (x == 2 && y == 2) || (x == 3 && y == 3) ? 200 : x == 8 && y == 2 ? 128 : x == 9 && y == 4 ? 127 : 0, "Image Analysis", "Blobs", "Blobs");
            PropertySheetController sheet = (PropertySheetController)Argument("Blobs");
            BlobsFeaturesController grid = External<BlobsFeaturesController>(sheet);
            // With the defaults, the corner pair is one blob of area 2 and the 128 pixel a blob of
            // area 1; the 127 pixel gives none.
            Assert.Equal(new object[] { "2", "1" }, new[] { grid.Rows[0].Cells[1].Value, grid.Rows[1].Cells[1].Value });

            Type(sheet, "Connectivity", "4");
            // Four-connectivity splits the corner pair, giving 3 blobs.
            Assert.Equal(3, grid.RowCount);
            Type(sheet, "Threshold", "129");
            // At 129 the 128 pixel is no longer bright, so only the two 200 pixels are left, one
            // blob each.
            Assert.Equal(2, grid.RowCount);
            Type(sheet, "Polarity", "Dark");
            // Dark at threshold 129 takes every pixel under 129 as one connected region: all 72
            // pixels except the two at 200.
            Assert.Equal(1, grid.RowCount);
            Assert.Equal((12 * 6 - 2).ToString(), grid.Rows[0].Cells[1].Value);

            // An empty grid copies nothing, and leaves multi-select off.
            Type(sheet, "Threshold", "0");
            Assert.Equal(0, grid.RowCount);
            Copy(grid, "BlobsFeatures_CopyMenuClick");
            Assert.False(grid.MultiSelect);
        }

        [Fact]
        public void TheMaskPaintsItsRegionIntoTheResultAndDrawsItOnTheImage()
        {
            // A uniform grey 100 image, so any 0 in the result is where the mask painted.
            AddOnImage(60, 40, (x, y) => 100, "Regional", "Mask", "Mask");
            PropertySheetController sheet = (PropertySheetController)Argument("Mask");
            Type(sheet, "Left", "10");
            Type(sheet, "Top", "5");
            Type(sheet, "Width", "20");
            Type(sheet, "Height", "10");
            ImageData result = Variable.Of(Argument("Result").CurrentVariable).Image;
            // Left 10 and width 20 cover x 10..29; top 5 and height 10 cover y 5..14. The pairs
            // straddle the edges: (9, 5) and (30, 14) lie outside and keep 100, while (10, 5) and
            // (29, 14) lie inside and are 0.
            Assert.Equal(new byte[] { 100, 0, 0, 100 }, new[] { result[9, 5], result[10, 5], result[29, 14], result[30, 14] });
            // (10, 10) is on the rectangle's left edge, where the overlay draws teal.
            Assert.Equal(Color.Teal.ToArgb(), Canvas.GetPixel(10, 10).ToArgb());

            Type(sheet, "Shape", "Ellipse");
            result = Variable.Of(Argument("Result").CurrentVariable).Image;
            // As an ellipse in the same box, the corner (10, 5) is no longer painted, but the
            // middle (20, 10) still is.
            Assert.Equal(new byte[] { 100, 0 }, new[] { result[10, 5], result[20, 10] });
        }

        [Fact]
        public void TheGeometryMeasuresTheDistanceAndAngleBetweenThePointsPlaced()
        {
            AddOnImage(100, 80, (x, y) => 0, "Image Calibration", "Geometry", "Geometry");
            // Reads an output straight from its variable by its controller's node. The first two
            // points, (25, 20) and (75, 20), are 50 apart on a horizontal line, hence 50 and angle
            // 0.
            Func<string, double> output = name => (double)AnyVariable.Get(Argument(name).CurrentVariable, Argument(name).ControllerNode);
            // The points are first the corners of the middle quarter: (25, 20), (75, 20), (75, 60), (25, 60).
            Assert.Equal(new[] { 50.0, 0 }, new[] { output("Distance"), output("Angle") });

            ImageController image = (ImageController)Argument("Image");
            // The press is one pixel from the corner (75, 20), and the release moves that point to
            // (25, 50). From (25, 20) that is 30 pixels straight down, at angle 90.
            Mouse(image.pictureBox2, "OnMouseDown", 75, 21);
            Mouse(image.pictureBox2, "OnMouseUp", 25, 50);
            Assert.Equal(new[] { 30.0, 90 }, new[] { output("Distance"), output("Angle") });
            Type((PropertySheetController)Argument("Geometry"), "Pixel Size", "0.5");
            // A pixel size of 0.5 turns the same 30 pixels into 15.
            Assert.Equal(15.0, output("Distance"), 6);
        }

        /// <summary>Clicks the button of the next message box that carries that text.</summary>
        private static void Answer(string buttonText)
        {
            // A Windows Forms timer ticks on the UI thread, and ticks also inside a message box's
            // modal loop, so it can answer the box that a later call opens and waits on. It polls
            // every 50 ms for a form nested in MessageBox that has a button with that text. It
            // disposes itself before clicking, so it answers only once.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().DeclaringType == typeof(MessageBox));
                Button button = box == null ? null : box.Controls.OfType<Button>().FirstOrDefault(b => b.Text == buttonText);
                if (button == null)
                    return;
                timer.Dispose();
                button.PerformClick();
            };
            timer.Start();
        }

        /// <summary>The operations as the operation list names them.</summary>
        private string[] Operations()
        {
            // Each node's text is cut at the first two spaces and parenthesis, so only the
            // operation's name is compared.
            TreeView tree = (TreeView)handler_.operationList_.Controls.Find("treeView1", true)[0];
            return tree.Nodes.Cast<TreeNode>().Select(n => n.Text.Split(new[] { "  (" }, StringSplitOptions.None)[0]).ToArray();
        }

        [Fact]
        public void LeavingAClassTabKeepsDeletesOrKeepsEverythingAsTheUserAnswers()
        {
            AddOnImage(30, 20, (x, y) => x, "Image Analysis", "Histogram", "Histogram");
            // Declared null first so the lambda can call itself; it yields every control below
            // one, depth first.
            Func<Control, System.Collections.Generic.IEnumerable<Control>> all = null;
            all = control => control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(all(c)));
            // The class tabs of the operation form; Single requires exactly one.
            TabGroupWidget tabs = all(handler_.operationForm_).OfType<TabGroupWidget>().Single();

            // Answer is armed before the tab change, because the change opens the question box and
            // waits. Keep leaves Histogram and adds Profile after it.
            Answer("Keep");
            tabs.SelectPage("Profile");
            Assert.Equal(new[] { "Read from File", "Histogram", "Profile" }, Operations());

            // Delete replaces the current Profile with Blobs.
            Answer("Delete");
            tabs.SelectPage("Blobs");
            Assert.Equal(new[] { "Read from File", "Histogram", "Blobs" }, Operations());

            // Cancel changes neither the list nor, as checked last, the current operation id.
            Answer("Cancel");
            tabs.SelectPage("Histogram");
            Assert.Equal(new[] { "Read from File", "Histogram", "Blobs" }, Operations());
            Assert.Equal(2, handler_.CurrentOperationID);
        }
    }
}
