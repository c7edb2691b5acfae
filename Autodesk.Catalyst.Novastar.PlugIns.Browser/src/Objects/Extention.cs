using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;

namespace Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects
{
    /// <summary>
    /// Finding the browser node of an object from its path.
    /// </summary>
    public static class Extention
    {
        /// <summary>
        /// The node standing for the object a path leads to: the node whose own path holds the
        /// same instances below the model's top instance and ends at the same object. A pick, a
        /// selection and a saved selection give the path in different forms (with or without the
        /// scene, the sheet, the top instance and the definitions); they all name these. Null
        /// when no node stands for it.
        /// </summary>
        public static ModelNode FindNodeByGivenPath(this BrowserTree tree, PathedObject path)
        {
            if (tree == null || path == null || path.Length == 0)
                return null;

            ModelSheet3D sheet = tree.BrowserHUD.Document is ModelDocument
                ? ((ModelDocument)tree.BrowserHUD.Document).ActiveModelSheet as ModelSheet3D : null;
            object top = sheet != null ? sheet.Model.ComponentInstance : null;
            List<object> key = Key(path.ToList(), top);

            foreach (TreeNode node in tree.Nodes)
            {
                ModelNode found = Find(node, key, top);
                if (found != null)
                    return found;
            }
            return null;
        }

        private static ModelNode Find(TreeNode node, List<object> key, object top)
        {
            ModelNode modelNode = node as ModelNode;
            if (modelNode != null && !(node is ProxyNode))
            {
                List<object> nodePath = modelNode.GeneratePath();
                if (nodePath != null)
                {
                    nodePath.Reverse();
                    if (Key(nodePath, top).SequenceEqual(key))
                        return modelNode;
                }
            }

            foreach (TreeNode child in node.Children)
            {
                ModelNode found = Find(child, key, top);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// Unselects the nodes marked selected whose objects the document's selection set no
        /// longer holds (by any of the paths to them), as after the set is cleared; not while the
        /// browser itself changes the selection.
        /// </summary>
        public static void UnSelectNodesLeftOut(this BrowserTree tree)
        {
            if (tree.BrowserHUD.BrowserBehavior.Suspended)
                return;
            List<ModelNode> selected = tree.SelectedNodes.OfType<ModelNode>().Where(node => !(node is ProxyNode) && node.GeneratePath() != null).ToList();
            if (selected.Count == 0)
                return;
            ModelSheet3D sheet = tree.BrowserHUD.Document is ModelDocument
                ? ((ModelDocument)tree.BrowserHUD.Document).ActiveModelSheet as ModelSheet3D : null;
            object top = sheet != null ? sheet.Model.ComponentInstance : null;
            HashSet<PathedObject> held = new HashSet<PathedObject>(tree.BrowserHUD.Document.SelectionSet.Where(path => path.Length > 0)
                .Select(path => new PathedObject(Key(path.ToList(), top).ToArray())));
            foreach (ModelNode node in selected)
            {
                List<object> nodePath = node.GeneratePath();
                nodePath.Reverse();
                if (!held.Contains(new PathedObject(Key(nodePath, top).ToArray())))
                    node.Selected = false;
            }
        }

        /// <summary>
        /// The instances of a path below the top instance, then the object it leads to.
        /// </summary>
        private static List<object> Key(List<object> path, object top)
        {
            object last = path[path.Count - 1];
            List<object> key = path.Where(item => item is ComponentInstance && item != top).ToList();
            if (!(last is ComponentInstance))
                key.Add(last);
            return key;
        }
    }
}
