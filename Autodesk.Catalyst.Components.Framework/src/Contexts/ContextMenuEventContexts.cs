using System.Drawing;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Framework.Contexts
{
    /// <summary>
    /// What a context menu is shown for (the selection, a snapshot, a section plane...). Each
    /// kind of source is a class of its own; the menu's contents are asked for by source.
    /// </summary>
    public abstract class ContextMenuSource
    {
    }

    /// <summary>
    /// Asks the listeners what the menu about to open is for; the first one that knows sets the
    /// source.
    /// </summary>
    public class ContextMenuEventQuerySourceContext : ContextMenuEventContext
    {
        public ContextMenuEventQuerySourceContext(ContextMenuTrigger trigger, Window window)
            : base(ContextMenuEmptySource.Instance, trigger, window)
        {
        }
    }

    /// <summary>
    /// A context menu is to be shown for the source, beside the given rectangle (in the window's
    /// client coordinates).
    /// </summary>
    public class ContextMenuEventShowContext : ContextMenuEventContext
    {
        private Rectangle mParentRectangle;
        private MouseEventContext mMouseEventContext;

        public ContextMenuEventShowContext(Rectangle parentRectangle, ContextMenuSource source, ContextMenuTrigger trigger, Window window)
            : base(source, trigger, window)
        {
            mParentRectangle = parentRectangle;
        }

        public Rectangle ParentRectangle
        {
            get { return mParentRectangle; }
            set { mParentRectangle = value; }
        }

        public MouseEventContext MouseEventContext
        {
            get { return mMouseEventContext; }
            set { mMouseEventContext = value; }
        }
    }

    /// <summary>
    /// Asks the listeners for the items of the menu of the source; they add them to the controls.
    /// </summary>
    public class ContextMenuEventQueryContentsContext : ContextMenuEventContext
    {
        private RibbonControls mRibbonControls;

        public ContextMenuEventQueryContentsContext(RibbonControls ribbonControls, ContextMenuSource source, ContextMenuTrigger trigger, Window window)
            : base(source, trigger, window)
        {
            mRibbonControls = ribbonControls;
        }

        public RibbonControls RibbonControls
        {
            get { return mRibbonControls; }
        }
    }
}
