using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Contexts;

namespace Autodesk.Catalyst.Novastar.Components.Dimensions.Contexts
{
    /// <summary>
    /// The context menu of one selected dimension.
    /// </summary>
    public class ContextMenuDimensionSource : ContextMenuSource
    {
        private PathedObject mDimension;

        public ContextMenuDimensionSource(PathedObject dimension)
        {
            mDimension = dimension;
        }

        public PathedObject Dimension
        {
            get { return mDimension; }
        }
    }

    /// <summary>
    /// The menu of the text options of the dimension being edited (font, size, style).
    /// </summary>
    public class ContextMenuDimensionTextSource : ContextMenuSource
    {
    }

    /// <summary>
    /// The menu of the precision of the dimension being edited.
    /// </summary>
    public class ContextMenuDimensionPrecisionSource : ContextMenuSource
    {
    }
}
