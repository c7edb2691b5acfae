using System.Linq;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.Browser.Transactions
{
    /// <summary>
    /// A transaction of a change made through a browser node. The browser may have built its
    /// nodes anew by the time the change is undone or redone: ValidateNode then finds the node
    /// standing for the same object.
    /// </summary>
    public abstract class TransactionForTreeNode : Transaction
    {
        private BrowserHUD mBrowser;
        private object mTag;

        protected TransactionForTreeNode(TransactionManager transactionManager, Document document, ModelNode node)
            : base(transactionManager, document)
        {
            mBrowser = node.Browser;
            mTag = node.Tag;
        }

        /// <summary>
        /// Replaces a node that left the browser's tree by the node of the same object in it.
        /// </summary>
        protected void ValidateNode<T>(ref T node) where T : TreeNode
        {
            if (node.Tree != null || mBrowser == null)
                return;

            T current = Find<T>(mBrowser.BrowserTree.Nodes.Cast<TreeNode>());
            if (current != null)
                node = current;
        }

        private T Find<T>(System.Collections.Generic.IEnumerable<TreeNode> nodes) where T : TreeNode
        {
            foreach (TreeNode node in nodes)
            {
                if (node is T && node.Tag == mTag)
                    return (T)node;
                T found = Find<T>(node.Children);
                if (found != null)
                    return found;
            }
            return null;
        }
    }

    /// <summary>
    /// The renaming of a section group through its node.
    /// </summary>
    public class TransactionForSectionGroup : TransactionForTreeNode
    {
        private SectionGroupNode mSectionGroupNode;
        private string mInitialName;
        private string mFinalName;

        public TransactionForSectionGroup(TransactionManager transactionManager, SectionGroupNode sectionGroupNode, Document doc)
            : base(transactionManager, doc, sectionGroupNode)
        {
            mSectionGroupNode = sectionGroupNode;
            mInitialName = sectionGroupNode.SectionGroup.DisplayName;
        }

        public override uint Size
        {
            get { return 0; }
        }

        public override void Undo()
        {
            Rename(mInitialName);
        }

        public override void UndoForDiscard()
        {
            Undo();
        }

        public override void Redo()
        {
            Rename(mFinalName);
        }

        public override void Commit()
        {
            mFinalName = mSectionGroupNode.SectionGroup.DisplayName;
            TransactionManager.CommitTransaction(this);
        }

        public override void Abort()
        {
            Undo();
            TransactionManager.AbortTransaction(this);
        }

        private void Rename(string name)
        {
            ValidateNode(ref mSectionGroupNode);
            mSectionGroupNode.SectionGroup.DisplayName = name;
            mSectionGroupNode.Text = name;
            mSectionGroupNode.HeadsUpDisplay.Invalidate();
        }
    }
}
