/*
 * Holds the marking menu item that was selected, together with the application and document given
 * to the base event context, for code that handles marking menu selection.
 */
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Menus;

namespace Autodesk.Catalyst.Components.OverlayControls.Events
{
    public class MarkingMenuSelectionEventContext: MarkingMenuEventContext
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public MarkingMenuSelectionEventContext(Application application, Document doc, MarkingMenuItem targetMarkingMenuItem )
            : base(application, doc)
        {
            // The item is stored as given, with no null check, so TargetMarkingMenuItem can return
            // null.
            mTargetMenuItem = targetMarkingMenuItem;
        }

        /// <summary>
        /// The marking menu item for the selected marking menu panel.
        /// </summary>
        public MarkingMenuItem TargetMarkingMenuItem
        {
            get { return mTargetMenuItem; }
        }

        private MarkingMenuItem mTargetMenuItem;
    }
}
