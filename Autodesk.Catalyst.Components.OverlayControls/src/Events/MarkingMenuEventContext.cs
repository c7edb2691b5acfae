using System.Drawing;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.OverlayControls.Events
{
    /// <summary>
    /// Base of the marking menu event contexts: the application and the document.
    /// </summary>
    public class MarkingMenuEventContext : EventContext
    {
        public MarkingMenuEventContext(Application application, Document doc)
            : base(application, null, doc)
        {
        }
    }

    /// <summary>
    /// Asks whether the marking menu may open at the location; a listener refuses by clearing
    /// IsPermitted.
    /// </summary>
    public class MarkingMenuQueryContext : MarkingMenuEventContext
    {
        private Point mLocation;
        private bool mIsPermitted = true;

        public MarkingMenuQueryContext(Application application, Document doc, Point location)
            : base(application, doc)
        {
            mLocation = location;
        }

        /// <summary>
        /// Where the menu would open, in the window's client coordinates.
        /// </summary>
        public Point Location
        {
            get { return mLocation; }
        }

        /// <summary>
        /// True until a listener refuses.
        /// </summary>
        public bool IsPermitted
        {
            get { return mIsPermitted; }
            set { mIsPermitted = value; }
        }
    }

    public delegate void MarkingMenuQueryContextHandler(MarkingMenuQueryContext context);

    public delegate void MarkingMenuQueryIsshowingEventHandler(MarkingMenuQueryIsshowingContext context);

    /// <summary>
    /// The menu is invoked in the document at the screen location, from the window.
    /// </summary>
    public delegate void MarkingMenuInvokeEventHandler(Document document, Point location, Window sender);

    /// <summary>
    /// The sender is the marking menu shown or hidden.
    /// </summary>
    public delegate void MarkingMenuEventHandler(object sender);

    /// <summary>
    /// The sender is the item chosen.
    /// </summary>
    public delegate void MarkingMenuItemSelectEventHandler(object sender);

    /// <summary>
    /// The sender is the marking menu whose overflow items are to be set.
    /// </summary>
    public delegate void MarkingMenuUpdateOverflowEventHandler(object sender);
}
