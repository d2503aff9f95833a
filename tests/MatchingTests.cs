using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Viz;
using Xunit;
using ZXing;
using ZXing.Common;

namespace obroRex.Tests
{
    /// <summary>
    /// The matching and reading tools on images made here: the locator, the shape matcher, the 1D
    /// and 2D code readers and the character reader, and the rules they rest on.
    /// </summary>
    public unsafe class MatchingTests : IDisposable
    {
        private readonly MainForm form_ = new MainForm();
        private readonly OperationHandler handler_;

        public MatchingTests()
        {
            form_.Show();
            handler_ = (OperationHandler)typeof(MainForm).GetField("operationHandler_", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form_);
        }

        public void Dispose()
        {
            form_.Dispose();
        }

        private static int Node(int parent, string name)
        {
            return (parent < 0 ? Catalogue.GetMenus() : Catalogue.GetChildren(parent)).Single(n => Catalogue.Get(n).Name == name);
        }

        /// <summary>Reads the picture from a file, then adds the tool's operation on it and gives its sheet.</summary>
        private T AddTool<T>(Bitmap picture, string menu, string className, string operation)
        {
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".png");
            using (picture)
                picture.Save(path);
            int file = Node(-1, "File");
            int image = Node(file, "Image");
            handler_.NewOperation(file, image, Node(image, "Read from File"));
            ((StringController)handler_.currentCommandPanel_.localControllers_[0]).Value = path;
            handler_.ApplyOperation();

            int menuNode = Node(-1, menu);
            int classNode = Node(menuNode, className);
            handler_.NewOperation(menuNode, classNode, Node(classNode, operation));
            return handler_.currentCommandPanel_.localControllers_.OfType<T>().Single();
        }

        private ImageController Image
        {
            get { return handler_.currentCommandPanel_.localControllers_.OfType<ImageController>().Single(); }
        }

        private static T External<T>(PropertySheetController sheet)
        {
            FieldInfo field = typeof(PropertySheetController).GetField("propertyControllers_", BindingFlags.Instance | BindingFlags.NonPublic);
            return ((System.Collections.ObjectModel.Collection<IController>)field.GetValue(sheet)).OfType<T>().Single();
        }

        /// <summary>The controller of the sheet's property of that name, on the page shown.</summary>
        private static IController Property(PropertySheetController sheet, string name)
        {
            CommandPanel page = (CommandPanel)typeof(PropertySheetController).GetField("propertySheet_", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(sheet);
            return page.localControllers_.Single(c => c.ControllerName == name);
        }

        /// <summary>Types the value into the property's text box, as the user does.</summary>
        private static void Type(PropertySheetController sheet, string name, string value)
        {
            Property(sheet, name).Control.Controls.Find("textBox1", true)[0].Text = value;
        }

        private static T State<T>(PropertySheetController sheet)
        {
            return (T)Variable.OfTool(AnyVariable.GetTool(sheet.CurrentVariable)).Value;
        }

        private static void Raise(Control control, string method, EventArgs e)
        {
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
        }

        /// <summary>A left-button drag on the control from one point to another.</summary>
        private static void Drag(Control control, int fromX, int fromY, int toX, int toY)
        {
            Raise(control, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, fromX, fromY, 0));
            Raise(control, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, toX, toY, 0));
            Raise(control, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, toX, toY, 0));
        }

        /// <summary>
        /// A 400 x 260 grey image with a pattern (a white disc, a black disc in it, a bar above)
        /// at (60, 50) and again at (260, 150), the copy with its bar cut short when altered, and
        /// a white block and a black triangle elsewhere.
        /// </summary>
        private static Bitmap Patterns(bool altered)
        {
            Bitmap bitmap = new Bitmap(400, 260);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.FromArgb(120, 120, 120));
                foreach (Point at in new[] { new Point(60, 50), new Point(260, 150) })
                {
                    graphics.FillEllipse(Brushes.White, at.X, at.Y, 60, 60);
                    graphics.FillEllipse(Brushes.Black, at.X + 15, at.Y + 15, 30, 30);
                    graphics.FillRectangle(Brushes.Black, at.X + 25, at.Y - 5, 10, altered && at.X == 260 ? 12 : 25);
                }
                graphics.FillRectangle(Brushes.White, 250, 40, 70, 40);
                graphics.FillPolygon(Brushes.Black, new[] { new Point(60, 200), new Point(120, 240), new Point(30, 240) });
            }
            return bitmap;
        }

        /// <summary>The grid's rows: position, angle and score of each match.</summary>
        private static string[] Rows(LocatorFeaturesController grid)
        {
            return grid.Rows.Cast<DataGridViewRow>().Select(r => string.Join(" ", r.Cells.Cast<DataGridViewCell>().Skip(1).Select(c => c.Value))).ToArray();
        }

        [Fact]
        public void TheLocatorFindsThePatternAtBothPlacesAndNowhereElse()
        {
            LocatorPropertyPageController sheet = AddTool<LocatorPropertyPageController>(Patterns(false), "Pattern Matching", "Locator", "Locator");
            // The model region starts in the middle, a quarter of the image: (150, 97) to (250,
            // 162). Its bottom-right corner, then its inside, are dragged so it holds the first
            // pattern: (55, 40) to (125, 115).
            Drag(Image.pictureBox2, 250, 162, 220, 172);
            Drag(Image.pictureBox2, 185, 135, 90, 78);
            Assert.Equal("(55, 40, 70, 75)", State<LocatorTool>(sheet).Model.ToString());

            LocatorFeaturesController grid = External<LocatorFeaturesController>(sheet);
            Assert.Equal(new[] { "90.00 77.50 0.00 1.00", "290.00 177.50 0.00 1.00" }, Rows(grid).OrderBy(r => r.Length));
            Assert.Equal(Color.Lime.ToArgb(), ((Bitmap)Image.pictureBox2.Image).GetPixel(255, 160).ToArgb());
            Assert.Equal("", form_.toolStripStatusLabel1.Text);
        }

        [Fact]
        public void AMatchCountsOnlyFromTheMinimumScoreUp()
        {
            LocatorPropertyPageController sheet = AddTool<LocatorPropertyPageController>(Patterns(true), "Pattern Matching", "Locator", "Locator");
            Drag(Image.pictureBox2, 250, 162, 220, 172);
            Drag(Image.pictureBox2, 185, 135, 90, 78);
            LocatorFeaturesController grid = External<LocatorFeaturesController>(sheet);
            Match copy = State<LocatorTool>(sheet).Matches[1];
            Match model = State<LocatorTool>(sheet).Matches[0];
            Assert.Equal(new[] { 90, 77.5, 1 }, new[] { model.X, model.Y, Math.Round(model.Score, 6) });
            Assert.Equal(new[] { 290, 177.5 }, new[] { copy.X, copy.Y });
            Assert.InRange(copy.Score, 0.8, 0.99);

            Type(sheet, "Minimum Score", (copy.Score + 0.005).ToString("0.000"));
            Assert.Single(Rows(grid));
            Type(sheet, "Minimum Score", (copy.Score - 0.005).ToString("0.000"));
            Assert.Equal(2, Rows(grid).Length);
            Type(sheet, "Maximum Matches", "1");
            Assert.Single(Rows(grid));
        }

        [Fact]
        public void TheShapeMatcherFindsTheModelOfItsPropertiesAndPlotsTheMatches()
        {
            ShapeMatcherPropertyPageController sheet = AddTool<ShapeMatcherPropertyPageController>(Patterns(false), "Geometric Matching", "Shape Matcher", "Shape Matcher");
            // A matcher never placed takes the middle of the image and shows it.
            Assert.Equal("(150, 97, 100, 65)", State<ShapeMatcherTool>(sheet).Model.ToString());
            Assert.Equal("100", Property(sheet, "Model Width").Control.Controls.Find("textBox1", true)[0].Text);

            Type(sheet, "Model Left", "55");
            Type(sheet, "Model Top", "40");
            Type(sheet, "Model Width", "70");
            Type(sheet, "Model Height", "75");
            ShapeMatcherTool matcher = State<ShapeMatcherTool>(sheet);
            Assert.Equal(new[] { "55 40 1.00", "255 140 1.00" }, matcher.Matches.Select(m => m.Left + " " + m.Top + " " + m.Score.ToString("0.00")).OrderBy(s => s.Length).ThenBy(s => s));

            // The plot: the model, then both matches, in three tiles of the 512 x 256 canvas.
            ShapeMatcherController plot = External<ShapeMatcherController>(sheet);
            Bitmap canvas = (Bitmap)plot.pictureBox2.Image;
            Assert.Equal(new Size(512, 256), canvas.Size);
            foreach (int tile in new[] { 0, 1, 2 })
                Assert.Equal(Color.Black.ToArgb(), canvas.GetPixel(tile * 170 + 85, 116).ToArgb());
        }

        /// <summary>The grey picture of a code ZXing.Net writes.</summary>
        private static Bitmap Code(BarcodeFormat format, string text, int width, int height)
        {
            var pixels = new BarcodeWriterPixelData { Format = format, Options = new EncodingOptions { Width = width, Height = height, Margin = 10 } }.Write(text);
            Bitmap bitmap = new Bitmap(pixels.Width, pixels.Height);
            for (int y = 0; y < pixels.Height; y++)
                for (int x = 0; x < pixels.Width; x++)
                {
                    int v = pixels.Pixels[4 * (y * pixels.Width + x)];
                    bitmap.SetPixel(x, y, Color.FromArgb(v, v, v));
                }
            return bitmap;
        }

        /// <summary>An EAN-13 code above a Code 128 one.</summary>
        private static Bitmap BarCodes()
        {
            Bitmap bitmap = new Bitmap(420, 300);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.White);
                graphics.DrawImage(Code(BarcodeFormat.EAN_13, "5901234123457", 300, 100), 40, 20);
                graphics.DrawImage(Code(BarcodeFormat.CODE_128, "OBRO-128", 300, 100), 40, 170);
            }
            return bitmap;
        }

        private static string[] Codes(PropertySheetController sheet)
        {
            return State<CodeReaderTool>(sheet).Codes.Select(c => c.Symbology + " " + c.Text).OrderBy(c => c).ToArray();
        }

        [Fact]
        public void The1DReaderReadsAnEan13AndACode128()
        {
            Code1DReaderPropertyPageController sheet = AddTool<Code1DReaderPropertyPageController>(BarCodes(), "Bar Code Reading", "1D Code", "1D Code Reader");
            Assert.Equal(new[] { "Code 128 OBRO-128", "EAN-13 5901234123457" }, Codes(sheet));
            Assert.Equal("(0, 0, 420, 300)", State<CodeReaderTool>(sheet).Window.ToString());
        }

        [Fact]
        public void OnlyTheSymbologiesSwitchedOnAreRead()
        {
            Code1DReaderPropertyPageController sheet = AddTool<Code1DReaderPropertyPageController>(BarCodes(), "Bar Code Reading", "1D Code", "1D Code Reader");
            ((BoolController)Property(sheet, "Detect Code 128")).checkBox1.Checked = false;
            Assert.Equal(new[] { "EAN-13 5901234123457" }, Codes(sheet));

            // Toggling flips every switch: Code 128 alone is on.
            sheet.button1_Click(sheet.ToggleSymbologies_, EventArgs.Empty);
            Assert.Equal(new[] { "Code 128 OBRO-128" }, Codes(sheet));
            ((BoolController)Property(sheet, "Detect Code 128")).checkBox1.Checked = false;
            Assert.Empty(Codes(sheet));
        }

        [Fact]
        public void The2DReaderReadsAQrCodeInItsWindow()
        {
            Bitmap picture = new Bitmap(320, 260);
            using (Graphics graphics = Graphics.FromImage(picture))
            {
                graphics.Clear(Color.White);
                graphics.DrawImage(Code(BarcodeFormat.QR_CODE, "Hello from the 2D reader", 200, 200), 60, 30);
            }
            Code2DReaderPropertyPageController sheet = AddTool<Code2DReaderPropertyPageController>(picture, "Dot Code Reading", "2D Code", "2D Code Reader");
            Assert.Equal(new[] { "QR Code Hello from the 2D reader" }, Codes(sheet));

            // The window's bottom-right corner dragged into the code leaves it unread.
            Drag(Image.pictureBox2, 320, 260, 150, 150);
            Assert.Equal("(0, 0, 150, 150)", State<CodeReaderTool>(sheet).Window.ToString());
            Assert.Empty(Codes(sheet));
        }

        /// <summary>
        /// A 300 x 80 white image with five 20 x 40 "characters" from x = 20, 40 apart (a block, an
        /// L, a ring, a T, a block) and a 3 x 3 speck at (240, 30); light on dark when inverted.
        /// </summary>
        private static Bitmap Characters(bool inverted)
        {
            Bitmap bitmap = new Bitmap(300, 80);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (Brush ink = new SolidBrush(inverted ? Color.White : Color.Black))
            {
                graphics.Clear(inverted ? Color.Black : Color.White);
                graphics.FillRectangle(ink, 20, 20, 20, 40);
                graphics.FillRectangle(ink, 60, 20, 6, 40);
                graphics.FillRectangle(ink, 60, 54, 20, 6);
                graphics.FillRectangle(ink, 100, 20, 20, 40);
                graphics.FillRectangle(inverted ? Brushes.Black : Brushes.White, 106, 26, 8, 28);
                graphics.FillRectangle(ink, 140, 20, 20, 6);
                graphics.FillRectangle(ink, 147, 20, 6, 40);
                graphics.FillRectangle(ink, 180, 20, 20, 40);
                graphics.FillRectangle(ink, 240, 30, 3, 3);
            }
            return bitmap;
        }

        [Fact]
        public void TheCharacterReaderShowsOneCellPerCharacterSelectedByMouseAndKeys()
        {
            ReaderPropertyPageController sheet = AddTool<ReaderPropertyPageController>(Characters(false), "Character Reading", "Characters", "Character Reader");
            CharReaderTool reader = State<CharReaderTool>(sheet);
            Assert.Equal(new[] { 20, 60, 100, 140, 180 }, reader.Cells.Select(c => c.X));
            Assert.All(reader.Cells, c => Assert.Equal(new Size(20, 40), c.Size));

            // The sheet opens on its "Font" page, with the plot. Raw, the cells are drawn at one
            // scale (3.75), 75 pixels wide and 5 apart: (170, 80) lies on the third.
            ReaderPlotController plot = External<ReaderPlotController>(sheet);
            Assert.Same(sheet, plot.pictureBox2.FindForm());
            Raise(plot.pictureBox2, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 170, 80, 0));
            Assert.Equal(2, reader.Selected);
            Raise(plot.pictureBox2, "OnKeyDown", new KeyEventArgs(Keys.Right));
            Assert.Equal(3, reader.Selected);
            Raise(plot.pictureBox2, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 90, 80, 0));
            Raise(plot.pictureBox2, "OnKeyDown", new KeyEventArgs(Keys.Left));
            Assert.Equal(0, reader.Selected);
            Assert.Equal(Color.Red.ToArgb(), ((Bitmap)Image.pictureBox2.Image).GetPixel(19, 40).ToArgb());

            // Not raw, each cell is fitted to an equal box, 96 wide and 5 apart: the last one
            // reaches x = 450.
            Bitmap canvas = (Bitmap)plot.pictureBox2.Image;
            Assert.Equal(Color.White.ToArgb(), canvas.GetPixel(450, 80).ToArgb());
            ((CheckBox)typeof(ReaderPlotController).GetField("checkBox1", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(plot)).Checked = false;
            Assert.Equal(Color.Black.ToArgb(), ((Bitmap)plot.pictureBox2.Image).GetPixel(450, 80).ToArgb());
        }

        [Fact]
        public void CellsAreRunsOfInkColumnsNoLowerThanTheMinimumHeight()
        {
            ReaderPropertyPageController sheet = AddTool<ReaderPropertyPageController>(Characters(true), "Character Reading", "Characters", "Character Reader");
            // Dark ink, the default, is all the black ground: one cell, the whole window.
            Assert.Equal(new[] { new Rectangle(0, 0, 300, 80) }, State<CharReaderTool>(sheet).Cells);

            sheet.SelectPage("Segmentation", PropertySheetController.menuType.param_);
            ((RadioButtonGroupWidget)Property(sheet, "Ink").Control).SelectItem("Light");
            Assert.Equal(5, State<CharReaderTool>(sheet).Cells.Count);
            Type(sheet, "Minimum Height", "3");
            Assert.Equal(new Rectangle(240, 30, 3, 3), State<CharReaderTool>(sheet).Cells.Last());
        }
    }
}
