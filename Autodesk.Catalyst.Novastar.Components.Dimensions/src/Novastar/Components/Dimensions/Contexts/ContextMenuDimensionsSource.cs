/*
 * Carries the set of dimension objects a context menu was opened for; it is taken once at
 * construction and exposed read-only to the code that handles the menu.
 */
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;

namespace Autodesk.Catalyst.Novastar.Components.Dimensions.Contexts
{
    public class ContextMenuDimensionsSource : ContextMenuSource
    {
        private PathedObjectSet mDimensions;

        public ContextMenuDimensionsSource(PathedObjectSet dimensions)
        {
            mDimensions = dimensions;
        }

        public PathedObjectSet Dimensions
        {
            get { return mDimensions; }
        }
    }
}
