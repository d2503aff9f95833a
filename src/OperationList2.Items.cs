using System;
using System.Windows.Forms;

namespace obroRex
{
    /// <summary>
    /// The operation list's nodes: one per operation with its arguments as child nodes, their
    /// timings, and the mouse and label edits on them.
    /// </summary>
    public partial class OperationList2
    {
        /// <summary>The node menu shown last, taken off its node.</summary>
        private ContextMenu shownContextMenu_;

        /// <summary>
        /// Target of OperationHandler.operationListAddDelegate_. With isCreated a new node is
        /// inserted at numOperation; otherwise node numOperation is rebuilt (after a substitution
        /// or a rebinding). The node's text is the catalogue name of the engine's operation, also
        /// kept as the node's Name so that the timings can be appended to the text.
        /// </summary>
        public unsafe void AddOperation(int numOperation, operationItemInfo itemInfo, bool isCreated)
        {
            Viz.Operation* operation = Viz.Engine.GetOperation(this.engine_, numOperation);
            string operationName = Viz.Catalogue.Get(Viz.Operation.GetNode(operation)).Name;

            TreeNode node;
            if (isCreated)
            {
                node = new TreeNode(operationName);
                // A new operation is not the current one until SelectOperation marks it.
                node.ImageIndex = 10;
                node.SelectedImageIndex = 10;
                this.treeView1.Nodes.Insert(numOperation, node);
            }
            else
                node = this.treeView1.Nodes[numOperation];

            node.Name = operationName;
            node.Text = operationName;
            node.Tag = itemInfo;

            this.UpdateArgumentNodes(numOperation, node);
        }

        /// <summary>
        /// Shows after each operation's name the time of its last run. The name stays in the
        /// node's Name.
        /// </summary>
        public unsafe void UpdateTimings()
        {
            int operationCount = *(int*)this.engine_;
            for (int i = 0; i < this.treeView1.Nodes.Count && i < operationCount; ++i)
            {
                TreeNode node = this.treeView1.Nodes[i];
                double time = Viz.Operation.GetTime(Viz.Engine.GetOperation(this.engine_, i));
                string text = node.Name + "  (" + time.ToString("0.0") + " ms)";
                // Only a changed text is written, so the tree is not redrawn for nothing.
                if (text.CompareTo(node.Text) != 0)
                    node.Text = text;
            }
        }

        /// <summary>
        /// Refreshes the argument nodes from the engine; the current operation's node is expanded
        /// to show them, any other one is collapsed. Every operation's nodes are refreshed when the
        /// list and the engine hold the same operations: a deletion moves the controllers of the
        /// others in the shared collection, and their nodes keep the controllers' indexes.
        /// </summary>
        public unsafe void UpdateOperationItems(TreeNode operationNode, bool isCurrent)
        {
            int operationCount = *(int*)this.engine_;
            if (this.treeView1.Nodes.Count == operationCount)
            {
                for (int i = 0; i < operationCount; ++i)
                    this.UpdateArgumentNodes(i, this.treeView1.Nodes[i]);
            }
            else if (operationNode.Index < operationCount)
                this.UpdateArgumentNodes(operationNode.Index, operationNode);

            // Expanding or collapsing from here raises BeforeExpand or BeforeCollapse, which mark
            // a click on a plus or minus sign. This is not one, so the mark is put back as it was.
            bool isColapseOrExpand = this.isColapseOrExpand;
            if (isCurrent)
                operationNode.Expand();
            else
                operationNode.Collapse(true);
            this.isColapseOrExpand = isColapseOrExpand;
            // Mono leaves the rows of a collapsed node painted until the whole tree is redrawn.
            this.treeView1.Refresh();
        }

        /// <summary>
        /// The property nodes (level 2) of an argument node: one per property of a tool (a
        /// structure), in page order, named after it (and its page when the tool has several); a
        /// plain value has none. With isExpanded the node is shown as
        /// it is and the properties are only counted (BeforeCollapse keeps a node with properties
        /// expanded); otherwise the property nodes are rebuilt from the engine.
        /// Returns the number of properties.
        /// </summary>
        public unsafe int UpdateExpandedProperties(int operationIndex, TreeNode node, bool isExpanded)
        {
            Viz.AnyVariable* variable = null;
            if (operationIndex < *(int*)this.engine_ && node.Index < Viz.Engine.ArgumentCount(this.engine_, operationIndex))
                variable = Viz.Engine.GetArgument(this.engine_, operationIndex, node.Index);

            int propertyCount = 0;
            if (variable != null)
            {
                int[] pages = Viz.Catalogue.GetPages(Viz.AnyVariable.GetType(variable));
                foreach (int page in pages)
                {
                    foreach (int property in Viz.Catalogue.GetChildren(page))
                    {
                        if (!isExpanded)
                        {
                            TreeNode propertyNode;
                            if (propertyCount < node.Nodes.Count)
                                propertyNode = node.Nodes[propertyCount];
                            else
                                propertyNode = node.Nodes.Add("");

                            // Pages may name their properties alike: with several, the page is told.
                            if (pages.Length > 1)
                                propertyNode.Text = Viz.Catalogue.Get(page).Name + ": " + Viz.Catalogue.Get(property).Name;
                            else
                                propertyNode.Text = Viz.Catalogue.Get(property).Name;
                            propertyNode.Tag = property;
                        }
                        ++propertyCount;
                    }
                }
            }

            if (!isExpanded)
            {
                while (node.Nodes.Count > propertyCount)
                    node.Nodes.RemoveAt(node.Nodes.Count - 1);
            }

            return propertyCount;
        }

        /// <summary>
        /// One child node per argument of the operation, in order: "identifier (argument name)",
        /// or "- (argument name)" when no variable is bound, tagged with the identifier and the
        /// index of its controller. Existing nodes are rewritten in place, so they keep their
        /// expanded state.
        /// </summary>
        private unsafe void UpdateArgumentNodes(int operationIndex, TreeNode operationNode)
        {
            Viz.Operation* operation = Viz.Engine.GetOperation(this.engine_, operationIndex);
            int[] argumentNodes = Viz.Catalogue.GetChildren(Viz.Operation.GetNode(operation));
            int argumentCount = Viz.Engine.ArgumentCount(this.engine_, operationIndex);

            for (int i = 0; i < argumentCount; ++i)
            {
                Viz.AnyVariable* variable = Viz.Engine.GetArgument(this.engine_, operationIndex, i);
                string argumentName = Viz.Catalogue.Get(argumentNodes[i]).Name;

                variableItemInfo item = new variableItemInfo();
                if (variable != null)
                {
                    item.VariableIdentifier = Viz.AnyVariable.GetName(variable);
                    item.ControllerIndex = this.GetControllerIndex(item.VariableIdentifier);
                }
                else
                {
                    // No variable: the argument's controller is found by its operation and node.
                    item.VariableIdentifier = "-";
                    item.ControllerIndex = this.GetControllerIndex(operation, argumentNodes[i]);
                }

                TreeNode argumentNode;
                if (i < operationNode.Nodes.Count)
                    argumentNode = operationNode.Nodes[i];
                else
                    argumentNode = operationNode.Nodes.Add("");

                argumentNode.Text = item.VariableIdentifier + " (" + argumentName + ")";
                argumentNode.Tag = item;
                this.UpdateLockImage(argumentNode);
                this.UpdateExpandedProperties(operationIndex, argumentNode, false);
            }

            while (operationNode.Nodes.Count > argumentCount)
                operationNode.Nodes.RemoveAt(operationNode.Nodes.Count - 1);
        }

        private unsafe int GetControllerIndex(Viz.Operation* operation, int argumentNode)
        {
            for (int i = 0; i < controllers_.Count; ++i)
            {
                if (controllers_[i].CurrentOperation == operation && controllers_[i].ControllerNode == argumentNode)
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// An argument node whose controller is locked (kept visible) shows image 1, any other
        /// image 0.
        /// </summary>
        private void UpdateLockImage(TreeNode argumentNode)
        {
            int controllerIndex = ((variableItemInfo)argumentNode.Tag).ControllerIndex;
            int imageIndex = 0;
            if (controllerIndex >= 0 && controllerIndex < controllers_.Count)
            {
                controllerState state = controllers_[controllerIndex].ControllerState;
                if (state == controllerState.Locked || state == controllerState.LockedAndSelected)
                    imageIndex = 1;
            }

            argumentNode.ImageIndex = imageIndex;
            argumentNode.SelectedImageIndex = imageIndex;
        }

        /// <summary>
        /// End of a Rename (renameItem): the label typed is the variable's new identifier. A valid
        /// identifier that no variable has yet renames the variable in the engine, in every node
        /// and tag showing it, and in every controller of it; the pinned controller of a value, or
        /// else the selectors that list it, follow through updateControllerIdentifier_. Any other
        /// label is refused and the node keeps its old one.
        /// </summary>
        private unsafe void treeView1_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            this.treeView1.LabelEdit = false;

            // The typed label never becomes the node's text as it is: an accepted name is written
            // below as "identifier (argument)" with the savedArgumentPart_ renameItem kept.
            e.CancelEdit = true;

            // No label: the edit was left unchanged.
            string newName = e.Label;
            if (newName == null)
                return;

            if (!this.IsValidIdentifier(newName) || Viz.Engine.FindVariable(this.engine_, newName) != null)
                return;

            int operationIndex = e.Node.Parent.Index;
            int argumentIndex = e.Node.Index;
            Viz.AnyVariable* variable = Viz.Engine.GetArgument(this.engine_, operationIndex, argumentIndex);
            // An argument bound to no variable ("-") has no name to change.
            if (variable == null)
                return;

            string oldName = Viz.AnyVariable.GetName(variable);
            Viz.AnyVariable.SetName(variable, newName);

            // The edited node, then the variable's other nodes, which may show it under another
            // argument's name (an output read as an input): each keeps its own part after the
            // identifier.
            this.RenameChildNodes(oldName + this.savedArgumentPart_, newName + this.savedArgumentPart_);
            for (int j = 0; j < this.treeView1.Nodes.Count; ++j)
            {
                TreeNode parent = this.treeView1.Nodes[j];
                for (int i = 0; i < parent.Nodes.Count; ++i)
                {
                    variableItemInfo item = (variableItemInfo)parent.Nodes[i].Tag;
                    if (item.VariableIdentifier.CompareTo(oldName) != 0)
                        continue;

                    string argumentPart = parent.Nodes[i].Text.Substring(parent.Nodes[i].Text.IndexOf(' '));
                    this.RenameChildNodes(oldName + argumentPart, newName + argumentPart);
                    item.VariableIdentifier = newName;
                }
            }

            // A value (a setting its operation owns) is listed by no selector, but its controller
            // may be pinned: the handler finds that one by its old identifier, so it is called
            // before the controllers are renamed. An output is listed by the selectors of the
            // operations after it.
            bool isValue = Viz.Catalogue.Get(Viz.Catalogue.GetChildren(Viz.Operation.GetNode(Viz.Engine.GetOperation(this.engine_, operationIndex)))[argumentIndex]).IsInput
                && Viz.Engine.IsOwnArgument(this.engine_, operationIndex, argumentIndex);
            this.updateControllerIdentifier_(isValue, oldName, newName);

            for (int i = 0; i < controllers_.Count; ++i)
            {
                if (controllers_[i].VariableIdentifier.CompareTo(oldName) == 0)
                    controllers_[i].VariableIdentifier = newName;
            }
        }

        /// <summary>
        /// Left click: on an operation, makes it the current one; on an argument, locks its
        /// controller visible, or unlocks it when it already is. Right click: the node's menu.
        /// </summary>
        private void treeView1_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // A click on a plus or minus sign expanded or collapsed the node (BeforeExpand and
            // BeforeCollapse mark it): it selects nothing.
            bool isColapseOrExpand = this.isColapseOrExpand;
            this.isColapseOrExpand = false;

            if (e.Button == MouseButtons.Left)
            {
                if (isColapseOrExpand)
                    return;

                if (e.Node.Level == 0)
                {
                    if (e.Node.Index != OperationHandler.currentOperationID_)
                        this.operationHandler_.SelectOperationFromList(e.Node.Index, false);
                }
                else if (e.Node.Level == 1)
                {
                    variableItemInfo item = (variableItemInfo)e.Node.Tag;
                    if (item.ControllerIndex < 0 || item.ControllerIndex >= controllers_.Count)
                        return;

                    IController controller = controllers_[item.ControllerIndex];
                    if (controller.ControllerState == controllerState.Locked)
                    {
                        controller.ControllerState = controllerState.NotSelected;
                        controller.HideCtrl(false);
                    }
                    else if (controller.ControllerState == controllerState.LockedAndSelected)
                        controller.ControllerState = controllerState.Selected;
                    else
                        this.ShowVariable(controllerState.Locked, item.ControllerIndex);

                    // Every node of the same variable shows the lock.
                    for (int j = 0; j < this.treeView1.Nodes.Count; ++j)
                    {
                        TreeNode parent = this.treeView1.Nodes[j];
                        for (int i = 0; i < parent.Nodes.Count; ++i)
                        {
                            if (((variableItemInfo)parent.Nodes[i].Tag).ControllerIndex == item.ControllerIndex)
                                this.UpdateLockImage(parent.Nodes[i]);
                        }
                    }
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                this.addContextualMenu(e.Node);

                // Mono's TreeView shows a node's ContextMenu on WM_CONTEXTMENU, which comes before
                // this click event: the menu just made is shown here, and taken off the node so
                // that the next right click does not first show this stale one.
                ContextMenu contextMenu = e.Node.ContextMenu;
                if (contextMenu != null)
                {
                    e.Node.ContextMenu = null;
                    contextMenu.Show(this.treeView1, e.Location);
                    // The menu shown before is released now, long after its chosen item ran.
                    if (this.shownContextMenu_ != null)
                        this.shownContextMenu_.Dispose();
                    this.shownContextMenu_ = contextMenu;
                }
            }
        }
    }
}
