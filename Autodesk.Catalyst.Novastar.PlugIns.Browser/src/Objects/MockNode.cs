using System;
using System.Linq;
using Autodesk.Catalyst.Components.OverlayControls.Controls;

namespace Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects
{
    /// <summary>
    /// A node that stands for no object of its own but groups others: selecting, highlighting and
    /// deleting it act on what it holds.
    /// </summary>
    public class MockNode : ModelNode
    {
        public MockNode(BrowserHUD browserHUD)
            : base(browserHUD)
        {
        }

        /// <summary>
        /// A group can be deleted when it holds something and all it holds can be deleted.
        /// </summary>
        public override bool Deletable
        {
            get { return Children.Count > 0 && Children.All(node => node.Deletable); }
        }

        /// <summary>
        /// Runs the operation on each child model node (on a copy of the children, as it may
        /// change them).
        /// </summary>
        public void OperationOnChildren(Action<ModelNode> operation)
        {
            foreach (ModelNode modelNode in Children.OfType<ModelNode>().ToList())
            {
                operation(modelNode);
            }
        }

        public override void SelectObject()
        {
            OperationOnChildren(modelNode => modelNode.SelectObject());
        }

        public override void UnSelectObject()
        {
            OperationOnChildren(modelNode => modelNode.UnSelectObject());
        }

        public override void HighlightObject()
        {
            OperationOnChildren(modelNode => modelNode.HighlightObject());
        }

        public override void UnHighlightObject()
        {
            OperationOnChildren(modelNode => modelNode.UnHighlightObject());
        }

        protected override void OnDelete()
        {
            OperationOnChildren(modelNode => modelNode.Delete());
        }
    }

    /// <summary>
    /// The group of the table annotations.
    /// </summary>
    public class TableAnnotationGroupNode : MockNode
    {
        public TableAnnotationGroupNode(BrowserHUD browserHUD)
            : base(browserHUD)
        {
        }
    }
}
