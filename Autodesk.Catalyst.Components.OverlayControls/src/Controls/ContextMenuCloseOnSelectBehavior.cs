using System;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Messages;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Windows;
using Autodesk.Catalyst.Components.Core.Utility;
using HeadsUpDisplay = Autodesk.Catalyst.Components.Framework.Objects.HeadsUpDisplay;

namespace Autodesk.Catalyst.Components.OverlayControls.Controls
{
    /// <summary>
    /// Contains close on select behavior.
    /// </summary>
    public class ContextMenuCloseOnSelectBehavior : HeadsUpDisplayBehavior 
    {
        #region Constructors and Destructors

        public ContextMenuCloseOnSelectBehavior(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay)
        {
        }

        #endregion

        #region HeadsUpDisplayBehavior Overrides

        public override void Begin()
        {
            SelectionEvents selectionEvents = HeadsUpDisplay.Application.EventManager.SelectionEvents;
            selectionEvents.OnSelectionEventSelect += selectionEvents_OnSelectionEventSelect;
        }

        public override void End()
        {
            SelectionEvents selectionEvents = HeadsUpDisplay.Application.EventManager.SelectionEvents;
            selectionEvents.OnSelectionEventSelect -= selectionEvents_OnSelectionEventSelect;
        }

        /// <summary>
        /// A submenu is not closed when the selection is its own parent item, because the parent
        /// closes it.
        /// </summary>
        private void selectionEvents_OnSelectionEventSelect(SelectionEventContext context)
        {
            // Check if we're dealing with a MenuWindow here
            if(HeadsUpDisplay is MenuWindow)
            {
                //If we do have a window....then check if we have a menu item for it
                var window = HeadsUpDisplay as MenuWindow;
                if (null != window.ParentMenuItem)
                {
                    //is this the parent clicking? If so, the window is closed by the parent,
                    //so return without closing it here
                    if (false == context.Selection.Empty && null != context.Selection.PathedObject )
                    {
                        var pathedObject = context.Selection.PathedObject;
                        if (pathedObject.Object == window.ParentMenuItem)
                        {
                            return;
                        }
                    }
                }
            }
            //Otherwise, close it...like any other menu
            bool hasChildren = HeadsUpDisplay.HasChildren();
            // Only a display with no open children closes on selection.
            if (!hasChildren)
            {
                //The actively clicked window is a child of a cascaded window
                //Clear out the containing parent
                HeadsUpDisplay parent = HeadsUpDisplay;
                // Walks up through MenuWindow parents to the outermost one and detaches it from
                // its non-menu parent.
                while (parent != null)
                {
                    if (parent.Parent is MenuWindow)
                    {
                        parent = parent.Parent;
                    }
                    else
                    {
                        parent.Parent = null;
                        break;
                    }
                }

                // Create a message to close the heads up display.
                CloseHeadsUpDisplay closeHeadsUpDisplay = new CloseHeadsUpDisplay(HeadsUpDisplay);
                // Closing is posted to the window's message queue rather than done inside this
                // selection handler.
                HeadsUpDisplay.Window.MessageQueue.Add(closeHeadsUpDisplay);
            }
        }
        #endregion
    }
}
