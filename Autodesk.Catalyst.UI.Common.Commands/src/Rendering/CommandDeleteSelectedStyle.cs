/*
 * Deletes a rendering style chosen either by a handle passed as the execute context or from the
 * style trait of the first selected component instance. Unless the chosen handle has no style or
 * is classified as ProtoInstance, it goes to the base class's OnExecute as a Delete operation,
 * together with a fresh handle built on the same storage provider and classification.
 */
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using System.Collections.Generic;
using System.Linq;
using Interfaces = Autodesk.Catalyst.Components.Interfaces;

namespace Autodesk.Catalyst.UI.Common.Commands.Rendering
{
    public class CommandDeleteSelectedStyle : CommandEditRenderingStyle
    {
        public CommandDeleteSelectedStyle(Components.Framework.Objects.Application app) : base(app)
        {
        }
        protected override void OnExecute()
        {
            RenderingStyleHandle renderingStyleHandle = null;
            if (ExecuteContext is RenderingStyleHandle)
                renderingStyleHandle = ExecuteContext as RenderingStyleHandle;
            else
            {
                // Only the first pathed instance is consulted; any further selected instances are
                // ignored.
                List<PathedObject> pathedSelectedInstances = GetPathedComponentInstances();

                if (pathedSelectedInstances == null || pathedSelectedInstances.Count == 0)
                {
                    return;
                }
                renderingStyleHandle = (pathedSelectedInstances[0].Object as ComponentInstance).GetTraitValue(ComponentInstanceTraitName.Style, pathedSelectedInstances[0]) as RenderingStyleHandle;

                if ((renderingStyleHandle == null) || (renderingStyleHandle.Style == null))
                {
                    return;
                }
                // An instance-classified handle that refers to exactly one other handle is swapped
                // for that referenced handle, so the delete targets it; with zero or several
                // references the instance handle itself is kept.
                if (renderingStyleHandle.Classification == StyleClassification.Instance && renderingStyleHandle.RefHandles.Count == 1)
                    renderingStyleHandle = renderingStyleHandle.RefHandles.First();
            }
            // A handle taken from the execute context reaches this check without the earlier
            // null-style test, so the style check is repeated here.
            if ((!(renderingStyleHandle.Style == null)) && renderingStyleHandle.Classification != StyleClassification.ProtoInstance)
            {
                RenderingStyleHandle newStyleRefHandle = new RenderingStyleHandle(renderingStyleHandle._StorageProvider);
                newStyleRefHandle.Classification = renderingStyleHandle.Classification;
                OnExecute(RenderingStyleOperationType.Delete, newStyleRefHandle, renderingStyleHandle);
            }
        }

        public override string UniqueIdentifier
        {
            get { return Interfaces.Names.Commands.CommandDeleteSelectedStyle; }
        }
    }
}
