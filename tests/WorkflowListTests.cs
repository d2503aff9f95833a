/*
 * Builds an engine with Read from File operations directly, without the main window, and checks
 * the operation tree of OperationList2, the variable selector's list of earlier outputs, the
 * string controller that writes the file name back to the engine, and the custom message box
 * captions. NewList is the shared fixture. It inserts the operations and creates one controller
 * per argument in operation order. It then wires handler and list to the same engine and
 * controller collection before adding the tree nodes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Viz;
using Xunit;

namespace obroRex.Tests
{
    /// <summary>The operation list, the variable selector, the file-name controller and the message box captions.</summary>
    public unsafe class WorkflowListTests
    {
        /// <summary>
        /// First child of the first class of the first menu; the tests expect its node text to be
        /// "Read from File".
        /// </summary>
        private static readonly int ReadFromFile = Catalogue.GetChildren(Catalogue.GetChildren(Catalogue.GetMenus()[0])[0])[0];

        /// <summary>An engine with count Read from File operations, their controllers and the operation list.</summary>
        private static OperationList2 NewList(int count, out Engine* engine, out TreeView tree)
        {
            engine = Engine.New();
            Collection<IController> controllers = new Collection<IController>();
            Form parentForm = new Form();
            // Controllers are appended operation by operation and argument by argument, so with
            // two arguments each, argument i of operation k sits at index 2k+i; image2 (k 1, i 1)
            // gets index 3.
            for (int k = 0; k < count; k++)
            {
                Engine.InsertOperation(engine, Operation.New(ReadFromFile), k);
                for (int i = 0; i < Engine.ArgumentCount(engine, k); i++)
                {
                    AnyVariable* variable = Engine.GetArgument(engine, k, i);
                    IController controller = ControllerFactory.CreateController(parentForm, engine, variable, Catalogue.GetChildren(ReadFromFile)[i], i, k, false, false);
                    controller.VariableIdentifier = AnyVariable.GetName(variable);
                    controllers.Add(controller);
                }
            }
            MainListForm mainListForm = new MainListForm();
            // The handler and the list receive the same engine and controller collection, so both
            // see the controllers in the order built above.
            OperationHandler handler = new OperationHandler(parentForm, engine, controllers, mainListForm, null);
            OperationList2 list = new OperationList2(engine, mainListForm, handler, controllers);
            tree = (TreeView)list.Controls.Find("treeView1", true)[0];
            // Tree nodes are added only after every operation is in the engine, each with the Read
            // from File choice node in its tag.
            for (int k = 0; k < count; k++)
                list.AddOperation(k, new operationItemInfo { ChoiceNode = ReadFromFile }, true);
            return list;
        }

        [Fact]
        public void AddedOperationShowsItsArgumentsAndTiming()
        {
            OperationList2 list = NewList(2, out Engine* engine, out TreeView tree);

            Assert.Equal(new[] { "Read from File", "Read from File" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
            TreeNode second = tree.Nodes[1];
            Assert.Equal(ReadFromFile, ((operationItemInfo)second.Tag).ChoiceNode);
            // Argument names carry the operation's number counted from 1, so the operation at
            // index 1 shows fileName2 and image2.
            Assert.Equal(new[] { "fileName2 (File Name)", "image2 (Image)" }, second.Nodes.Cast<TreeNode>().Select(n => n.Text));
            variableItemInfo image = (variableItemInfo)second.Nodes[1].Tag;
            Assert.Equal("image2", image.VariableIdentifier);
            Assert.Equal(3, image.ControllerIndex);

            // After a run, UpdateTimings appends the time in milliseconds with one decimal after
            // two spaces, with either decimal separator, while the node Name keeps the bare
            // operation text.
            Operation.Run(engine, 1);
            list.UpdateTimings();
            Assert.Matches(@"^Read from File  \(\d+[.,]\d ms\)$", second.Text);
            Assert.Equal("Read from File", second.Name);
        }

        [Fact]
        public void SelectedOperationIsMarkedAndExpanded()
        {
            OperationList2 list = NewList(2, out Engine* engine, out TreeView tree);
            // currentOperationID_ is static and shared by every list, so it is saved and restored
            // to keep other tests unaffected.
            int saved = OperationHandler.currentOperationID_;
            try
            {
                // The handler already made operation 1 current: the list only shows it.
                OperationHandler.currentOperationID_ = 1;
                // Called with -1 here and with 1 below as first argument; each time the node of
                // the current operation gets image 10, the other image 2.
                list.SelectOperation(-1, 1, false);
                Assert.Equal(new[] { 10, 2 }, tree.Nodes.Cast<TreeNode>().Select(n => n.ImageIndex));
                Assert.True(tree.Nodes[1].IsExpanded);

                OperationHandler.currentOperationID_ = 0;
                // Switching to operation 0 collapses the previously expanded node 1 and expands
                // node 0.
                list.SelectOperation(1, 0, false);
                Assert.Equal(new[] { 2, 10 }, tree.Nodes.Cast<TreeNode>().Select(n => n.ImageIndex));
                Assert.True(tree.Nodes[0].IsExpanded);
                Assert.False(tree.Nodes[1].IsExpanded);
            }
            finally
            {
                OperationHandler.currentOperationID_ = saved;
            }
        }

        [Fact]
        public void TheFirstClickAfterTheExpandedOperationIsRemovedLocksTheVariable()
        {
            OperationList2 list = NewList(2, out Engine* engine, out TreeView tree);
            int saved = OperationHandler.currentOperationID_;
            try
            {
                OperationHandler.currentOperationID_ = 1;
                list.SelectOperation(-1, 1, false);
                // Removing the expanded operation leaves operation 0 as the only node, and the
                // click below is the first one after that.
                list.RemoveOperation(1);
                TreeNode fileName = tree.Nodes[0].Nodes[0];
                // The click handler is private, so it is invoked by reflection with a single left
                // click on operation 0's file name node; that node's image index must then become
                // 1.
                typeof(OperationList2).GetMethod("treeView1_NodeMouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(list, new object[] { tree, new TreeNodeMouseClickEventArgs(fileName, MouseButtons.Left, 1, 0, 0) });
                Assert.Equal(1, fileName.ImageIndex);
            }
            finally
            {
                OperationHandler.currentOperationID_ = saved;
            }
        }

        [Fact]
        public void SelectorListsEarlierOutputsAndHandsTheChoiceOver()
        {
            NewList(3, out Engine* engine, out TreeView tree);
            int imageNode = Catalogue.GetChildren(ReadFromFile)[1];
            // Selector for the image argument (index 1) of the third operation (index 2).
            VariableSelector selector = new VariableSelector(engine, Engine.GetArgument(engine, 2, 1), imageNode, 1, 2, false);
            List<string> chosen = new List<string>();
            selector.selectorEventDelegate_ = (variable, argumentIndex, operationID) =>
                chosen.Add(AnyVariable.GetName(variable) + " " + argumentIndex + " " + operationID);

            // Filling the list offers only the images of operations 0 and 1, not the selector's
            // own image3, and raises no choice event.
            selector.UpdateControl(false, false);
            ComboBox comboBox = (ComboBox)selector.Control.Controls["VariableSelector"];
            Assert.Equal(new[] { "image1", "image2" }, comboBox.Items.Cast<string>());
            Assert.Empty(chosen);

            // Setting SelectedIndex raises the change that hands image2, argument index 1 and
            // operation 2 to the delegate.
            comboBox.SelectedIndex = 1;
            Assert.Equal(new[] { "image2 1 2" }, chosen);
        }

        [Fact]
        public void FileNameIsShownFromAndWrittenToTheEngine()
        {
            Engine* engine = Engine.New();
            Operation* operation = Operation.New(ReadFromFile);
            Engine.InsertOperation(engine, operation, 0);
            AnyVariable* fileName = Engine.GetArgument(engine, 0, 0);
            int fileNameNode = Catalogue.GetChildren(ReadFromFile)[0];
            AnyVariable.Set(fileName, fileNameNode, "a.png");

            StringController controller = new StringController(engine, fileName, fileNameNode, 0, 0, false, false);
            controller.CurrentOperation = operation;
            int runs = 0;
            // As DoRun does: the widgets write their values, then the operation runs.
            controller.controllerEventDelegate_ = (o, v, a, b, c, d) => { runs++; controller.UpdateProperty(); };
            TextBox textBox = (TextBox)controller.Controls["textBox1"];

            // UpdateControl reads the value from the engine variable into the text box.
            controller.UpdateControl(false, false);
            Assert.Equal("a.png", textBox.Text);
            Assert.Equal("File Name", controller.Label);

            // Editing the text alone does not run the operation; the Enter key below runs it once.
            textBox.Text = "b.png";
            Assert.Equal(0, runs);
            // OnKeyDown is protected, so it is reached by reflection to simulate Enter; the
            // delegate then writes b.png into the engine variable.
            MethodInfo onKeyDown = typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic);
            onKeyDown.Invoke(textBox, new object[] { new KeyEventArgs(Keys.Enter) });
            Assert.Equal(1, runs);
            Assert.Equal("b.png", AnyVariable.Get(fileName, fileNameNode));
        }

        [Fact]
        public void MessageBoxButtonsCarryTheCustomTextsOnlyWhileRegistered()
        {
            // MessageBox.Show blocks until answered, so a Windows Forms timer, which ticks on the
            // UI thread inside the modal loop, finds the box, records its button texts and clicks
            // a button.
            List<string> Show()
            {
                List<string> texts = null;
                bool isSeen = false;
                Timer timer = new Timer { Interval = 100 };
                timer.Tick += (sender, e) =>
                {
                    // The box is read a tick after it is first seen, so that it has been up a while.
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().DeclaringType == typeof(MessageBox));
                    if (box == null || !isSeen)
                    {
                        isSeen = box != null;
                        return;
                    }
                    timer.Stop();
                    texts = box.Controls.OfType<Button>().Select(b => b.Text).ToList();
                    // The second button is clicked, and the assertion on Show expects it to answer
                    // No.
                    box.Controls.OfType<Button>().ElementAt(1).PerformClick();
                };
                timer.Start();
                Assert.Equal(DialogResult.No, MessageBox.Show("text", "miriRex+", MessageBoxButtons.YesNoCancel));
                timer.Dispose();
                return texts;
            }

            // The three captions are set before Register; after Unregister the same box must show
            // the default captions again.
            CustomMessageBox.Yes = "Keep";
            CustomMessageBox.No = "Delete";
            CustomMessageBox.Cancel = "Back";
            CustomMessageBox.Register();
            List<string> registered = Show();
            CustomMessageBox.Unregister();

            Assert.Equal(new[] { "Keep", "Delete", "Back" }, registered);
            Assert.Equal(new[] { "Yes", "No", "Cancel" }, Show());
        }
    }
}
