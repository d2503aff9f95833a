/*
 * Shows a list of operations as a tree and keeps it in step with an OperationHandler and a shared
 * collection of IController objects. Top-level node indices serve as operation IDs, and level-1
 * children carry a variableItemInfo tag whose ControllerIndex points into controllers_. Hover,
 * selection, expand and collapse events turn into controller state changes and calls on
 * OperationHandler, whose static currentOperationID_ decides which operation's children may expand
 * or collapse. Context menus on nodes and on empty space route rename, delete, copy and export
 * requests to the handler or to the parent MainListForm.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace obroRex
{
    public partial class OperationList2 : Form
    {
        /// <summary>
        /// The engine pointer is stored and read by the list's nodes, timings and scripts,
        /// so the caller must keep it valid for as long as this form lives.
        /// </summary>
        public unsafe OperationList2(Viz.Engine* engine, MainListForm parentForm,OperationHandler operationHandler,Collection<IController> controllers)
	    {
            // The collaborators are stored before InitializeComponent so that they are already set
            // when the handlers it wires start receiving events.
            this.controllers_ = controllers;
            this.operationHandler_ = operationHandler;
            this.parentForm_ = parentForm;
            this.engine_ = engine;

		    InitializeComponent();

            // Node ImageIndex values set in SelectOperation refer to this list, and
            // treeView1_DrawNode also reads imageList1 directly.
            this.treeView1.ImageList = this.imageList1;

            // isColapseOrExpand is set to true by the BeforeExpand and BeforeCollapse handlers,
            // and RemoveOperation saves and restores it.
            this.isColapseOrExpand = false;
            this.noColapseOrExpand = false;
            
        }

        /// <summary>
        /// Builds only the controls, so every collaborator field stays null; HideHover and the
        /// other methods that read controllers_ would throw on this instance.
        /// </summary>
        public OperationList2()
        {
            InitializeComponent();
        }

        #region Definitions

            public delegate void UpdateControllerIdentifier(bool isValue, string oldName, string newName);

            public UpdateControllerIdentifier updateControllerIdentifier_;
            /// <summary>
            /// Same collection object the caller passed, not a copy;
            /// variableItemInfo.ControllerIndex and GetControllerIndex both give positions in it.
            /// </summary>
            Collection<IController> controllers_;

            /// <summary>
            /// Set by renameItem from the identifier part of the label; null when no controller has
            /// that identifier.
            /// </summary>
            IController selectedController_;
            OperationHandler operationHandler_;
            
            System.Drawing.Color back_;
            MainListForm parentForm_;
            /// <summary>
            /// Set by addContextualMenu and read by menuItem_Click and renameItem; the hover and
            /// mouse-leave handlers skip their work while this node is in label edit.
            /// </summary>
            System.Windows.Forms.TreeNode selectedNode_;
            unsafe Viz.Engine* engine_;
            /// <summary>
            /// Tail of the label from its first space onward, kept aside while the user edits the
            /// identifier.
            /// </summary>
            string savedArgumentPart_;

        #endregion

        /// <summary>
        /// Only controllers in Hover are changed: each goes back to NotSelected and is hidden.
        /// Locked and selected controllers keep their state and stay visible.
        /// </summary>
        public void HideHover()
        {
            for (int i = 0; i < controllers_.Count; ++i)
            {
                if (controllers_[i].ControllerState == controllerState.Hover)
                {
                    controllers_[i].ControllerState = controllerState.NotSelected;
                    controllers_[i].HideCtrl(false);
                }
            }
        }
        /// <summary>
        /// index must be a valid position in controllers_. Hovers are cleared first, so a
        /// controller already in Hover drops to NotSelected and then, for a Hover request, is
        /// promoted again.
        /// </summary>
        public void ShowVariable(controllerState state, int index)
        {
            this.HideHover();

            if (state == controllerState.Hover)
            {
                // Only a NotSelected controller becomes Hover, but ShowCtrl runs in every case, so
                // a Locked or Selected controller is shown again with its state unchanged.
                if (controllers_[index].ControllerState == controllerState.NotSelected)
                    controllers_[index].ControllerState = controllerState.Hover;

                controllers_[index].ShowCtrl(true);
                // The tree's GotFocus is wired to OperationList2_Activated, so this also calls
                // parentForm_.SendToBottom.
                this.treeView1.Focus();
            }
            else if (state == controllerState.Locked)
            {
                // Depends on enum order: any state below Selected becomes Locked, and Selected
                // becomes LockedAndSelected. Any other state is left alone and is not shown again.
                if (controllers_[index].ControllerState < controllerState.Selected)
                {
                    controllers_[index].ControllerState = controllerState.Locked;
                    controllers_[index].ShowCtrl(true);
                }
                else if (controllers_[index].ControllerState == controllerState.Selected)
                {
                    controllers_[index].ControllerState = controllerState.LockedAndSelected;
                    controllers_[index].ShowCtrl(true);
                }
            }
        }
        /// <summary>
        /// Returns the first position whose VariableIdentifier compares equal under
        /// string.CompareTo, or -1. For example, with identifiers "a", "b", "b", asking for "b"
        /// gives 1.
        /// </summary>
        public int GetControllerIndex(string variableIdentifier)
        {
            int i = 0;
            for (i = 0; i < controllers_.Count; ++i)
            {
                if (controllers_[i].VariableIdentifier.CompareTo(variableIdentifier) == 0)
                    return i;
            }

            return -1;
        }
        /// <summary>
        /// currentOperationID_ is static, so every instance shares it. Asking again for the
        /// operation that is already current does nothing, and -1 resets it and hides the operation
        /// and controller forms.
        /// </summary>
        public void ShowOperation(int operationIndex, int classNode, int choiceNode)
        {
            if (operationIndex == -1)
            {
                OperationHandler.currentOperationID_ = -1;
                this.operationHandler_.HideOperationAndControllerForms();
            }
            else if (OperationHandler.currentOperationID_ != operationIndex)
                this.operationHandler_.SelectOperation(operationIndex,classNode,choiceNode);
        }
        /// <summary>
        /// Same matching rule as GetControllerIndex, but returns the controller itself, or null
        /// when nothing matches.
        /// </summary>
        public IController GetController(string variableIdentifier)
        {
            for (int i = 0; i < controllers_.Count; ++i)
            {
                if (controllers_[i].VariableIdentifier.CompareTo(variableIdentifier) == 0)
                    return controllers_[i];
            }

            return null;
        }
        public void SelectOperation(int previousOperationID,int currentOperationID, bool selectAfterCancel) 
        {
            // The Count check skips a previous ID that no longer has a node, for example after it
            // was removed.
            if (previousOperationID != -1 && !selectAfterCancel && this.treeView1.Nodes.Count > previousOperationID)
                this.UpdateOperationItems(this.treeView1.Nodes[previousOperationID], false);

            // select the current operation and show it's controllers
            if (currentOperationID != -1)
            {
                // The mode flag is raised only around the calls that select the node and show the
                // operation, then lowered again.
                this.operationHandler_.operationSelectMode_ = true;
                this.treeView1.SelectedNode = this.treeView1.Nodes[currentOperationID];
                // Top-level node tags must be operationItemInfo, or this cast throws
                // InvalidCastException.
                operationItemInfo operationItemInfo = (operationItemInfo)(this.treeView1.Nodes[currentOperationID]).Tag;

                this.ShowOperation(currentOperationID, operationItemInfo.ClassNode, operationItemInfo.ChoiceNode);
                this.UpdateOperationItems(this.treeView1.Nodes[currentOperationID],true);
                this.operationHandler_.operationSelectMode_ = false;
            }
            else
            {
                this.operationHandler_.HideContextualHelp();
                // Passing -1 clears the static current ID and hides the forms.
                this.ShowOperation(-1,-1,-1);
            }

            // change image
            for (int i = 0; i < this.treeView1.Nodes.Count; ++i)
            {
                // Every node is reset to index 10 first, so afterwards at most one node carries
                // index 2. treeView1_DrawNode draws index 2 as the current image and draws 10 the
                // same as 0.
                this.treeView1.Nodes[i].ImageIndex = 10;
                this.treeView1.Nodes[i].SelectedImageIndex = 10;
            }

            if (currentOperationID != -1)
            {
                this.treeView1.Nodes[currentOperationID].ImageIndex = 2;
                this.treeView1.Nodes[currentOperationID].SelectedImageIndex = 2;
            }
        }
        // Adapt the childs name when renaming
        public void RenameChildNodes(string oldName, string newName)
        {
            // Only level-1 children are checked, and the whole label must equal oldName, so a
            // longer label that merely contains oldName stays as it is.
            TreeNode parent;
            for (int j = 0; j < this.treeView1.Nodes.Count; ++j)
            {
                parent = this.treeView1.Nodes[j];
                for (int i = 0; i < parent.Nodes.Count; ++i)
                {
                    if (parent.Nodes[i].Text.CompareTo(oldName) == 0)
                        parent.Nodes[i].Text = newName;
                }
            }
        }
        /// <summary>
        /// Every child's Tag must be a variableItemInfo. The search stops at the first identifier
        /// that compares equal.
        /// </summary>
        public bool isExistingArgumentNode(TreeNode operationNode, string argumentName)
        {
            int nodesCount = operationNode.Nodes.Count;
            for (int i = 0; i < nodesCount; ++i)
            {
                if (((variableItemInfo)operationNode.Nodes[i].Tag).VariableIdentifier.CompareTo(argumentName) == 0)
                    return true;
            }

            return false;
        }
        public void treeView1_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            // A new font is created for each node drawn and disposed at the end of this method.
            Font nodeFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular);

            Rectangle nodeBounds = e.Node.Bounds;
            if (e.Node.Level > 0)
            {
                System.Drawing.Point signPoint = new System.Drawing.Point();
                Image imgSign;

                // A level-1 node shows plus or minus only when it has more than one child,
                // otherwise the dotted image. For example, a collapsed node with 3 children gets
                // image 3, drawn 36 pixels to the left of its text.
                if (e.Node.Level == 1)
                {
                    signPoint = new System.Drawing.Point(nodeBounds.X - 36, nodeBounds.Y);

                    if (e.Node.Nodes.Count > 1)
                    {
                        if (e.Node.IsExpanded)
                            imgSign = this.imageList1.Images[4];
                        else
                            imgSign = this.imageList1.Images[3];
                    }
                    else
                        imgSign = this.imageList1.Images[5];

                }
                else
                {
                    // Nodes below level 1 get image 0, drawn 52 pixels left of their bounds.
                    signPoint = new System.Drawing.Point(nodeBounds.X - 52, nodeBounds.Y);

                    imgSign = this.imageList1.Images[0];
                } 

                System.Drawing.Graphics signGraphics = System.Drawing.Graphics.FromImage(imgSign);
                signGraphics.GetHdc();
                signGraphics.ReleaseHdc();

                e.Graphics.DrawImage(imgSign, signPoint);

                signGraphics.Dispose();
                // Each read of imageList1.Images makes a new copy of the image.
                imgSign.Dispose();
            }

            // Every node, whatever its level, also gets a status icon 20 pixels left of its text:
            // image 2 or 1 when ImageIndex matches, otherwise image 0.
            Point imagePoint = new System.Drawing.Point(nodeBounds.X - 20, nodeBounds.Y);

            Image img;

            if (e.Node.ImageIndex == 2)
                img = this.imageList1.Images[2];
            else if (e.Node.ImageIndex == 1)
                img = this.imageList1.Images[1];
            else
                img = this.imageList1.Images[0];

            System.Drawing.Graphics imageGraphics = System.Drawing.Graphics.FromImage(img);

            imageGraphics.GetHdc();
            imageGraphics.ReleaseHdc();

            e.Graphics.DrawImage(img, imagePoint);

            imageGraphics.Dispose();
            img.Dispose();

            // Tests the Selected bit of the state flags. A selected node gets a LightBlue fill
            // with white text over it, and any other node gets black text only.
            if ((e.State & TreeNodeStates.Selected) != 0)
            {
                // Draw the background and node text for a selected node.
                e.Graphics.FillRectangle(System.Drawing.Brushes.LightBlue, nodeBounds);

                RectangleF regSelect = Rectangle.Inflate(nodeBounds, 0, 0);
                e.Graphics.DrawString(e.Node.Text, nodeFont, System.Drawing.Brushes.White, regSelect);
            }
            else
            {
                RectangleF reg = Rectangle.Inflate(nodeBounds, 0, 0);
                e.Graphics.DrawString(e.Node.Text, nodeFont, System.Drawing.Brushes.Black, reg);
            }

            nodeFont.Dispose();
        }

        #region Response to mouse events

        /// <summary>
        /// Later nodes move down one index. Node indices are used as operation IDs, so the matching
        /// operation must be removed from the handler as well to keep the two in step.
        /// </summary>
        public void RemoveOperation(int OperationID)
        {
            // Mono raises BeforeCollapse for an expanded node that goes, which is no click on a
            // plus or minus sign, so the mark is put back as it was.
            bool isColapseOrExpand = this.isColapseOrExpand;
            this.treeView1.Nodes.RemoveAt(OperationID);
            this.isColapseOrExpand = isColapseOrExpand;
        }
        private void addContextualMenu(TreeNode selectedNode)
        {
            // Nodes deeper than level 1 get no menu. Each call builds a new ContextMenu and
            // assigns it to the node, replacing any earlier one.
            if (selectedNode.Level <= 1)
            {
                bool state = true;
                this.selectedNode_ = selectedNode;
                this.treeView1.SelectedNode = selectedNode;

                List<string> menuItems = new List<string>();
                if (selectedNode.Level == 1)
                    menuItems.Add("&Rename");
                else
                {
                    menuItems.Add("&Copy to Clipboard");
                    menuItems.Add("&Delete");
                    // "Delete to End" depends on whether the static current operation is last, not
                    // on the clicked node's index.
                    if (this.operationHandler_.IsLastOperation(OperationHandler.currentOperationID_))
                        menuItems.Add("&Delete to End");

                    state = this.operationHandler_.CheckOperationDeletion(selectedNode.Index);
                }

                ContextMenu contextMenu = new ContextMenu();
                
                foreach (string item in menuItems)
                {
                    MenuItem menuItem = new MenuItem();
                    menuItem.Text = item;
                    // The match is on the exact text, so only "&Delete" takes the
                    // CheckOperationDeletion result; "&Delete to End" is always enabled.
                    menuItem.Enabled = (item.CompareTo("&Delete") != 0) ? true : state;
                    menuItem.Click += new EventHandler(menuItem_Click);
                    contextMenu.MenuItems.Add(menuItem);
                }

                selectedNode.ContextMenu = contextMenu;
            }
        }
        private bool askToDeleteOperation(bool toTheEnd)
        {
            string text;
            if (toTheEnd == true)
                text = "Do you want to delete this operation and the following one(s)?";
            else
                text = "Do you want to delete this operation ?";

            string caption = "miriRex+";
            // The button labels are set and registered only for the duration of this one
            // MessageBox.Show call, then unregistered.
            CustomMessageBox.Yes = "Yes";
            CustomMessageBox.No = "No";
            CustomMessageBox.Register();
            DialogResult result = MessageBox.Show(text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            CustomMessageBox.Unregister();
            // Only Yes confirms; No or closing the box returns false.
            if (result == DialogResult.Yes)
                return true;

            return false;
        }
        private unsafe void menuItem_Click(object sender, EventArgs e)
        {
            if (this.selectedNode_ != null)
            {
                MenuItem menu = (MenuItem)sender;
                string itemText = menu.Text;

                // Dispatch is by menu text. Any text other than Rename or Copy falls to the delete
                // branch, which covers both "&Delete" and "&Delete to End".
                if (itemText.CompareTo("&Rename") == 0)
                    renameItem();
                else if (itemText.CompareTo("&Copy to Clipboard") == 0)
                    this.parentForm_.CopyToClipboard(this.engine_, this.selectedNode_.Index);
                else
                {
                    bool toTheEnd = itemText.CompareTo("&Delete to End") == 0 ? true : false;

                    if (askToDeleteOperation(toTheEnd))
                    {
                        if (toTheEnd == true)
                            this.operationHandler_.DeleteToEnd(this.selectedNode_.Index);
                        else
                            this.operationHandler_.DeleteOperation(this.selectedNode_.Index,false);
                    }
                }
            }
        }
        private void renameItem()
        {
            // The label must contain a space, split as "identifier rest". savedArgumentPart_ keeps the
            // leading space and everything after it. With no space, IndexOf returns -1 and
            // Substring throws.
            int endPos = this.selectedNode_.Text.IndexOf(' ');
            // For the label "speed = 3", endPos is 5, savedArgumentPart_ becomes " = 3", and the
            // controller lookup uses "speed".
            this.savedArgumentPart_ = this.selectedNode_.Text.Substring(endPos);
            this.selectedController_ = this.GetController(this.selectedNode_.Text.Substring(0, endPos));
            
            // LabelEdit is enabled for the whole tree. BeginEdit starts only if the node is not
            // already being edited.
            this.treeView1.LabelEdit = true;
            if (!this.selectedNode_.IsEditing)
            {
                this.selectedNode_.BeginEdit();
            }
        }
        private bool IsValidIdentifier(string Name)
        {
            // Before we try to create the identifier, we need to check with what has already
            // been entered. The first character must be alphabetic, and every other character
            // must be alphanumeric.
            if (Name.Length == 0)
                return false;

            // char.IsLetter and IsLetterOrDigit accept any Unicode letter, so "x1" passes while
            // "1x" and "a_b" fail.
            if (char.IsLetter(Name[0]) == false)
                return false;

            for (int i = 1; i < Name.Length; ++i)
            {
                if (char.IsLetterOrDigit(Name[i]) == false)
                    return false;
            }

            // We made it past the tests, so Name must be ok
            return true;
        }

        #endregion

        private void OperationList2_Activated(object sender, EventArgs e)
        {
            // Wired to GotFocus on both the form and treeView1.
            this.parentForm_.SendToBottom();
        }

        private void treeView1_NodeMouseHover(object sender, TreeNodeMouseHoverEventArgs e)
        {
            TreeNode tempNode = selectedNode_;
            // Hover is ignored while the context-menu node is in label edit, and only level-1
            // nodes map to a controller.
            if (tempNode == null || !tempNode.IsEditing)
            {
                if (e.Node.Level == 1)
                {
                    variableItemInfo item = (variableItemInfo)e.Node.Tag;
                    this.ShowVariable(controllerState.Hover, item.ControllerIndex);
                }
            }
        }

        private void treeView1_MouseLeave(object sender, EventArgs e)
        {
            TreeNode tempNode = selectedNode_;
            if (tempNode == null || !tempNode.IsEditing)
            {
                this.HideHover();
            }
        }

        private void treeView1_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            this.isColapseOrExpand = true;

            // Top-level nodes always expand. A level-1 node expands only under the current
            // operation, otherwise the expand is cancelled.
            if (e.Node.Level == 1)
            {
                if (OperationHandler.currentOperationID_ == e.Node.Parent.Index)
                {
                    this.UpdateExpandedProperties(e.Node.Parent.Index, e.Node, false);
                }
                else
                    e.Cancel = true;
            }
        }

        private void treeView1_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            this.isColapseOrExpand = true;

            // For a level-1 node under the current operation, Checked works as a toggle. When
            // unchecked, a nonzero result from the true call sets Checked and cancels the
            // collapse; zero calls again with false and lets the collapse go ahead. When checked,
            // Checked is cleared and the collapse is cancelled.
            if (e.Node.Level == 1)
            {
                if (OperationHandler.currentOperationID_ == e.Node.Parent.Index)
                {
                    if (e.Node.Checked == false)
                    {
                        if (this.UpdateExpandedProperties(e.Node.Parent.Index, e.Node, true) != 0)
                        {
                            e.Node.Checked = true;
                            e.Cancel = true;
                        }
                        else
                            this.UpdateExpandedProperties(e.Node.Parent.Index, e.Node, false);
                    }
                    else
                    {
                        this.UpdateExpandedProperties(e.Node.Parent.Index, e.Node, false);
                        e.Node.Checked = false;
                        e.Cancel = true;
                    }
                }
                else
                    e.Cancel = true;
            }
        }

        private void treeView1_AfterExpand(object sender, TreeViewEventArgs e)
        {
            if (e.Node.Level == 1)
            {
                this.UpdateExpandedProperties(e.Node.Parent.Index, e.Node, false);
            }
            // Repaints the whole tree after any expand, not just level-1 nodes.
            this.treeView1.Refresh();
        }

        #region Response to Save operation list and images

            private unsafe void copyToClipboardToolStripMenuItem_Click(object sender, EventArgs e)
            {
                // Int32.MinValue is passed in place of a node index, a value no real node index
                // can take.
                this.parentForm_.CopyToClipboard(this.engine_,Int32.MinValue);
            }
            private unsafe void saveToFileToolStripMenuItem_Click(object sender, EventArgs e)
            {
                this.parentForm_.ExportToFile(this.engine_);
                
            }
            private void treeView1_MouseDown(object sender, MouseEventArgs e)
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Right)
                {
                    Point point = new System.Drawing.Point(e.X, e.Y);
                    System.Windows.Forms.TreeNode node = this.treeView1.GetNodeAt(point);

                    // The strip shows only for a right-click on empty space; a node's own
                    // ContextMenu covers right-clicks on nodes.
                    if (node == null)
                    {
                        this.contextMenuStrip1.Show(this.treeView1, e.Location);
                    }
                }
            }

            #endregion

        #region Dispose

        private void DisposeComponents()
        {
            // The container holds the components created with this.components, namely imageList1
            // and contextMenuStrip1.
            System.ComponentModel.IContainer container = this.components;
            if (container != null)
                container.Dispose();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                // The finally block makes sure base.Dispose still runs if disposing the container
                // throws.
                try
                {
                    this.DisposeComponents();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
                base.Dispose(false);
        }

		#region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OperationList2));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.lblCaption_ = new System.Windows.Forms.Label();
            this.captionBar_ = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.captionBar_.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Ok16_White.bmp");
            this.imageList1.Images.SetKeyName(1, "OkOk16.bmp");
            this.imageList1.Images.SetKeyName(2, "Current.bmp");
            this.imageList1.Images.SetKeyName(3, "plus.png");
            this.imageList1.Images.SetKeyName(4, "minus.png");
            this.imageList1.Images.SetKeyName(5, "dotted.png");
            this.imageList1.Images.SetKeyName(6, "double_dotted.png");
            // 
            // lblCaption_
            // 
            this.lblCaption_.AutoSize = true;
            this.lblCaption_.BackColor = System.Drawing.Color.Transparent;
            this.lblCaption_.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblCaption_.Location = new System.Drawing.Point(6, 5);
            this.lblCaption_.Margin = new System.Windows.Forms.Padding(0);
            this.lblCaption_.Name = "lblCaption_";
            this.lblCaption_.Size = new System.Drawing.Size(58, 13);
            this.lblCaption_.TabIndex = 0;
            this.lblCaption_.Text = "Operations";
            // 
            // captionBar_
            // 
            this.captionBar_.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.captionBar_.BackColor = System.Drawing.SystemColors.InactiveCaption;
            this.captionBar_.Controls.Add(this.lblCaption_);
            this.captionBar_.Location = new System.Drawing.Point(0, 0);
            this.captionBar_.Margin = new System.Windows.Forms.Padding(0);
            this.captionBar_.Name = "captionBar_";
            this.captionBar_.Size = new System.Drawing.Size(100, 23);
            this.captionBar_.TabIndex = 1;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.treeView1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.captionBar_, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(100, 392);
            this.tableLayoutPanel1.TabIndex = 3;
            // 
            // treeView1
            // 
            this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.treeView1.HideSelection = false;
            this.treeView1.Location = new System.Drawing.Point(0, 23);
            this.treeView1.Margin = new System.Windows.Forms.Padding(0);
            this.treeView1.Name = "treeView1";
            this.treeView1.ShowRootLines = false;
            this.treeView1.Size = new System.Drawing.Size(100, 369);
            this.treeView1.TabIndex = 3;
            this.treeView1.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.treeView1_DrawNode);
            this.treeView1.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeView1_AfterLabelEdit);
            this.treeView1.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeExpand);
            this.treeView1.NodeMouseHover += new System.Windows.Forms.TreeNodeMouseHoverEventHandler(this.treeView1_NodeMouseHover);
            this.treeView1.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeCollapse);
            this.treeView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeView1_MouseDown);
            this.treeView1.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView1_NodeMouseClick);
            this.treeView1.GotFocus += new System.EventHandler(this.OperationList2_Activated);
            this.treeView1.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterExpand);
            this.treeView1.MouseLeave += new System.EventHandler(this.treeView1_MouseLeave);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyToClipboardToolStripMenuItem,
            this.saveToFileToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(205, 48);
            // 
            // copyToClipboardToolStripMenuItem
            // 
            this.copyToClipboardToolStripMenuItem.Name = "copyToClipboardToolStripMenuItem";
            this.copyToClipboardToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
            this.copyToClipboardToolStripMenuItem.Text = "Copy Script to Clipboard";
            this.copyToClipboardToolStripMenuItem.Click += new System.EventHandler(this.copyToClipboardToolStripMenuItem_Click);
            // 
            // saveToFileToolStripMenuItem
            // 
            this.saveToFileToolStripMenuItem.Name = "saveToFileToolStripMenuItem";
            this.saveToFileToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
            this.saveToFileToolStripMenuItem.Text = "Export Script to File";
            this.saveToFileToolStripMenuItem.Click += new System.EventHandler(this.saveToFileToolStripMenuItem_Click);
            // 
            // OperationList2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(100, 392);
            this.ControlBox = false;
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "OperationList2";
            this.GotFocus += new System.EventHandler(this.OperationList2_Activated);
            this.captionBar_.ResumeLayout(false);
            this.captionBar_.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        #endregion
        private ImageList imageList1;
        private Label lblCaption_;
        private Panel captionBar_;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem copyToClipboardToolStripMenuItem;
        private ToolStripMenuItem saveToFileToolStripMenuItem;
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private TreeView treeView1;
        /// <summary>
        /// Set to true by the BeforeExpand and BeforeCollapse handlers, and saved and restored in
        /// RemoveOperation.
        /// </summary>
        private bool isColapseOrExpand;
        private bool noColapseOrExpand;
    }
}
