/*
 * The trait added, changed and removed callbacks are overridden with empty bodies, so this
 * comparer takes no action of its own when a trait difference is reported to it.
 */
using Autodesk.Catalyst.Components.Interfaces.Cloning;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Interfaces.Traits
{
	public class TraitSystemActivationStateComparer : TraitSystemStateComparer
	{
        public TraitSystemActivationStateComparer()
        {
        }

        public override void TraitAdded(ITrait initialTrait, ITrait finalTrait)
        {
        }

        public override void TraitChanged(ITrait initialTrait, ITrait finalTrait)
        {
        }

        public override void TraitRemoved(ITrait initialTrait, ITrait finalTrait)
        {
        }
	}
}
