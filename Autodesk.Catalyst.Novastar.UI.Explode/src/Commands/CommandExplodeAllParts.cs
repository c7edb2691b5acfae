/*
 * A toggle command in the explode context that gives the inherited auto-explode logic its targets
 * by turning the current selection into part-level paths. The PathedObjects getter takes the
 * shallowest selected objects, keeps those that pass IsComponentInstanceVisible, and hands each to
 * TraversalChildren. That method walks down the assembly tree recursively and appends into one
 * shared list, so the getter returns every collected part path from all selections in a single
 * fresh list.
 */
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Attributes;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Edit;
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Novastar.UI.Explode.AutoExplode;
using Autodesk.Catalyst.Novastar.UI.Explode.PlugIn;

namespace Autodesk.Catalyst.Novastar.UI.Explode.Commands
{
    using Components = Autodesk.Catalyst.Components;

    [Command(Globals.CommandExplodeAllParts)]
    [IsContextComponentCommand]
    [OrderedContext(Globals.CommandContextExplodeName, Globals.CommandContextOrdinal, true)]
    [Images(SmallImage = Globals.AutoExplodeAllPartsSmallImage, LargeImage = Globals.AutoExplodeAllPartsLargeImage)]
    [ToggleState]
    internal class CommandExplodeAllParts : CommandAutoExplode
    {
        /// <summary>
        /// Holds no state of its own; everything is computed from the application's document and
        /// selection when PathedObjects is read.
        /// </summary>
        public CommandExplodeAllParts(Application app)
            : base(app)
        {
        }

        public override string UniqueIdentifier
        {
            // Returns the same identifier the Command attribute registers, so the framework
            // matches the instance to its declaration.
            get { return Globals.CommandExplodeAllParts; }
        }

        protected override IList<PathedObject> PathedObjects
        {
            get
            {
                IList<PathedObject> componentInstances = new List<PathedObject>();
                // Rebuilt from the current selection on every access and starts from the
                // shallowest selected objects.
                var pathedObjects = PositionUtility.GetShallowestObjects(ModelDocument.SelectionSet);
                foreach (var pathedObj in pathedObjects)
                {
                    if (IsComponentInstanceVisible(pathedObj))
                    {
                        // Each visible top-level selection adds its own parts to the shared list,
                        // in selection order.
                        TraversalChildren(pathedObj, componentInstances);
                    }
                }

                // Empty when nothing is selected or no selected object leads to a visible part.
                return componentInstances;
            }
        }

        /// <summary>
        /// Collects leaf part paths below pathedObj, skipping non-instances and instances whose
        /// visibility trait is false.
        /// </summary>
        private void TraversalChildren(PathedObject pathedObj, IList<PathedObject> componentInstances)
        {
            ComponentInstance ci = pathedObj.Object as ComponentInstance;

            // A null ci means the object is not a component instance, so it adds nothing; a hidden
            // instance prunes its whole subtree.
            if (ci == null || (bool)ci.GetTraitValue(ComponentInstanceTraitName.Visibility, pathedObj) == false)
                return;

            // A selected part is returned as its own path, so selecting one part yields exactly
            // that one entry.
            if (ci.Child.Type == Components.Interfaces.Names.ComponentDefinitions.Part)
            {
                componentInstances.Add(pathedObj);
                return;
            }

            foreach (var csInstance in ci.Child.ReferencedComponentInstances)
            {
                // Same path shape as AutoExplodeContext.CollectIrrelevantInstance, so selected
                // part paths compare equal there.
                PathedObject currPathedObj = new PathedObject(pathedObj);
                // Each step down pushes three levels: the definition, its instance collection,
                // then the instance. For assembly A holding sub-assembly S with part P, P's path
                // ends A, A's definition, its instances, S, S's definition, its instances, P.
                currPathedObj.Push(ci.Child);
                currPathedObj.Push(ci.Child.ReferencedComponentInstances);
                currPathedObj.Push(csInstance);
                // The path-level check runs before any recursion, so a child that fails it is
                // skipped with everything beneath it.
                if (IsComponentInstanceVisible(currPathedObj))
                {
                    // Child parts are added directly. Sub-assemblies recurse and check their
                    // visibility trait again.
                    if (csInstance.Child.Type == Components.Interfaces.Names.ComponentDefinitions.Part)
                        componentInstances.Add(currPathedObj);
                    else
                        TraversalChildren(currPathedObj, componentInstances);
                }
            }
        }
    }
}
