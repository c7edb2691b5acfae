/*
 * Draws one action of a snapshot as a storyboard tile made of a header piece and a text piece
 * showing the action owner's name. It turns mouse and highlight events into storyboard and
 * document behavior. A left click selects the action in the active StoryboardActionView, and
 * releasing the right button selects the action if needed and then fires a context menu show
 * event. Highlighting marks the control pre-selected, which PerformLayout turns into text
 * highlighting; it also expands the truncated text and, when the action allows cross selection,
 * highlights the owning component in the document. Draw recomputes the layout on every pass and
 * dims the tile while its action is cut to the clipboard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Components.Framework.Settings;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs;
using System.CodeDom;
using System.Drawing;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Display.Attributes;
using System.Windows.Forms;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Views;
using Autodesk.Catalyst.Components.Annotations;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.OverlayControls;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Commands;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs.Controls.SnapShot;
using Autodesk.Catalyst.Components.Interfaces.Actions;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Snapshot.SnapShotAction
{
    public class ActionControl : SequenceEntryControl
	{
        private Autodesk.Catalyst.Components.Interfaces.Actions.Action mAction;
        /// <summary>
        /// Container that holds this tile; SnapshotControl is read from it.
        /// </summary>
        private SnapshotActionsContainer mActionsContainer;

        private ActionControlHeader mActionControlHeader;
        private ActionControlText mActionControlText;

        /// <summary>
        /// True between HighlightBegin and HighlightEnd; PerformLayout copies it into the text
        /// piece's Highlighted flag.
        /// </summary>
        bool mPreSelected = false;
   
        /// <summary>
        /// The default width is the name image width plus the AV image width, and the height is the
        /// name image height; for example, images 100 and 20 wide and 24 high give 120 x 24.
        /// </summary>
        private static System.Drawing.Size DEFAULT_ACTIONCONTROL_SIZE = new System.Drawing.Size(Statics.ActionNameImageNormal.Width + Statics.ActionAVImageNormal.Width, Statics.ActionNameImageNormal.Height);

        /// <summary>
        /// The base control is bound to the snapshot's sequence entry, which SnapshotSequenceEntry
        /// later casts back; the snapshotAction argument itself is not kept.
        /// </summary>
        public ActionControl(HeadsUpDisplay headsUpDisplay, SnapshotAction snapshotAction, SnapshotActionsContainer actionsContainer, Autodesk.Catalyst.Components.Interfaces.Actions.Action action)
            : base(headsUpDisplay, snapshotAction.SequenceEntry)
        {   
            mActionsContainer = actionsContainer;
            mAction = action;

            // Create sub-controls for each action
            mActionControlHeader = new ActionControlHeader(headsUpDisplay, this, action);
            // The text piece is built from the action's owner name.
            mActionControlText = new ActionControlText(headsUpDisplay, this, action.OwnerName);

            // Initialize our size
            SetSize(new System.Drawing.Size(DEFAULT_ACTIONCONTROL_SIZE.Width, DEFAULT_ACTIONCONTROL_SIZE.Height));
        }

        /// <summary>
        /// Resolved through the actions container, not through the snapshotAction passed to the
        /// constructor.
        /// </summary>
        public SnapshotAction SnapshotControl
        {
            get { return mActionsContainer.SnapshotAction; }
        }

        public SnapshotSequenceEntry SnapshotSequenceEntry
        {
            get { return SequenceEntry as SnapshotSequenceEntry; }
        }


        public Autodesk.Catalyst.Components.Interfaces.Actions.Action Action
        {
            get { return this.mAction; }
        }

        /// <summary>
        /// Static and declared with new, so it hides the inherited member and always returns the
        /// default size, even after PerformLayout has changed this control's width.
        /// </summary>
        public static new Size Size
        {
            get {  return DEFAULT_ACTIONCONTROL_SIZE; }
      }

        public bool PreSelected
        {
            get { return mPreSelected; }
            set { 
                    mPreSelected = value;
                    return;
                }        
        }

        internal void Select()
        {
            // Does nothing unless the display is the storyboard editor and its active view is an
            // action view; in that case the view selects this entry and action, and the active
            // document is redrawn.
            HUDs.StoryboardEditor storyboardEditor = HeadsUpDisplay as HUDs.StoryboardEditor;
            if (storyboardEditor != null)
            {
                StoryboardView view = storyboardEditor.ActiveView;

                if (view != null && view is StoryboardActionView)
                {
                    StoryboardActionView actionView = view as StoryboardActionView;
                    actionView.Select(SnapshotSequenceEntry, Action);

                    Autodesk.Catalyst.Components.Framework.Objects.Application.ApplicationInstance.ActiveDocument.Draw();
                }
            }
        }

        /// <summary>
        /// Fires a show event through the application's context menu events, passing this control's
        /// extents, a trigger tied to this control, the menu source and the display window.
        /// </summary>
        internal void ShowContextMenu()
        {
            // Create an event context
            Autodesk.Catalyst.Components.Framework.Events.ContextMenuEvents events = HeadsUpDisplay.Application.EventManager.ContextMenuEvents;

            // Define context menu source
            ContextMenuSource source = null;
            ContextMenuHeadsUpDisplayTrigger trigger = new ContextMenuHeadsUpDisplayTrigger(HeadsUpDisplay, this);

            StoryboardSelectionSet selectionSet = (StoryboardSelectionSet)HeadsUpDisplay.Document.SelectionSets["Catalyst-SelectionSet-Storyboard"];
            // The action source is attached only when the storyboard selection set has entries;
            // when the set is empty, the menu is shown with a null source.
            if (selectionSet != null && selectionSet.Count > 0)
            {
                source = new ContextMenuActionSource(SnapshotSequenceEntry, this.Action);
            }

            // Create a mouse context
            System.Drawing.Point mouseLocation = this.Extents.Location;
            // The mouse context is synthetic: it uses the control's top-left corner, no button and
            // no clicks.
            MouseEventArgs eventArgs = new MouseEventArgs(MouseButtons.None, 0, mouseLocation.X, mouseLocation.Y, 0);
            MouseEventContext context = new MouseEventContext(HeadsUpDisplay.Application, this, eventArgs);

            // Create a context menu event source context
            ContextMenuEventShowContext contextMenuEventContext = new ContextMenuEventShowContext(this.Extents, source, trigger, HeadsUpDisplay.Window);

            // Fire the event to show the context menu
            events.FireShow(contextMenuEventContext);
        }

        /// <summary>
        /// The text state follows two flags: Selected drives the text piece's Selected flag and
        /// PreSelected drives its Highlighted flag. For example, a tile that is selected but not
        /// pre-selected gets Selected true and Highlighted false.
        /// </summary>
        public override void PerformLayout()
        {
            if (Selected)
            {
                if (PreSelected == true)
                {
                    mActionControlText.Selected = true;
                    mActionControlText.Highlighted = true;
                }
                else
                {
                    mActionControlText.Selected = true;
                    mActionControlText.Highlighted = false;
                }
            }
            else
            {
                if (PreSelected == true)
                {
                    mActionControlText.Selected = false;
                    mActionControlText.Highlighted = true;
                }
                else
                {
                    mActionControlText.Selected = false;
                    mActionControlText.Highlighted = false;
                }
            }

            // Set the sizes of our pieces
            mActionControlHeader.SetLocation(new System.Drawing.Point(Extents.X, Extents.Y));
            // The text piece starts at the header's right edge, so the header has to be placed
            // first; the control's width then becomes the AV image width plus the text width.
            mActionControlText.SetLocation(new System.Drawing.Point(mActionControlHeader.Extents.Right, Extents.Y));
            if (mActionControlText != null)
                System.Diagnostics.Debug.WriteLine(mActionControlText.Extents);

            // Set our own size
            this.SetWidth(Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn.Statics.ActionAVImageNormal.Width + mActionControlText.Extents.Width);
        }

        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            // Draw ourselves
            Autodesk.Catalyst.Components.Model.Objects.ModelHeadsUpDisplayDrawContext drawContext = context as Autodesk.Catalyst.Components.Model.Objects.ModelHeadsUpDisplayDrawContext;

            // Only a model display draw context is drawn. While the action is cut to the
            // clipboard, an opacity of 0.01 is multiplied in, and the same condition guards the
            // later PopAttribute so the push and the pop stay paired.
            if (drawContext != null)
            {
                //Apply transparency attribute if the trajectory is cut to the clipborad
                if (HeadsUpDisplay.Application.Clipboard.IsCut && HeadsUpDisplay.Application.Clipboard.Contains(ActionSelectionController.BuildPathedObjectForAction(this.SnapshotSequenceEntry, this.Action)))
                    drawContext.PushAttribute(new OpacityAttribute(0.01f, OpacityBlendingMode.Multiply));

                // The layout is refreshed before every draw, so changes to the selection and
                // pre-selection flags appear without a separate layout pass.
                PerformLayout();

                base.Draw(context);

                // Draw our pieces
                drawContext.PushHitTestItem(this.mActionControlHeader);
                // Each piece is drawn while it is the pushed hit-test item, and that item is
                // popped before the next piece is pushed.
                this.mActionControlHeader.Draw(context);
                drawContext.PopHitTestItem();

                drawContext.PushHitTestItem(this.mActionControlText);
                this.mActionControlText.Draw(context);
                drawContext.PopHitTestItem();


                //Pop the attribute we pushed before
                if (HeadsUpDisplay.Application.Clipboard.IsCut && HeadsUpDisplay.Application.Clipboard.Contains(ActionSelectionController.BuildPathedObjectForAction(this.SnapshotSequenceEntry, this.Action)))
                    drawContext.PopAttribute();
            }
        }

        #region MouseEvent
        /// <summary>
        /// Returns false; this control is selected through Select, which MouseEventClick and
        /// MouseEventUp call.
        /// </summary>
        public override bool IsSelectable
        {
            get { return false; }
        }

        public void MouseEventClick(MouseEventContext context)
        {
            // Only the left button selects; other buttons are ignored here.
            if (context.MouseEventArgs.Button == MouseButtons.Left)
                this.Select();
        }
       
        public void MouseEventUp(MouseEventContext context)
        {
            // Show context menu
            if (context.MouseEventArgs.Button == MouseButtons.Right)
            {
                // The action is selected before the menu is built, so the menu opens for this
                // action.
                if (!this.Selected)
                    Select();
                ShowContextMenu();
            }
        }
        #endregion

        #region HighLight
        /// <summary>
        /// Sets the pre-selected flag that the next layout pass turns into text highlighting, then
        /// highlights the owner; the full text is shown only when the highlighted object is not the
        /// text piece itself.
        /// </summary>
        public void HighlightBegin(PathedObject pathToObject)
        {
            PreSelected = true;
            OnHighlighted();


            // Show Whole text of this object. 
            if (! (pathToObject.Object is ActionControlText))
                mActionControlText.ShowWholeText();
        }

        /// <summary>
        /// Reverses HighlightBegin: it clears the flag, removes the owner highlight and truncates
        /// the text again unless the object is the text piece.
        /// </summary>
        public void HighlightEnd(PathedObject pathToObject)
        {
            PreSelected = false;
            OnUnHighlighted();

            // Return back original display
            if (!(pathToObject.Object is ActionControlText))
                 mActionControlText.TruncateText();
        }

        /// <summary>
        /// Does nothing when the action has cross selection disabled or its owner resolves to no
        /// path. Otherwise it adds the owner path to the document's highlight set and fires a
        /// pre-select event built from a new default selection context.
        /// </summary>
        private void OnHighlighted()
        {
            // Make Action's Owner's Pre-Selected.
            if (!Action.CrossSelectionEnabled)
                return;

            // Check Document Model for our actual element
            PathedObject actionOwnerPath = GetActionOwnerPathedObject();

            // Add Highlight set in Document
            if (actionOwnerPath != null)
            {
                HeadsUpDisplay.Document.HighlightSet.Add(actionOwnerPath);

                // Fire PreSelectionEvent for Attached Component.
                DefaultSelectionContext selectionContext = new DefaultSelectionContext();
                Selection selection = new Selection(selectionContext, actionOwnerPath);
                SelectionEventQueryContext selectioneventQueryContext = new SelectionEventQueryContext(HeadsUpDisplay.Application, HeadsUpDisplay.Document, selection);
                HeadsUpDisplay.Application.EventManager.SelectionEvents.FirePreSelect(selectioneventQueryContext);
            }
        }

        /// <summary>
        /// Mirrors OnHighlighted with the same guards: it removes the same owner path from the
        /// highlight set and fires an un-pre-select event.
        /// </summary>
        private void OnUnHighlighted()
        {
            // Remove Pre-Selection of Action's Owner.
            if (!Action.CrossSelectionEnabled)
                return;

            // Check Document Model for our actual element
            PathedObject actionOwnerPath = GetActionOwnerPathedObject();

            // Remove Highlight from Document
            if (actionOwnerPath != null)
            {
                HeadsUpDisplay.Document.HighlightSet.Remove(actionOwnerPath);

                // Fire UnPreSelectionEvent for Attached Component.
                DefaultSelectionContext selectionContext = new DefaultSelectionContext();
                Selection selection = new Selection(selectionContext, actionOwnerPath);
                SelectionEventQueryContext selectioneventQueryContext = new SelectionEventQueryContext(HeadsUpDisplay.Application, HeadsUpDisplay.Document, selection);
                HeadsUpDisplay.Application.EventManager.SelectionEvents.FireUnPreSelect(selectioneventQueryContext);
            }
        }

        /// <summary>
        /// A ComponentInstance owner is tested first and gets its path from
        /// ActionSelectionController. A ComponentInstanceOccurrence owner has its occurrence path
        /// converted into a component scene path. Any other owner, including null, yields null.
        /// </summary>
        private PathedObject GetActionOwnerPathedObject()
        {
            PathedObject pathedObject = null;

            // Get ComponentInstance
            ComponentInstance componentInstance = Action.Owner as ComponentInstance;
            ComponentInstanceOccurrence instanceOccurrence = Action.Owner as ComponentInstanceOccurrence;

            if (componentInstance != null)
            {
                pathedObject = ActionSelectionController.BuildPathedObjectForComponentInstance(componentInstance);
            }

            else if (instanceOccurrence != null)
            {
                pathedObject =  ComponentInstanceOccurrence.ConvertOccurrenceToComponentScenePath(instanceOccurrence.Path);
            }

            return pathedObject;
        }

        #endregion
    }
}
