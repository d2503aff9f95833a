/*
 * Checks the script the operation list produces, and the renaming of variables, on a list built in
 * the constructor: Read from File of a new 4 x 4 PNG, then a Morphology fed by its image. Tests
 * reach the tree view, context menus and private menu builder by reflection and click menu items
 * as a user would. They compare clipboard text, an exported file or engine-generated C++ with
 * lines built by Lines, ReadLine and MorphologyLine. Each test gets a fresh form and image file,
 * and Dispose removes both.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Viz;
using Xunit;

namespace obroRex.Tests
{
    /// <summary>The operation list's script (clipboard, file) and the renaming of a variable, on a list made through the main window.</summary>
    public unsafe class ScriptTests : IDisposable
    {
        private readonly MainForm form_ = new MainForm();
        private readonly OperationHandler handler_;
        private readonly OperationList2 list_;
        private readonly TreeView tree_;
        private readonly string path_ = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".png");
        /// <summary>
        /// Catalogue nodes are taken by position. The first menu's first class and first operation
        /// give Read from File, and the second menu's gives Morphology, as the script lines below
        /// expect.
        /// </summary>
        private static readonly int File_ = Catalogue.GetMenus()[0];
        private static readonly int Image_ = Catalogue.GetChildren(File_)[0];
        private static readonly int Read_ = Catalogue.GetChildren(Image_)[0];
        private static readonly int Processing_ = Catalogue.GetMenus()[1];
        private static readonly int MorphologyClass_ = Catalogue.GetChildren(Processing_)[0];
        private static readonly int Morphology_ = Catalogue.GetChildren(MorphologyClass_)[0];

        /// <summary>The list "Read from File" of a 4 x 4 image, then Image Processing > Morphology > Morphology.</summary>
        public ScriptTests()
        {
            form_.Show();
            handler_ = (OperationHandler)typeof(MainForm).GetField("operationHandler_", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form_);
            list_ = handler_.operationList_;
            // The tree view is a private child found by name; its top nodes are operations and
            // their children are those operations' arguments.
            tree_ = (TreeView)list_.Controls.Find("treeView1", true)[0];

            using (Bitmap bitmap = new Bitmap(4, 4))
                bitmap.Save(path_);
            // The read operation's first local controller takes the file name and applying it adds
            // the operation. The morphology added after it takes image1 as its input.
            handler_.NewOperation(File_, Image_, Read_);
            ((StringController)handler_.currentCommandPanel_.localControllers_[0]).Value = path_;
            handler_.ApplyOperation();
            handler_.NewOperation(Processing_, MorphologyClass_, Morphology_);
        }

        public void Dispose()
        {
            form_.Dispose();
            File.Delete(path_);
        }

        private static string Lines(params string[] lines)
        {
            // Every line, the last one included, ends with Environment.NewLine, as the copied and
            // exported script does.
            return string.Concat(lines.Select(l => l + Environment.NewLine));
        }

        private string ReadLine(string output)
        {
            // The path appears inside a string in a comment, so each backslash in it is written
            // twice.
            return "ReadFromFile(fileName1 /* \"" + path_.Replace("\\", "\\\\") + "\" */, " + output + ");";
        }

        private static string MorphologyLine(string image, string output)
        {
            // The settings comment lists the morphology defaults: a square of size 5, dilate, one
            // iteration and border ignored.
            return "Morphology(" + image + ", morphology1 /* Square: Size = 5, Operation = Dilate, Iterations = 1, Border = Ignore */, " + output + ");";
        }

        /// <summary>A menu of the list: the empty space's (Copy Script, Export Script) or a node's.</summary>
        private void Click(string item, TreeNode node = null)
        {
            // Without a node, the item is clicked on the list's own private context menu strip.
            if (node == null)
            {
                ContextMenuStrip menu = (ContextMenuStrip)typeof(OperationList2).GetField("contextMenuStrip1", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(list_);
                menu.Items.Cast<ToolStripItem>().Single(i => i.Text == item).PerformClick();
                return;
            }
            // A node's menu is built on demand by the private addContextualMenu, so it is invoked
            // first; that menu holds MenuItems, not strip items.
            typeof(OperationList2).GetMethod("addContextualMenu", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(list_, new object[] { node });
            node.ContextMenu.MenuItems.Cast<MenuItem>().Single(m => m.Text == item).PerformClick();
        }

        /// <summary>Rename on the argument node, the label typed in the edit box, then Enter.</summary>
        private void Rename(TreeNode node, string label)
        {
            // Rename turns LabelEdit on and starts editing; EndEdit(false) commits the typed text,
            // and DoEvents lets the queued label-edit handling run before LabelEdit is checked
            // off.
            Click("&Rename", node);
            Assert.True(tree_.LabelEdit);
            Assert.True(node.IsEditing);
            tree_.Controls.OfType<TextBox>().Single(t => t.Visible).Text = label;
            node.EndEdit(false);
            Application.DoEvents();
            Assert.False(tree_.LabelEdit);
        }

        private string[] ArgumentTexts(int operationIndex)
        {
            return tree_.Nodes[operationIndex].Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
        }

        /// <summary>The engine's name of the variable the node's controller edits.</summary>
        private string EngineName(TreeNode node)
        {
            // The node's Tag holds the variable identifier, which the list maps to the controller
            // editing that variable.
            IController controller = handler_.operationList_.GetController(((variableItemInfo)node.Tag).VariableIdentifier);
            return AnyVariable.GetName(controller.CurrentVariable);
        }

        /// <summary>
        /// Copy Script covers every operation in list order, while a node's Copy to Clipboard
        /// copies only that operation's line with the same names.
        /// </summary>
        [Fact]
        public void ScriptCallsEachOperationInOrderWithItsVariablesAndSettings()
        {
            Click("Copy Script to Clipboard");
            Assert.Equal(Lines(ReadLine("out image1"), MorphologyLine("image1", "out result1")), Clipboard.GetText());
            Click("&Copy to Clipboard", tree_.Nodes[1]);
            Assert.Equal(Lines(MorphologyLine("image1", "out result1")), Clipboard.GetText());

            // The same list made through the engine, in C++ (names are numbered within an engine).
            Engine* engine = Engine.New();
            // Two operations are inserted at indices 0 and 1, and the read's first argument takes
            // the path, so the engine generates the same two calls. C++ passes outputs as &name
            // where the C# script writes out name.
            Engine.InsertOperation(engine, Operation.New(Read_), 0);
            AnyVariable.Set(Engine.GetArgument(engine, 0, 0), Catalogue.GetChildren(Read_)[0], path_);
            Engine.InsertOperation(engine, Operation.New(Morphology_), 1);
            StringWriter writer = new StringWriter();
            Engine.GenerateCode(engine, writer, Languages.Cpp, Int32.MinValue);
            Assert.Equal(Lines(ReadLine("&image1"), MorphologyLine("image1", "&result1")), writer.ToString());
        }

        [Fact]
        public void ExportWritesTheScriptToTheFileChosen()
        {
            string script = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".cs");
            // ShowDialog blocks the click until the save dialog closes, and timer ticks still run
            // in the dialog's message loop. So the timer polls every 100 ms, then stops, types the
            // name in the editable combo box and presses Save.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                // The save dialog: the file name typed, then Save.
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Export Script to File");
                if (dialog == null)
                    return;
                timer.Stop();
                dialog.Controls.OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = script;
                dialog.Controls.OfType<Button>().Single(b => b.Text == "Save").PerformClick();
            };
            timer.Start();
            Click("Export Script to File");
            timer.Dispose();

            // The exported file holds the same lines that Copy Script puts on the clipboard.
            Assert.Equal(Lines(ReadLine("out image1"), MorphologyLine("image1", "out result1")), File.ReadAllText(script));
            File.Delete(script);
        }

        [Fact]
        public void RenamedVariableShowsInTheListTheSelectorAndTheScript()
        {
            // Renaming the morphology's input renames the shared variable. The read's output node,
            // both Tags, the engine name and the input selector all change to part, and
            // GetControllerIndex finds nothing for image1.
            Rename(tree_.Nodes[1].Nodes[0], "part");

            Assert.Equal(new[] { "fileName1 (File Name)", "part (Image)" }, ArgumentTexts(0));
            Assert.Equal(new[] { "part (Image)", "morphology1 (Morphology)", "result1 (Result)" }, ArgumentTexts(1));
            Assert.Equal("part", ((variableItemInfo)tree_.Nodes[0].Nodes[1].Tag).VariableIdentifier);
            Assert.Equal("part", ((variableItemInfo)tree_.Nodes[1].Nodes[0].Tag).VariableIdentifier);
            Assert.Equal("part", EngineName(tree_.Nodes[1].Nodes[0]));
            Assert.Equal(-1, list_.GetControllerIndex("image1"));
            ComboBox selector = handler_.currentCommandPanel_.localControllers_.OfType<VariableSelector>().Single().Control.Controls.OfType<ComboBox>().Single();
            Assert.Equal(new[] { "part" }, selector.Items.Cast<string>());
            Assert.Equal("part", selector.Text);
            // Both calls in the script use the new name.
            Click("Copy Script to Clipboard");
            Assert.Equal(Lines(ReadLine("out part"), MorphologyLine("part", "out result1")), Clipboard.GetText());

            // A setting is renamed the same way.
            Rename(tree_.Nodes[1].Nodes[1], "kernel");
            Assert.Equal("kernel (Morphology)", tree_.Nodes[1].Nodes[1].Text);
            // Only the setting's name in the call changes; its settings comment stays as before.
            Click("&Copy to Clipboard", tree_.Nodes[1]);
            Assert.StartsWith("Morphology(part, kernel /* Square:", Clipboard.GetText());
        }

        [Fact]
        public void OnlyAnUnusedIdentifierIsAccepted()
        {
            // Node 2 of the morphology is its result. Each refused name leaves the label and the
            // engine name unchanged: one starting with a digit, the empty name, one holding an
            // underscore or a space, a name already used (its own included), and the node's
            // display text.
            TreeNode node = tree_.Nodes[1].Nodes[2];
            foreach (string refused in new[] { "2x", "", "my_result", "a b", "image1", "morphology1", "result1", "result1 (Result)" })
            {
                Rename(node, refused);
                Assert.Equal("result1 (Result)", node.Text);
                Assert.Equal("result1", EngineName(node));
            }

            // A fresh name of letters and a digit is accepted and reaches both the label and the
            // engine.
            Rename(node, "out2");
            Assert.Equal("out2 (Result)", node.Text);
            Assert.Equal("out2", EngineName(node));
        }
    }
}
