using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Framework.Contexts
{
    /// <summary>
    /// A context menu shown for an item of a heads-up display.
    /// </summary>
    public class ContextMenuHeadsUpDisplayItemSource : ContextMenuSource
    {
        private HeadsUpDisplayItem mHeadsUpDisplayItem;

        public ContextMenuHeadsUpDisplayItemSource(HeadsUpDisplayItem headsUpDisplayItem)
        {
            mHeadsUpDisplayItem = headsUpDisplayItem;
        }

        public HeadsUpDisplayItem HeadsUpDisplayItem
        {
            get { return mHeadsUpDisplayItem; }
        }
    }

    /// <summary>
    /// A context menu shown for a heads-up display itself.
    /// </summary>
    public class ContextMenuHeadsUpDisplaySource : ContextMenuSource
    {
        private HeadsUpDisplay mHeadsUpDisplay;

        public ContextMenuHeadsUpDisplaySource(HeadsUpDisplay headsUpDisplay)
        {
            mHeadsUpDisplay = headsUpDisplay;
        }

        public HeadsUpDisplay HeadsUpDisplay
        {
            get { return mHeadsUpDisplay; }
        }
    }

    /// <summary>
    /// A context menu shown for a modifier (a handle drawn on the selection).
    /// </summary>
    public class ContextMenuModifierSource : ContextMenuSource
    {
        private Modifier mModifier;

        public ContextMenuModifierSource(Modifier modifier)
        {
            mModifier = modifier;
        }

        public Modifier Modifier
        {
            get { return mModifier; }
        }
    }

    /// <summary>
    /// A context menu shown for the style of a layer of a view: the path to the style, and the
    /// view it is shown in.
    /// </summary>
    public class ContextMenuLayerStyleSource : ContextMenuSource
    {
        private PathedObject mLayerStyle;
        private object mViewInstance;

        public ContextMenuLayerStyleSource(PathedObject layerStyle, object viewInstance)
        {
            mLayerStyle = layerStyle;
            mViewInstance = viewInstance;
        }

        public PathedObject LayerStyle
        {
            get { return mLayerStyle; }
        }

        public object ViewInstance
        {
            get { return mViewInstance; }
        }
    }
}
