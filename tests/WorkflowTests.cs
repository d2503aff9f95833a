/*
 * Drives the real main window. Each test gets a new MainForm, reaches its private operation
 * handler by reflection, and adds, selects, deletes and runs operations through the handler as the
 * menus and buttons would. Helpers write small grey PNG files to the temporary folder, read them
 * through a Read from File operation, find arguments of the current operation through its
 * controllers, add operations by menu names and answer message boxes by polling from a timer. The
 * checks then look at the engine variables, the status bar and the operation tree that the handler
 * keeps in step.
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
    /// <summary>The operation workflow as the main window runs it: menus → handler → engine → list.</summary>
    public unsafe class WorkflowTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for every test, so each test has its own form, disposed in
        /// Dispose.
        /// </summary>
        private readonly MainForm form_ = new MainForm();
        private readonly OperationHandler handler_;
        private readonly TreeView tree_;
        private static readonly int File_ = Catalogue.GetMenus()[0];
        private static readonly int Image_ = Catalogue.GetChildren(File_)[0];
        private static readonly int Read_ = Catalogue.GetChildren(Image_)[0];

        public WorkflowTests()
        {
            form_.Show();
            // operationHandler_ is private, so it is read by reflection; the tree view is found by
            // its control name inside the operation list.
            handler_ = (OperationHandler)typeof(MainForm).GetField("operationHandler_", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form_);
            tree_ = (TreeView)handler_.operationList_.Controls.Find("treeView1", true)[0];
        }

        public void Dispose()
        {
            form_.Dispose();
        }

        /// <summary>Reads the file through the operation's file-name controller, as typing it does.</summary>
        private void Read(string path)
        {
            // Each call adds a new Read from File operation, sets its first controller, the file
            // name, and applies it; where the operation lands depends on the current operation and
            // the answer to any message box.
            handler_.NewOperation(File_, Image_, Read_);
            ((StringController)handler_.currentCommandPanel_.localControllers_[0]).Value = path;
            handler_.ApplyOperation();
        }

        private static string WriteImage(int width, int height, Func<int, int, int> grey)
        {
            // A new GUID name keeps the files of different tests and passes apart.
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".png");
            using (Bitmap bitmap = new Bitmap(width, height))
            {
                // grey must return 0 to 255 for every pixel, since Color.FromArgb throws
                // otherwise; red, green and blue get the same value.
                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                        bitmap.SetPixel(x, y, Color.FromArgb(grey(x, y), grey(x, y), grey(x, y)));
                bitmap.Save(path);
            }
            return path;
        }

        /// <summary>Clicks the button of the next message box that carries that text.</summary>
        private static void Answer(string buttonText)
        {
            // The box blocks the calling thread, so Answer must be called before the step that
            // opens it; the timer polls every 50 ms until a box with that button exists.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().DeclaringType == typeof(MessageBox));
                Button button = box == null ? null : box.Controls.OfType<Button>().FirstOrDefault(b => b.Text == buttonText);
                if (button == null)
                    return;
                // The timer is disposed before the click, so it cannot tick again and answer a
                // later box.
                timer.Dispose();
                button.PerformClick();
            };
            timer.Start();
        }

        /// <summary>The variable of the current operation's argument.</summary>
        private AnyVariable* Argument(int index)
        {
            // Arguments are matched by catalogue order: the result is the controller, other than a
            // selector, whose node is the index-th child of its node's parent; First throws if
            // none matches.
            return handler_.currentCommandPanel_.localControllers_.First(c => !(c is VariableSelector) && c.ControllerNode == Catalogue.GetChildren(Catalogue.Get(c.ControllerNode).Parent)[index]).CurrentVariable;
        }

        /// <summary>Adds the operation of that menu, class and name, as choosing it from the menus does.</summary>
        private void Add(string menu, string className, string operation)
        {
            // Single throws unless exactly one child carries the name, so a misspelt or duplicated
            // name fails the test at once.
            Func<int, string, int> child = (parent, name) => Catalogue.GetChildren(parent).Single(n => Catalogue.Get(n).Name == name);
            int menuNode = Catalogue.GetMenus().Single(n => Catalogue.Get(n).Name == menu);
            handler_.NewOperation(menuNode, child(menuNode, className), child(child(menuNode, className), operation));
        }

        private int OperationCount()
        {
            int count = 0;
            // The loop starts with IsLastOperation(-1), so 0 is returned only when that holds;
            // with four operations it stops when IsLastOperation(3) is true, giving 4.
            while (!handler_.IsLastOperation(count - 1))
                count++;
            return count;
        }

        [Fact]
        public void ReadingAnImageFillsTheImageVariableAndAnErrorReachesTheStatusBar()
        {
            // Grey value is 10x+y, so pixel (6, 4) is 64, which is checked below.
            string path = WriteImage(7, 5, (x, y) => 10 * x + y);
            // A missing file puts an error in the status bar; the same operation is then reused
            // with the right path.
            Read(path + ".missing");
            Assert.StartsWith("File not found", form_.toolStripStatusLabel1.Text);

            ((StringController)handler_.currentCommandPanel_.localControllers_[0]).Value = path;
            handler_.ApplyOperation();
            // A successful run clears the status text.
            Assert.Equal("", form_.toolStripStatusLabel1.Text);
            ImageData image = Variable.Of(Argument(1)).Image;
            Assert.Equal(7, image.Width);
            Assert.Equal(5, image.Height);
            Assert.Equal(10 * 6 + 4, image[6, 4]);
            Assert.Equal(new[] { "fileName1 (File Name)", "image1 (Image)" }, tree_.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
        }

        [Fact]
        public void NewOperationGoesAfterTheCurrentOneOrAtTheEnd()
        {
            Read("a.png");
            Read("b.png");
            // With operation 0 current, the next two Reads are answered through the message box
            // buttons Current and End.
            handler_.SelectOperationFromList(0, false);
            Assert.Equal(0, handler_.CurrentOperationID);

            // Current inserts c.png right after operation 0, at index 1.
            Answer("Current");
            Read("c.png");
            Assert.Equal(1, handler_.CurrentOperationID);
            // End is set up before the selection, so d.png goes to the end at index 3 although
            // operation 0 is current.
            Answer("End");
            handler_.SelectOperationFromList(0, false);
            Read("d.png");
            Assert.Equal(3, handler_.CurrentOperationID);

            Assert.Equal(4, OperationCount());
            Assert.Equal(4, tree_.Nodes.Count);
            // Reading back each operation's file name gives the engine order a, c, b, d.
            Assert.Equal(new[] { "a.png", "c.png", "b.png", "d.png" }, Enumerable.Range(0, 4).Select(k =>
            {
                handler_.SelectOperationFromList(k, false);
                return (string)AnyVariable.Get(Argument(0), Catalogue.GetChildren(Read_)[0]);
            }));
        }

        [Fact]
        public void DeleteAndDeleteToEndFollowInEngineAndList()
        {
            for (int k = 0; k < 4; k++)
                Read("x.png");
            // Deleting operation 1 of four leaves three, in both engine and tree, and makes
            // operation 0 current.
            handler_.DeleteOperation(1, false);
            Assert.Equal(3, OperationCount());
            Assert.Equal(3, tree_.Nodes.Count);
            Assert.Equal(0, handler_.CurrentOperationID);

            // DeleteToEnd(1) removes operation 1 and every one after it, leaving only the first,
            // still named image1.
            handler_.DeleteToEnd(1);
            Assert.Equal(1, OperationCount());
            Assert.Single(tree_.Nodes);
            Assert.Equal("image1 (Image)", tree_.Nodes[0].Nodes[1].Text);
        }

        [Fact]
        public void DeleteToEndUnderAGaugeLeavesTheOperationBeforeCurrentWithItsForm()
        {
            // Five passes check that each cycle starts from the state the previous one left.
            for (int k = 0; k < 5; k++)
            {
                string path = WriteImage(60, 40, (x, y) => x < 30 ? 0 : 200);
                Read(path);
                Read(path);
                Add("Image Processing", "Morphology", "Morphology");
                Add("Edge Gauging", "Gauges", "Edge Line");
                // Operations are read, read, morphology, edge line; deleting from the morphology
                // on makes operation 1, the one before, current with its form visible.
                handler_.DeleteToEnd(2);
                Assert.Equal(1, handler_.CurrentOperationID);
                Assert.True(handler_.operationForm_.Visible);
                // Deleting from operation 0 removes the rest, so the next pass starts again from
                // its first Read.
                handler_.DeleteToEnd(0);
            }
        }

        [Fact]
        public void ResetFromAnotherShapeBringsTheSquarePageBackAndItsSizeWorks()
        {
            // A 20×20 black image with a white 6×6 square covering 7 to 12 on both axes, 36 white
            // pixels.
            Read(WriteImage(20, 20, (x, y) => x >= 7 && x < 13 && y >= 7 && y < 13 ? 255 : 0));
            Add("Image Processing", "Morphology", "Morphology");
            Control sheet = (Control)handler_.currentCommandPanel_.localControllers_.OfType<MorphoPropertyPageController>().Single();
            Func<Control, System.Collections.Generic.IEnumerable<Control>> all = null;
            // all flattens the control tree recursively; it is declared as null first so the
            // lambda can call itself.
            all = control => control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(all(c)));
            all(sheet).OfType<RadioButton>().Single(r => r.Text == "Disc").Checked = true;

            // Reset, called as the button would, must bring the shape back to Square after Disc
            // was chosen.
            handler_.ResetButton_Click(null, EventArgs.Empty);
            Assert.True(all(sheet).OfType<RadioButton>().Single(r => r.Text == "Square").Checked);
            // With Size 3 the result has 64 white pixels, an 8×8 square against the 6×6 input;
            // writing the text box is enough for the new value to reach the result.
            all(sheet).OfType<IntController>().Single(c => c.ControllerName == "Size").Controls.Find("textBox1", true)[0].Text = "3";
            Assert.Equal(64, Variable.Of(Argument(2)).Image.Pixels.Count(p => p == 255));
        }

        [Fact]
        public void NoWindowOfTheProgramHasACloseBox()
        {
            Read(WriteImage(8, 8, (x, y) => 0));
            Add("Image Processing", "Morphology", "Morphology");
            // Every MDI child must have ControlBox off; the child's name labels a failing case.
            Assert.All(form_.MdiChildren, f => Assert.False(f.ControlBox, f.Name));
        }

        [Fact]
        public void HoveringAVariableKeepsTheCurrentOperationsWindowAndHidesAnotherOnesAfter()
        {
            Read(WriteImage(8, 8, (x, y) => 0));
            Add("Image Processing", "Morphology", "Morphology");
            // The morphology's last image controller is its result window.
            Form result = (Form)handler_.currentCommandPanel_.localControllers_.Last(c => c is ImageController);
            Action hover = () =>
            {
                // Nodes[1].Nodes[2] is the morphology's third argument; hovering and then hiding
                // keeps the window of the current operation visible.
                handler_.operationList_.ShowVariable(controllerState.Hover, ((variableItemInfo)tree_.Nodes[1].Nodes[2].Tag).ControllerIndex);
                handler_.operationList_.HideHover();
            };
            hover();
            Assert.True(result.Visible);

            // Once operation 0 is current, the same hover and hide hides the morphology's window.
            handler_.SelectOperationFromList(0, false);
            hover();
            Assert.False(result.Visible);
        }

        [Fact]
        public void InputsTakeTheLatestImageAndTheSelectorRebindsThem()
        {
            int processing = Catalogue.GetMenus()[1];
            int morphologyClass = Catalogue.GetChildren(processing)[0];
            int morphology = Catalogue.GetChildren(morphologyClass)[0];
            Read(WriteImage(4, 4, (x, y) => 0));
            Read(WriteImage(4, 4, (x, y) => 200));
            // A new input defaults to the latest image, image2, and while image2 is used,
            // operation 1 cannot be deleted.
            handler_.NewOperation(processing, morphologyClass, morphology);
            Assert.Equal("image2", AnyVariable.GetName(Argument(0)));
            Assert.False(handler_.CheckOperationDeletion(1));

            VariableSelector selector = handler_.currentCommandPanel_.localControllers_.OfType<VariableSelector>().Single();
            ComboBox choices = selector.Control.Controls.OfType<ComboBox>().Single();
            // Choosing image1 rebinds the argument in engine and tree, the result of the black
            // image becomes 0, and operation 1 becomes deletable.
            choices.SelectedIndex = choices.Items.IndexOf("image1");

            Assert.Equal("image1", AnyVariable.GetName(Argument(0)));
            Assert.Equal("image1 (Image)", tree_.Nodes[2].Nodes[0].Text);
            Assert.Equal(0, Variable.Of(Argument(2)).Image[1, 1]);
            Assert.True(handler_.CheckOperationDeletion(1));
        }
    }
}
