/*
 * Groups the performance metric categories under one tree node, with one child for each of five
 * components: display, storage, framework, body and model. Each reload clears the children and
 * wraps each component's shared Category.Instance in a fresh category node.
 */
namespace Autodesk.Catalyst.Tools.Diagnostics.Nodes
{
    using Autodesk.Catalyst.Components.Body;
    using Autodesk.Catalyst.Components.Core.Metrics;
    using Autodesk.Catalyst.Components.Display;
    using Autodesk.Catalyst.Components.Framework;
    using Autodesk.Catalyst.Components.Model;
    using Autodesk.Catalyst.Components.Storage;

    /// <summary>
    /// The parent node for the <see cref="PerformanceCategory"/> diagnostics.
    /// </summary>
    public class PerformanceCategoriesDiagnosticsNode : DiagnosticsNode
    {
        public PerformanceCategoriesDiagnosticsNode()
            : base("Performance Categories")
        {
        }

        public override void LoadChildren()
        {
            this.Nodes.Clear();

            // Each category comes from its component's static Instance, so repeated reloads wrap
            // the same category objects in new nodes.
            var renderingCategoryInstance = Components.Display.Metrics.Category.Instance;
            var renderingNode = new PerformanceCategoryDiagnosticsNode(renderingCategoryInstance);

            var storageCategoryInstance = Components.Storage.Metrics.Category.Instance;
            var storageNode = new PerformanceCategoryDiagnosticsNode(storageCategoryInstance);

            var frameworkCategoryInstance = Components.Framework.Metrics.Category.Instance;
            var frameworkNode = new PerformanceCategoryDiagnosticsNode(frameworkCategoryInstance);

            var bodyCategoryInstance = Components.Body.Metrics.Category.Instance;
            var bodyNode = new PerformanceCategoryDiagnosticsNode(bodyCategoryInstance);

            var modelCategoryInstance = Components.Model.Metrics.Category.Instance;
            var modelNode = new PerformanceCategoryDiagnosticsNode(modelCategoryInstance);

            // All five nodes are built before any is added; the order of these Add calls alone
            // sets the display order, with rendering first and model last.
            this.Nodes.Add(renderingNode);
            this.Nodes.Add(storageNode);
            this.Nodes.Add(frameworkNode);
            this.Nodes.Add(bodyNode);
            this.Nodes.Add(modelNode);
        }
    }
}
