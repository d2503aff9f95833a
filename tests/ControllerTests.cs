/*
 * Exercises the argument controllers without the main window. Each test makes a lone argument and
 * its variable, or a morphology operation in a fresh engine. It builds the controller through
 * ControllerFactory and wires its event to a Runner, which counts reports and repeats the
 * widget-to-engine, run, engine-to-widget order. Widgets are then changed as a user would change
 * them, and the variable is checked. In reverse, the variable is set and UpdateControl called, and
 * the widget must show the value with no new report. Sheets must build only the selected page's
 * controllers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Viz;
using Xunit;

namespace obroRex.Tests
{
    /// <summary>Property sheets and value controllers, on the morphology tool and on nodes made for the test.</summary>
    public unsafe class ControllerTests
    {
        /// <summary>Stands in for OperationHandler.DoRun: counts the reports, then widgets to engine, run, engine to widgets.</summary>
        private sealed class Runner
        {
            public IController Controller;
            public Engine* Engine;
            public int Reports;

            /// <summary>
            /// Reports counts every event the controller raises. UpdateProperty runs first so that
            /// the run sees the widget's new value, and UpdateControl last so that the widgets show
            /// the result. With no engine, as for the lone arguments from NewArgument, nothing is
            /// run.
            /// </summary>
            public void DoRun(Operation* operation, AnyVariable* modifiedVariable, bool updateControlsOnly, bool updateMotherController, bool isMouseLeftButtonDown, bool isExternalParameter)
            {
                Reports++;
                Controller.UpdateProperty();
                if (Engine != null)
                    Viz.Operation.Run(Engine, 0);
                Controller.UpdateControl(false, isMouseLeftButtonDown);
            }
        }

        /// <summary>A sheet of the Morpho pages as tabs, built as the tabbed page classes build theirs.</summary>
        private sealed class TabbedSheet : PropertySheetController
        {
            /// <summary>
            /// The steps run in this order: pages counted and the tab menu made, page 0 selected
            /// and titled, its properties added and built, and the page-changed handler attached
            /// last.
            /// </summary>
            public TabbedSheet(Form parentForm, AnyVariable* variable, int argumentNode)
                : base(parentForm, null, variable, argumentNode, 1, 0, false)
            {
                numberPages_ = GetPropertyPageNodes().Count;
                menuType_ = menuType.SubMenuTabs;
                CreateSubMenu(GetPropertyPageNodes());
                SelectPage(0, menuType_);
                SetPageTitle(GetPropertyPageNodes()[0], "");
                AddProperties(GetPropertyPageNodes()[0]);
                BuildPage();
                subTabMenu_.pageChanged_ += new TabGroupWidget.PageChanged(SubTabMenuChangeEvent);
            }

            /// <summary>
            /// The Morpho pages in catalogue order, so tab i shows page i.
            /// </summary>
            public override Collection<int> GetPropertyPageNodes()
            {
                return new Collection<int>(Catalogue.GetPages(parameterType.Morpho));
            }

            /// <summary>
            /// The current page is cleared first, so the new page holds only the properties of
            /// node; node arrives boxed and is unboxed to int.
            /// </summary>
            private void ChangePage(ValueType node)
            {
                ResetPage();
                SetPageTitle((int)node, "");
                AddProperties((int)node);
                BuildPage();
            }
        }

        private static int Child(int node, string name)
        {
            // Single throws unless exactly one child has that name.
            return Catalogue.GetChildren(node).Single(c => Catalogue.Get(c).Name == name);
        }

        private static int MorphologyOperation()
        {
            // The catalogue path Image Processing > Morphology > Morphology.
            int menu = Catalogue.GetMenus().Single(m => Catalogue.Get(m).Name == "Image Processing");
            return Child(Child(menu, "Morphology"), "Morphology");
        }

        /// <summary>An argument node of its own (in no operation) and a variable holding its default.</summary>
        private static AnyVariable* NewArgument(parameterType type, object defaultValue, out int node, attributeValue attributes = attributeValue.None, string[] items = null)
        {
            // Catalogue.Add is private and static, so it is invoked by reflection; the node is
            // named after its type plus " test".
            Node argument = (Node)typeof(Catalogue).GetMethod("Add", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { NodeKinds.Argument, -1, type + " test", "" });
            // Every setting is written before the Variable is made, because its constructor calls
            // Reset, which copies the catalogue Default into Value. Min 0 and Max 100 give the
            // range that the int test's clamping expects.
            argument.Type = type;
            argument.Default = defaultValue;
            argument.Attributes = attributes;
            argument.Items = items;
            argument.Min = 0;
            argument.Max = 100;
            node = argument.Id;
            // The Variable constructor is internal. It also registers the variable by id, so
            // Variable.Of finds it from the native AnyVariable returned here.
            ConstructorInfo constructor = typeof(Variable).GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(string), typeof(Node) }, null);
            return ((Variable)constructor.Invoke(new object[] { "test", argument })).Native;
        }

        private static Runner Wire(IController controller)
        {
            Runner runner = new Runner { Controller = controller };
            // Binds the controller's event to the runner's DoRun by method name, so every report
            // passes through Runner.
            ControllerFactory.SetEventDelegate(controller, runner, "DoRun");
            return runner;
        }

        private static IEnumerable<Control> All(Control control)
        {
            // Pre-order, depth first: each control comes before its children.
            foreach (Control child in control.Controls)
            {
                yield return child;
                foreach (Control grandChild in All(child))
                    yield return grandChild;
            }
        }

        private static T Find<T>(Control control, string name) where T : Control
        {
            // Matches the Name or the visible Text, so radio buttons can be found by their
            // caption; First takes the earliest in All's order.
            return All(control).OfType<T>().First(c => c.Name == name || c.Text == name);
        }

        private static int WhitePixels(AnyVariable* image)
        {
            return Variable.Of(image).Image.Pixels.Count(p => p == 255);
        }

        [Fact]
        public void MorphologyThroughTheSheetDilatesAndErodesASquare()
        {
            Engine* engine = Viz.Engine.New();
            int operationNode = MorphologyOperation();
            Operation* operation = Viz.Operation.New(operationNode);
            // One operation at index 0. Its arguments are read below by index: 0 is the input
            // image, 1 the Morpho settings and 2 the result.
            Viz.Engine.InsertOperation(engine, operation, 0);
            ImageData square = new ImageData(20, 20);
            // A 6 x 6 white square, x and y from 7 to 12, in a black 20 x 20 image: 36 white
            // pixels.
            for (int y = 7; y < 13; y++)
                for (int x = 7; x < 13; x++)
                    square[x, y] = 255;
            Variable.Of(Viz.Engine.GetArgument(engine, 0, 0)).SetImage(square);

            using (Form parent = new Form { IsMdiContainer = true })
            {
                parent.Show();
                // Built for argument 1 with its catalogue node, child 1 of the operation; the
                // factory must return the Morpho page class for it.
                IController sheet = ControllerFactory.CreateController(parent, engine, Viz.Engine.GetArgument(engine, 0, 1), Catalogue.GetChildren(operationNode)[1], 1, 0, false, false);
                Assert.IsType<MorphoPropertyPageController>(sheet);
                sheet.CurrentOperation = operation;
                Runner runner = Wire(sheet);
                // With the engine set, each report reruns operation 0, so each assertion below
                // sees the result of the change just before it.
                runner.Engine = engine;
                sheet.ShowCtrl(false);
                AnyVariable* result = Viz.Engine.GetArgument(engine, 0, 2);

                // Default: a 5 x 5 square dilating once grows the 6 x 6 square by 2 on each side.
                Viz.Operation.Run(engine, 0);
                Assert.Equal(100, WhitePixels(result));

                EnumController operationName = All((Control)sheet).OfType<EnumController>().Single(c => c.ControllerName == "Operation");
                // Eroding by the 5 x 5 square removes 2 on each side of the 6 x 6 square: 2 x 2 =
                // 4.
                Find<RadioButton>(operationName, "Erode").Checked = true;
                Assert.Equal(4, WhitePixels(result));

                IntController size = All((Control)sheet).OfType<IntController>().Single(c => c.ControllerName == "Size");
                // A 3 x 3 square erodes by 1 on each side: 4 x 4 = 16.
                Find<TextBox>(size, "textBox1").Text = "3";
                Assert.Equal(16, WhitePixels(result));

                // The cross page: its own properties, a cross-shaped dilation (36 + 4 x 2 x 6).
                Find<RadioButton>((Control)sheet, "Cross").Checked = true;
                // The Morpho variable's value now names the cross page.
                Assert.Equal("Cross", AnyVariable.Get(Viz.Engine.GetArgument(engine, 0, 1), Catalogue.GetChildren(operationNode)[1]));
                Assert.Equal(84, WhitePixels(result));
                // Three reports, one for each widget change: Erode, size 3 and Cross.
                Assert.Equal(3, runner.Reports);

                // Pinned by its pin icon, the sheet stays when its operation is left; unpinned, it goes.
                MorphoPropertyPageController form = (MorphoPropertyPageController)sheet;
                // The pin icon's click handler toggles the state. While pinned, HideCtrl returns
                // false and the form stays shown. A second click returns the state to openned, and
                // HideCtrl then hides the form and returns true.
                form.pictureBox1_Click(form.pictureBox1, EventArgs.Empty);
                Assert.Equal(controllerState.PinedWindow, sheet.ControllerState);
                Assert.False(sheet.HideCtrl(false));
                Assert.True(form.Visible);
                form.pictureBox1_Click(form.pictureBox1, EventArgs.Empty);
                Assert.Equal(controllerState.openned, sheet.ControllerState);
                Assert.True(sheet.HideCtrl(false));
                Assert.False(form.Visible);
            }
        }

        [Fact]
        public void IntAndFloatControllersWriteTheirValueAndShowTheEngines()
        {
            int intNode;
            AnyVariable* intVariable = NewArgument(parameterType.Int, 7, out intNode);
            // No parent form and no engine: a lone controller on a lone variable.
            IController integer = ControllerFactory.CreateController(null, null, intVariable, intNode, 0, 0, false, false);
            Runner runner = Wire(integer);
            TextBox text = Find<TextBox>(integer.Control, "textBox1");
            Assert.Equal("7", text.Text);

            // Each of the three widget edits below reports once.
            text.Text = "12";
            Assert.Equal(12, AnyVariable.Get(intVariable, intNode));
            // A lone minus sign stays in the box as typed, while the variable gets 0.
            text.Text = "-";
            Assert.Equal("-", text.Text);
            Assert.Equal(0, AnyVariable.Get(intVariable, intNode));
            Find<NumericUpDown>(integer.Control, "numericUpDown1").Value = 20;
            Assert.Equal(20, AnyVariable.Get(intVariable, intNode));
            Assert.Equal(3, runner.Reports);

            // An engine-side change shown through UpdateControl raises no report.
            AnyVariable.Set(intVariable, intNode, 42);
            integer.UpdateControl(false, false);
            Assert.Equal("42", text.Text);
            Assert.Equal(3, runner.Reports);
            // A number beyond the int range is taken as the maximum.
            text.Text = "99999999999";
            // 99999999999 is above int.MaxValue, 2147483647, and becomes the argument's Max of
            // 100, set in NewArgument.
            Assert.Equal(100, AnyVariable.Get(intVariable, intNode));

            int floatNode;
            AnyVariable* floatVariable = NewArgument(parameterType.Float, 0.5, out floatNode);
            IController number = ControllerFactory.CreateController(null, null, floatVariable, floatNode, 0, 0, false, false);
            runner = Wire(number);
            text = Find<TextBox>(number.Control, "textBox1");
            // Compared with the current culture's rendering of 0.5 with at most three decimals, so
            // the check holds for any decimal separator.
            Assert.Equal(0.5.ToString("0.###"), text.Text);

            // Typed in the current culture's format, like the check above.
            text.Text = 2.25.ToString();
            Assert.Equal(2.25, AnyVariable.Get(floatVariable, floatNode));
            AnyVariable.Set(floatVariable, floatNode, 7.5);
            number.UpdateControl(false, false);
            Assert.Equal(7.5.ToString("0.###"), text.Text);
            // Only the typed 2.25 reported; the engine-side 7.5 did not.
            Assert.Equal(1, runner.Reports);

            // Letters are refused by the float box's keystroke filter.
            KeyPressEventArgs letter = new KeyPressEventArgs('a');
            // OnKeyPress is protected, so it is invoked by reflection; Handled set true means the
            // filter refused the 'a'.
            typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(text, new object[] { letter });
            Assert.True(letter.Handled);

            // With a dynamic range, the sliders grow to a value far above their maximum.
            int wideIntNode, wideFloatNode;
            AnyVariable* wideInt = NewArgument(parameterType.Int, 7, out wideIntNode, attributeValue.ToBeAdaptedRange);
            AnyVariable* wideFloat = NewArgument(parameterType.Float, 0.5, out wideFloatNode, attributeValue.DYNAMIC_RANGE);
            IController wideInteger = ControllerFactory.CreateController(null, null, wideInt, wideIntNode, 0, 0, false, false);
            IController wideNumber = ControllerFactory.CreateController(null, null, wideFloat, wideFloatNode, 0, 0, false, false);
            using (Form form = new Form())
            {
                form.Controls.Add(wideInteger.Control);
                form.Controls.Add(wideNumber.Control);
                form.Show();
                // 1,500,000,000 is 15 million times the Max of 100.
                AnyVariable.Set(wideInt, wideIntNode, 1500000000);
                wideInteger.UpdateControl(false, false);
                Assert.Equal(1500000000, Find<TrackBar>(wideInteger.Control, "trackBar1").Value);
                AnyVariable.Set(wideFloat, wideFloatNode, 1.5e8);
                wideNumber.UpdateControl(false, false);
                // The float slider's value is the number divided by a step of 0.1: 1.5e8 / 0.1 =
                // 1,500,000,000, still below int.MaxValue.
                Assert.Equal((int)(1.5e8 / 0.1), Find<TrackBar>(wideNumber.Control, "trackBar1").Value);
            }
        }

        [Fact]
        public void EnumControllersWriteTheChoiceAndShowTheEngines()
        {
            string[] items = { "Erode", "Dilate", "Open" };
            // The same checks run for the plain, viewer and scanner styles.
            foreach (attributeValue style in new[] { attributeValue.None, attributeValue.ATTR_STYLE_VIEWER, attributeValue.ATTR_STYLE_SCANNER })
            {
                int node;
                AnyVariable* variable = NewArgument(parameterType.Enum, "Dilate", out node, style, items);
                IController choice = ControllerFactory.CreateController(null, null, variable, node, 0, 0, false, false);
                Runner runner = Wire(choice);
                // A form is shown for each style and closed at the end of its pass.
                Form form = new Form();
                form.Controls.Add(choice.Control);
                form.Show();
                RadioButtonGroupWidget widget = (RadioButtonGroupWidget)choice.Control;
                // Dilate is the default given to NewArgument, which Reset copied into the
                // variable.
                Assert.Equal("Dilate", widget.GetItemTag());

                // A list view reports the old item's deselection too.
                widget.SelectItem("Open");
                Assert.Equal("Open", AnyVariable.Get(variable, node));
                int reports = runner.Reports;
                Assert.True(reports >= 1);

                AnyVariable.Set(variable, node, "Erode");
                choice.UpdateControl(false, false);
                Assert.Equal("Erode", widget.GetItemTag());
                // Setting the variable and calling UpdateControl adds no report.
                Assert.Equal(reports, runner.Reports);
                form.Close();
            }

            // Mixed style: a value that is no item is the custom one.
            int mixedNode;
            AnyVariable* mixed = NewArgument(parameterType.Enum, "Erode", out mixedNode, attributeValue.ATTR_STYLE_MIXED, items);
            IController custom = ControllerFactory.CreateController(null, null, mixed, mixedNode, 0, 0, false, false);
            Runner customRunner = Wire(custom);
            // Nth is the custom choice. Find with an empty name takes the first NumericUpDown
            // whose Name or Text is empty, and its 9 is stored as the string "9".
            Find<RadioButton>(custom.Control, "Nth").Checked = true;
            Find<NumericUpDown>(custom.Control, "").Value = 9;
            Assert.Equal("9", AnyVariable.Get(mixed, mixedNode));

            AnyVariable.Set(mixed, mixedNode, "Open");
            custom.UpdateControl(false, false);
            Assert.Equal("Open", ((RadioButtonGroupWidget)custom.Control).GetItemTag());
            Assert.False(Find<RadioButton>(custom.Control, "Nth").Checked);
            // "4" is no item, so the custom choice is selected and its spinner shows 4.
            AnyVariable.Set(mixed, mixedNode, "4");
            custom.UpdateControl(false, false);
            Assert.Equal("Custom", ((RadioButtonGroupWidget)custom.Control).GetItemTag());
            Assert.Equal(4, Find<NumericUpDown>(custom.Control, "").Value);
            // The two user changes reported, checking Nth and setting 9; the two engine-side
            // updates added none.
            Assert.Equal(2, customRunner.Reports);

            // A list view's custom row comes last, as its tag does.
            int viewerNode;
            AnyVariable* viewer = NewArgument(parameterType.Enum, "Open", out viewerNode, attributeValue.ATTR_STYLE_VIEWER | attributeValue.ATTR_STYLE_MIXED, items);
            using (Form form = new Form())
            {
                // Viewer and mixed together. Selecting by the tag "Open" and reading back the
                // row's name checks that tags and rows still line up with the custom row added.
                RadioButtonGroupWidget list = (RadioButtonGroupWidget)ControllerFactory.CreateController(null, null, viewer, viewerNode, 0, 0, false, false).Control;
                form.Controls.Add(list);
                form.Show();
                list.SelectItemFromTag("Open");
                Assert.Equal("Open", list.GetSelectedItemName());
            }
        }

        [Fact]
        public void BoolXYAndRgbControllersWriteTheirValueAndShowTheEngines()
        {
            int boolNode;
            AnyVariable* boolVariable = NewArgument(parameterType.Bool, false, out boolNode);
            // Cast to BoolController to reach its checkbox directly.
            BoolController check = (BoolController)ControllerFactory.CreateController(null, null, boolVariable, boolNode, 0, 0, false, false);
            Runner runner = Wire(check);
            check.checkBox1.Checked = true;
            Assert.Equal(true, AnyVariable.Get(boolVariable, boolNode));
            AnyVariable.Set(boolVariable, boolNode, false);
            check.UpdateControl(false, false);
            Assert.False(check.checkBox1.Checked);
            // One report, from checking the box; the engine-side false adds none.
            Assert.Equal(1, runner.Reports);

            int xyNode;
            // X is shown in textBox1 and Y in textBox2.
            AnyVariable* xyVariable = NewArgument(parameterType.XY, new Point2D { x_ = 1, y_ = 2 }, out xyNode);
            IController xy = ControllerFactory.CreateController(null, null, xyVariable, xyNode, 0, 0, false, false);
            runner = Wire(xy);
            TextBox x = Find<TextBox>(xy.Control, "textBox1");
            TextBox y = Find<TextBox>(xy.Control, "textBox2");
            Assert.Equal("1", x.Text);
            Assert.Equal("2", y.Text);
            x.Text = "30";
            y.Text = "40";
            Point2D point = (Point2D)AnyVariable.Get(xyVariable, xyNode);
            Assert.Equal(30, point.x_);
            Assert.Equal(40, point.y_);
            AnyVariable.Set(xyVariable, xyNode, new Point2D { x_ = 5, y_ = 6 });
            xy.UpdateControl(false, false);
            Assert.Equal("5", x.Text);
            Assert.Equal("6", y.Text);
            // Two reports, one for each typed box; the engine-side point adds none.
            Assert.Equal(2, runner.Reports);

            int rgbNode;
            AnyVariable* rgbVariable = NewArgument(parameterType.RGB, new RgbPixel { r_ = 10, g_ = 20, b_ = 30 }, out rgbNode);
            IController rgb = ControllerFactory.CreateController(null, null, rgbVariable, rgbNode, 0, 0, false, false);
            runner = Wire(rgb);
            // textBox2 shows green, 20, from the default 10, 20, 30.
            Assert.Equal("20", Find<TextBox>(rgb.Control, "textBox2").Text);
            Find<TextBox>(rgb.Control, "textBox1").Text = "200";
            // Red typed into textBox1 and blue set with numericUpDown3 leave green at 20.
            Find<NumericUpDown>(rgb.Control, "numericUpDown3").Value = 90;
            RgbPixel pixel = (RgbPixel)AnyVariable.Get(rgbVariable, rgbNode);
            Assert.Equal(new byte[] { 200, 20, 90 }, new[] { pixel.r_, pixel.g_, pixel.b_ });
            AnyVariable.Set(rgbVariable, rgbNode, new RgbPixel { r_ = 1, g_ = 2, b_ = 3 });
            rgb.UpdateControl(false, false);
            Assert.Equal(new[] { "1", "2", "3" }, new[] { "textBox1", "textBox2", "textBox3" }.Select(n => Find<TextBox>(rgb.Control, n).Text));
            // Two reports, for the typed red and the set blue.
            Assert.Equal(2, runner.Reports);
        }

        [Fact]
        public void PageChangeBuildsThatPagesControllersInRadioAndTabbedSheets()
        {
            Engine* engine = Viz.Engine.New();
            int operationNode = MorphologyOperation();
            Viz.Engine.InsertOperation(engine, Viz.Operation.New(operationNode), 0);
            AnyVariable* morpho = Viz.Engine.GetArgument(engine, 0, 1);
            int argumentNode = Catalogue.GetChildren(operationNode)[1];
            // The Morpho pages in catalogue order; each check compares the built controllers with
            // one page's children.
            int[] pages = Catalogue.GetPages(parameterType.Morpho);

            using (Form parent = new Form { IsMdiContainer = true })
            {
                // Built with the same arguments as the morphology test's sheet, so it is a sheet
                // that switches pages by radio buttons.
                Form radio = (Form)ControllerFactory.CreateController(parent, engine, morpho, argumentNode, 1, 0, false, false);
                // Only page 0's properties, one controller each, in catalogue order.
                Assert.Equal(Catalogue.GetChildren(pages[0]), All(radio).OfType<IController>().Select(c => c.ControllerNode));
                // Checking the radio button captioned with page 1's name swaps in page 1's
                // controllers and leaves none of page 0.
                Find<RadioButton>(radio, Catalogue.Get(pages[1]).Name).Checked = true;
                Assert.Equal(Catalogue.GetChildren(pages[1]), All(radio).OfType<IController>().Select(c => c.ControllerNode));
                Assert.Equal(1, ((PropertySheetController)radio).GetSelectedPageIndex(PropertySheetController.menuType.SubMenu));

                // The same pages as tabs, built by TabbedSheet above.
                TabbedSheet tabs = new TabbedSheet(parent, morpho, argumentNode);
                tabs.Show();
                Assert.Equal(Catalogue.GetChildren(pages[0]), All(tabs).OfType<IController>().Select(c => c.ControllerNode));
                // Selecting tab 2 leaves only page 2's controllers.
                tabs.SelectPage(2, PropertySheetController.menuType.SubMenuTabs);
                Assert.Equal(Catalogue.GetChildren(pages[2]), All(tabs).OfType<IController>().Select(c => c.ControllerNode));
                tabs.Close();
            }
        }
    }
}
