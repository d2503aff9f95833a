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
        /// <summary>Target of OperationHandler.operationListAddDelegate_.</summary>
        public void AddOperation(int numOperation, operationItemInfo itemInfo, bool isCreated)
        {
            throw new NotImplementedException();
        }

        public void UpdateTimings()
        {
            throw new NotImplementedException();
        }

        public void UpdateOperationItems(TreeNode operationNode, bool isCurrent)
        {
            throw new NotImplementedException();
        }

        public int UpdateExpandedProperties(int operationIndex, TreeNode node, bool isExpanded)
        {
            throw new NotImplementedException();
        }

        private void treeView1_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            throw new NotImplementedException();
        }

        private void treeView1_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            throw new NotImplementedException();
        }
    }
}
