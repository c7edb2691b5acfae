using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Storyboard;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Commands;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Objects;
using DragDropEffects = System.Windows.Forms.DragDropEffects;
using SystemInformation = System.Windows.Forms.SystemInformation;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Views {
    /// <summary>
    /// The storyboard view holds the sequence entry controls of the active storyboard and draws the horizontal scroll bar and the drop indicator.
    /// </summary>
    public class StoryboardView : Control {
        // Padding between the SequenceEntryControls within the storyboard.
        protected static int SPACING = 4;
        /// <summary>
        /// Built once when the type initialises, so a later change to SPACING does not reach
        /// PADDING.
        /// </summary>
        protected static readonly Margins PADDING = new Margins(SPACING, SPACING, SPACING, SPACING / 2);
        private bool mShowHScrollbar;
        private bool mShowDropIndicator;
        private HorizontalScrollBar mHorizontalScrollbar;
        private DropIndicator mDropIndicator;
        private Rectangle mMaxContentBounds;
        private List<SequenceEntryControl> mSequenceEntryControls;

        private SequenceEntrySelectionController mSequenceEntrySelectionController = new SequenceEntrySelectionController();

        public StoryboardView( Novastar.PlugIns.StoryboardEditor.HUDs.StoryboardEditor storyboardEditor )
            : base( storyboardEditor ) {
            mHorizontalScrollbar = new HorizontalScrollBar( HeadsUpDisplay );
            mHorizontalScrollbar.ScrollUnitPixel = 84;

            mDropIndicator = new DropIndicator( HeadsUpDisplay );

            mSequenceEntryControls = new List<SequenceEntryControl>();

            // Handlers stay subscribed until this view's document is closed.
            Advice();
        }

        protected Storyboard ActiveStoryboard {
            get {
                // Requires the active sheet to be an IllustrationSheet with an active storyboard
                // entry.
                return ( HeadsUpDisplay.Document.ActiveSheet as IllustrationSheet ).ActiveStoryboardSequenceEntry.Storyboard;
            }
        }

        protected Snapshot ActiveSnapshot {
            get {
                // Requires the active sheet to be an IllustrationSheet with an active snapshot
                // entry.
                return ( HeadsUpDisplay.Document.ActiveSheet as IllustrationSheet ).ActiveSnapshotSequenceEntry.Snapshot;
            }
        }

        /// <summary>
        /// get the recursive sequenceEntries of the HUD
        /// </summary>
        /// <param name="sequenceEntryControls">the recursive sequenceEntry controls in the HUD</param>
        /// <returns>the set of the sequence entry</returns>
        protected Set<SequenceEntry> GetHUDSequenceEntries( List<SequenceEntryControl> sequenceEntryControls ) {
            Set<SequenceEntry> hudSequenceEntries = new Set<SequenceEntry>();
            foreach ( SequenceEntryControl control in sequenceEntryControls ) {
                hudSequenceEntries.Add( control.SequenceEntry );
            }
            return hudSequenceEntries;
        }

        /// <summary>
        /// Get the snapshot sequence entries of the active storyboard
        /// </summary>
        /// <returns>the set of sequence entries contained in this storyboard</returns>
        protected Set<SequenceEntry> GetStoryboardSequenceEntries() {
            // Only snapshot entries are collected; sub-storyboard entries are left out.
            Set<SequenceEntry> sbSequenceEntries = new Set<SequenceEntry>();
            foreach ( SequenceEntry entry in ActiveStoryboard.Sequence ) {
                if ( entry is SnapshotSequenceEntry ) {
                    sbSequenceEntries.Add( entry as SnapshotSequenceEntry );
                }
            }

            return sbSequenceEntries;
        }
        #region Properties
        public Rectangle MaxAllowableBounds {
            get {
                return mMaxContentBounds;
            }
            set {
                // Modify the max bounds slightly to make it not cover the left and right edge of the view. 
                Point maxContentLocation = value.Location;
                // PADDING is (4, 4, 4, 2). An assigned (0, 0, 500, 100) becomes (4, 4, 492, 94).
                // The getter returns this shrunk rectangle, so assigning the read value back
                // shrinks it again.
                maxContentLocation.Offset( PADDING.Left, PADDING.Top );

                Rectangle newMaxContentBounds = new Rectangle( maxContentLocation
                    , new Size( value.Width - ( PADDING.Left + PADDING.Right )
                        , value.Height - ( PADDING.Top + PADDING.Bottom ) ) );

                // Bread crumbs collapse only on a real change, so reassigning the same bounds does
                // nothing.
                if ( mMaxContentBounds != newMaxContentBounds ) {
                    mMaxContentBounds = newMaxContentBounds;

                    // Collapse bread crumbs when we are assigned a new max content bounds.
                    // Max content bounds should be available by the time a Layout/PerformLayout is called.
                    Novastar.PlugIns.StoryboardEditor.HUDs.StoryboardEditor storyboardEditor = HeadsUpDisplay as Novastar.PlugIns.StoryboardEditor.HUDs.StoryboardEditor;
                    if ( storyboardEditor != null ) {
                        storyboardEditor.CollapseBreadCrumbs();
                    }
                }
            }
        }

        public List<SequenceEntryControl> SequenceEntryControls {
            get { return mSequenceEntryControls;  }
            set { mSequenceEntryControls = value; }
        }

        protected bool ShowHorizontalScrollbar {
            get {
                return mShowHScrollbar;
            }
        }

        public bool ShowDropIndicator {
            get {
                return mShowDropIndicator;
            }
            set {
                mShowDropIndicator = value;
            }
        }

        public HorizontalScrollBar HorizontalScrollBar {
            get {
                return mHorizontalScrollbar;
            }
        }

        public DropIndicator DropIndicator {
            get {
                return mDropIndicator;
            }
        }
        #endregion

        #region Action
        public virtual void Select( SequenceEntryControl willSelected ) {
            mSequenceEntrySelectionController.Select( willSelected.SequenceEntry );
        }     
        #endregion

        #region Implement overrides
        /// <summary>
        /// Draw the storyboard 
        /// </summary>
        /// <param name="context"></param>
        public override void Draw( HeadsUpDisplayDrawContext context ) {
            base.Draw( context );

            ModelHeadsUpDisplayDrawContext modelDrawcontext = context as ModelHeadsUpDisplayDrawContext;
            // Other context types draw no scroll bar or drop indicator.
            if ( modelDrawcontext != null ) {
                // Pushed as the hit-test item while drawing, so clicks on the bar resolve to the
                // bar. Drawing after the base puts it on top of the entries.
                if ( mShowHScrollbar ) {
                    modelDrawcontext.PushHitTestItem( mHorizontalScrollbar );
                    mHorizontalScrollbar.Draw( modelDrawcontext );
                    modelDrawcontext.PopHitTestItem();
                }

                if ( mShowDropIndicator ) {
                    modelDrawcontext.PushHitTestItem( mDropIndicator );
                    mDropIndicator.Draw( modelDrawcontext );
                    modelDrawcontext.PopHitTestItem();
                }
            }
        }

        /// <summary>
        /// Layout the child controls based on the assigned max bounds
        /// </summary>
        public virtual void PerformLayout() {
            // MaxAllowableBounds was shrunk by the padding when set, so adding it back compares
            // against the width originally assigned. An assigned width of 500 is stored as 492,
            // and the bar appears once Extents.Width exceeds 500.
            if ( Extents.Width > MaxAllowableBounds.Width + PADDING.Left + PADDING.Right ) {
                mShowHScrollbar = true;
                HorizontalScrollBar.ScrollContentWidth = Extents.Width - PADDING.Left - PADDING.Right;
                HorizontalScrollBar.ControlExtents = MaxAllowableBounds;
                HorizontalScrollBar.Extents = CalculateHorizontalBarExtents();
            } else {
                // When hidden, the scroll bar keeps its last extents and content width.
                mShowHScrollbar = false;
            }
        }

        /// <summary>
        /// Change the status of the storyboard status if the source storyboard is changed
        /// the storyboard editor shell control, the hud and the view will take care of the update on the control.
        /// note: call when view get the activate provider, 
        /// </summary>
        public virtual void ActivateView() {
            // clear the controls
            SequenceEntryControls.Clear();

            // clear the selection set
            mSequenceEntrySelectionController.Clear();

            // clear the highlight
            if ( HeadsUpDisplay.Document.HighlightSet.Count > 0 ) {
                HeadsUpDisplay.Document.HighlightSet.Clear();
            }
        }

        public virtual void UpdateSelectedState() {
            // A sheet's selection set stored under this key must be a StoryboardSelectionSet.
            StoryboardSelectionSet sbSelectionSet = (StoryboardSelectionSet)HeadsUpDisplay.Document.SelectionSets["Catalyst-SelectionSet-Storyboard"];

            // if the selection sets isn't created yet, return.
            if ( sbSelectionSet == null ) {
                return;
            }

            // update the child control
            foreach ( SequenceEntryControl control in SequenceEntryControls ) {
                // if the selectionset contains the controls.
                if ( sbSelectionSet.Contains( new PathedObject( control.SequenceEntry ) ) ) {
                    // Only sets Selected; controls whose entries are not in the set keep their
                    // current state.
                    control.Selected = true;
                }
            }
        }

        #endregion

        #region Drag Drop related methonds
        /// <summary>
        /// Only a control whose entry is already selected may start a drag.
        /// </summary>
        internal virtual bool IsDragAllowed( StoryboardSelectionSet sbSelectionSet, SequenceEntryControl draggedControl ) {
            return sbSelectionSet.Contains( new PathedObject( draggedControl.SequenceEntry ) );
        }

        /// <summary>
        /// Each selected entry maps to its control at most once. Selection members that are not
        /// sequence entries, or that have no control in this view, are skipped.
        /// </summary>
        internal virtual List<HeadsUpDisplayItem> GetDragItems( StoryboardSelectionSet sbSelectionSet ) {
            List<HeadsUpDisplayItem> items = new List<HeadsUpDisplayItem>();

            // construct the dragdropData and upon dragging
            foreach ( PathedObject obj in sbSelectionSet ) {
                SequenceEntry sequenceEntry = obj.Object as SequenceEntry;

                if ( sequenceEntry == null ) {
                    continue;
                }

                foreach ( SequenceEntryControl control in SequenceEntryControls ) {
                    if ( control.SequenceEntry.Equals( sequenceEntry ) && !items.Contains( control ) ) {
                        items.Add( control );
                    }
                }
            }

            return items;
        }

        internal virtual DragDropEffects GetDragDropEffects( StoryboardSelectionSet sbSelectionSet, StoryboardSequenceEntry rootStoryboard, bool bPositionAdjusted, HeadsUpDisplayItem hdi, ref Control control, ref StoryboardDropPosition dropPosition ) {
            DragDropEffects result = DragDropEffects.None;

            // if hit item is a BreadCrumb, and it is not called storyboard dragging, accept drop
            if ( hdi != null ) {
                BreadCrumb breadCrumb = hdi as BreadCrumb;
                if ( breadCrumb != null ) {
                    StoryboardSequenceEntry storyboardSequenceEntry = breadCrumb.Tag as StoryboardSequenceEntry;
                    if ( storyboardSequenceEntry != null ) {
                        // if selectionset contains the storyboard entry, then return none
                        bool foundMatch = false;
                        foreach ( PathedObject entry in sbSelectionSet ) {
                            SequenceEntry sbEntry = entry.Object as SequenceEntry;
                            if ( sbEntry != null ) {
                                // Refuses a drop onto a breadcrumb when any selected entry is a
                                // direct child of that storyboard. On the root breadcrumb it also
                                // refuses when any selected entry is a snapshot entry.
                                if ( sbEntry.Parent == storyboardSequenceEntry || ( storyboardSequenceEntry == rootStoryboard && sbEntry is SnapshotSequenceEntry ) ) {
                                    foundMatch = true;
                                    break;
                                }
                            }
                        }
                        if ( foundMatch ) {
                            result = DragDropEffects.None;
                        } else {
                            result = DragDropEffects.Move;
                        }
                    }
                    // Whenever a breadcrumb is hit, the drop target and In position are set, even
                    // when its Tag is not a storyboard entry and the result stays None.
                    control = breadCrumb;
                    dropPosition = StoryboardDropPosition.In;
                    return result;
                }
            }

            // if hit item is the sequence entry control
            if ( control != null ) {
                // check if the hit sequenceEntry is contained in the selection set
                bool hitOnSelectedSequenceEntry = false;
                SequenceEntryControl tempControl = control as SequenceEntryControl;

                foreach ( PathedObject obj in sbSelectionSet ) {
                    SequenceEntry entry = obj.Object as SequenceEntry;
                    if ( entry != null ) {
                        if ( entry == tempControl.SequenceEntry ) {
                            hitOnSelectedSequenceEntry = true;
                            break;
                        }
                    }
                }
                // Dropping onto an entry that is itself selected is refused unless the caller has
                // already adjusted the position.
                if ( hitOnSelectedSequenceEntry && !bPositionAdjusted ) {
                    result = DragDropEffects.None;
                } else {
                    result = DragDropEffects.Move;
                }
            }

            // Neither a breadcrumb nor a control was hit, so the result is None.
            return result;
        }

        internal virtual void OnDragOver( Point clientPos, Point storyboardClientPos, Control control, DragDropEffects allowEffect, ref StoryboardDropPosition dropPosition ) {
            // provide auto scroll when move close to the boundary
            AutoScroll( clientPos );

            if ( allowEffect == DragDropEffects.None ) {
                return;
            }

            // If hover on a storyboard, further determine: 
            // Over the middle, show hover, otherwise draw the drop indicator.
            if ( control is StoryboardSequenceEntryControl ) {
                // Only storyboard entries accept a drop In, and only over their middle half. With
                // Left 0 and Width 80 that is 20 < X < 60. Outside that band they fall through to
                // Before/After like snapshots.
                if ( storyboardClientPos.X > ( control.Extents.Left + control.Extents.Width / 4 ) ) {
                    if ( storyboardClientPos.X < ( control.Extents.Left + control.Extents.Width * 3 / 4 ) ) {
                        dropPosition = StoryboardDropPosition.In;
                        ShowDropIndicator = false;
                        return; // this is in middle area, so no need to show drop indictor.
                    }
                }
            }

            // control must be non-null whenever allowEffect is not None.
            int threshold = control.Extents.Location.X + control.Extents.Width / 2;

            // An incoming Before keeps Before whatever X is. Otherwise the left half of the
            // control means Before and the right half means After. With Left 0 and Width 80 the
            // split is at 40.
            if ( storyboardClientPos.X < threshold || dropPosition == StoryboardDropPosition.Before ) {
                // show the bar on the left
                Point origDropIndicatorLocation = new Point( control.Extents.Left - 4
                                                       , control.Extents.Top - 4 );
                // put indicator on drag location
                dropPosition = StoryboardDropPosition.Before;
                // The net offset places the bar 9 px left of the control and 2 px above its top.
                DropIndicator.SetLocation( new Point( origDropIndicatorLocation.X - 5
                                                       , origDropIndicatorLocation.Y + 2 ) );
                ShowDropIndicator = true;
                return;
            } else {
                // show the bar on the right
                Point origDropIndicatorLocation = new Point( control.Extents.Right
                                       , control.Extents.Top - 4 );
                // put indicator on drag location
                dropPosition = StoryboardDropPosition.After;

                // The net offset places the bar 5 px left of the right edge and 2 px above the
                // top.
                DropIndicator.SetLocation( new Point( origDropIndicatorLocation.X - 5
                                                       , origDropIndicatorLocation.Y + 2 ) );
                ShowDropIndicator = true;
                return;
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// handle the event when the sequence entry is updated
        /// </summary>
        /// <param name="context">contextual information</param>
        protected virtual void mSequenceEvents_OnSequenceEntryUpdated( SequenceEventContext context ) {
            foreach ( SequenceEntryControl control in SequenceEntryControls ) {
                if ( context.SequenceEntry == control.SequenceEntry ) {
                    control.Update();
                }
            }
        }

        /// <summary>
        /// handle the event when the sequence entry is removed
        /// </summary>
        /// <param name="context">contextual information</param>
        protected virtual void mSequenceEvents_OnSequenceEntryRemoved( SequenceEventContext context ) {

            // Acts only after the removal and only for this view's document. Only the first
            // control showing the entry is removed.
            if ( context.Timing == EventContextTiming.After && context.SequenceEntry != null && context.Document == HeadsUpDisplay.Document ) {
                // remove the control of the removed sequenceEntry and lay out again
                SequenceEntryControl control = null;
                foreach ( SequenceEntryControl tempControl in SequenceEntryControls ) {
                    if ( tempControl.SequenceEntry == context.SequenceEntry ) {
                        control = tempControl;
                        break;
                    }
                }

                if ( control != null ) {
                    SequenceEntryControls.Remove( control );
                    // Lays out again only when a control was actually removed.
                    PerformLayout(); 
                }
            }
        }

        /// <summary>
        /// handle the event when the sequence entry is added
        /// </summary>
        /// <param name="context">contextual information</param>
        protected virtual void mSequenceEvents_OnSequenceEntryAdded( SequenceEventContext context ) {
        }

        protected virtual void snapshotEvents_OnSnapshotActivated( SnapshotEventContext context ) {

        }

        protected virtual void snapshotEvents_OnSnapshotDeactivated( SnapshotEventContext context ) {

        }

        protected virtual void storyboardEvents_OnStoryboardDeactivated( StoryboardEventContext context ) {
           
        }

        // when a new sb is activated, view needs to gain refresh.
        protected virtual void storyboardEvents_OnStoryboardActivated( StoryboardEventContext context ) {

            // Reacts only after activation and only for this view's document; activations in other
            // documents leave this view alone.
            if ( context.Timing == EventContextTiming.After && context.Storyboard != null && context.Document == this.HeadsUpDisplay.Document ) {
                // Activate the view
                ActivateView();
            }
        }

        /// <summary>
        /// Handle the event when the selection set member is unselected
        /// </summary>
        /// <param name="context">the contextural information of the event</param>
        protected virtual void selectionEvents_OnSelectionEventUnSelect( SelectionEventContext context ) {
            // unselect the stroyboard if the selection set is the selection set to Storyboard
            if ( context.SelectionSet is StoryboardSelectionSet && context.Selection.PathedObject != null
                           && context.Selection.PathedObject.Object is SequenceEntry && context.Sender == this.HeadsUpDisplay.Document ) {
                foreach ( SequenceEntryControl control in SequenceEntryControls ) {
                    SequenceEntry selectedEntry = context.Selection.PathedObject.Object as SequenceEntry;
                    if ( selectedEntry == control.SequenceEntry ) {
                        control.Selected = false;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Handle the event when the seelction set member is selected.
        /// </summary>
        /// <param name="context">the contextural information of the event</param>
        protected virtual void selectionEvents_OnSelectionEventSelect( SelectionEventContext context ) {
            // select the stroyboard if the selection set is the selection set to Storyboard
            if ( context.SelectionSet is StoryboardSelectionSet && context.Selection.PathedObject != null
                && context.Selection.PathedObject.Object is SequenceEntry && context.Sender == this.HeadsUpDisplay.Document ) {
                foreach ( SequenceEntryControl control in SequenceEntryControls ) {
                    SequenceEntry selectedEntry = context.Selection.PathedObject.Object as SequenceEntry;
                    if ( selectedEntry == control.SequenceEntry ) {
                        control.Selected = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Handles the Mouse Wheel Event
        /// scroll when mouse wheel
        /// </summary>
        /// <param name="context">the contextual information</param>
        [EventHandlerPriority( 192 )]
        protected virtual void MouseEvents_OnMouseEventWheel( MouseEventContext context ) {

            Novastar.PlugIns.StoryboardEditor.HUDs.StoryboardEditor storyboardEditor = HeadsUpDisplay.Window.HeadsUpDisplays.ActiveHeadsUpDisplay as Novastar.PlugIns.StoryboardEditor.HUDs.StoryboardEditor;

            if ( storyboardEditor != null && storyboardEditor.ActiveView == this ) {
                if ( mShowHScrollbar ) {
                    // Delta comes in multiples of 120 per wheel notch and is negated, so turning
                    // the wheel forward scrolls left. One notch forward with 3 lines gives -120 *
                    // 3 / 120 = -3 units. Multiplying before dividing keeps small deltas from
                    // high-resolution wheels: 40 * 3 / 120 = 1, while dividing first would give 0.
                    mHorizontalScrollbar.UnitScroll( -context.MouseEventArgs.Delta * SystemInformation.MouseWheelScrollLines / 120 );
                }

                // avoid giving the same event to ModelHudView
                context.Handled = true;
            }
        }


        private void documentEvents_OnDocumentEventClosed( DocumentEventContext context ) {
            // Unsubscribes only after the close and only for this view's own document.
            if ( context.Timing == EventContextTiming.After && this.HeadsUpDisplay.Document == context.Document ) {
                Unadvice();
            }
        }

        #endregion

        #region Private members
        /// <summary>
        /// connect the events
        /// </summary>
        private void Advice() {

            // sequenceEntry events
            SequenceEvents sequenceEvents = HeadsUpDisplay.Application.EventManager.SequenceEvents;
            sequenceEvents.OnSequenceEntryAdded += new SequenceEventHandler( mSequenceEvents_OnSequenceEntryAdded );
            sequenceEvents.OnSequenceEntryRemoved += new SequenceEventHandler( mSequenceEvents_OnSequenceEntryRemoved );
            sequenceEvents.OnSequenceEntryUpdated += new SequenceEventHandler( mSequenceEvents_OnSequenceEntryUpdated );

            // SnapshotEvents
            SnapshotEvents snaphsotEvents = Application.ApplicationInstance.EventManager.SnapshotEvents;
            snaphsotEvents.OnSnapshotActivated += new SnapshotConfigurationEventHandler( snapshotEvents_OnSnapshotActivated );
            snaphsotEvents.OnSnapshotDeactivated += new SnapshotConfigurationEventHandler( snapshotEvents_OnSnapshotDeactivated );

            // SelectionEvents
            SelectionEvents selectionEvents = Application.ApplicationInstance.EventManager.SelectionEvents;
            selectionEvents.OnSelectionEventSelect += new SelectionEventContextHandler( selectionEvents_OnSelectionEventSelect );
            selectionEvents.OnSelectionEventUnSelect += new SelectionEventContextHandler( selectionEvents_OnSelectionEventUnSelect );
            
            // StoryboardEvents
            StoryboardEvents storyboardEvents = Application.ApplicationInstance.EventManager.StoryboardEvents;
            storyboardEvents.OnStoryboardActivated += new StoryboardEventHandler( storyboardEvents_OnStoryboardActivated );
            storyboardEvents.OnStoryboardDeactivated += new StoryboardEventHandler( storyboardEvents_OnStoryboardDeactivated );

            // MouseEvents
            MouseEvents mouseEvents = this.HeadsUpDisplay.Application.EventManager.MouseEvents;
            mouseEvents.OnMouseEventWheel += new MouseEventContextHandler( MouseEvents_OnMouseEventWheel );

            // DocumentEvents
            DocumentEvents docEvents = this.HeadsUpDisplay.Application.EventManager.DocumentEvents;
            docEvents.OnDocumentEventClosed += new DocumentEventContextHandler( documentEvents_OnDocumentEventClosed );
      
       
        }

        /// <summary>
        /// unadvice the events
        /// </summary>
        private void Unadvice() {
            // sequenceEntry events
            SequenceEvents sequenceEvents = HeadsUpDisplay.Application.EventManager.SequenceEvents;
            // A new delegate for the same target and method compares equal, so -= removes the
            // handler added in Advice.
            sequenceEvents.OnSequenceEntryAdded -= new SequenceEventHandler( mSequenceEvents_OnSequenceEntryAdded );
            sequenceEvents.OnSequenceEntryRemoved -= new SequenceEventHandler( mSequenceEvents_OnSequenceEntryRemoved );
            sequenceEvents.OnSequenceEntryUpdated -= new SequenceEventHandler( mSequenceEvents_OnSequenceEntryUpdated );

            // SnapshotEvents
            SnapshotEvents snaphsotEvents = Application.ApplicationInstance.EventManager.SnapshotEvents;
            snaphsotEvents.OnSnapshotActivated -= new SnapshotConfigurationEventHandler( snapshotEvents_OnSnapshotActivated );
            snaphsotEvents.OnSnapshotDeactivated -= new SnapshotConfigurationEventHandler( snapshotEvents_OnSnapshotDeactivated );
        
            // SelectionEvents
            SelectionEvents selectionEvents = Application.ApplicationInstance.EventManager.SelectionEvents;
            selectionEvents.OnSelectionEventSelect -= new SelectionEventContextHandler( selectionEvents_OnSelectionEventSelect );
            selectionEvents.OnSelectionEventUnSelect -= new SelectionEventContextHandler( selectionEvents_OnSelectionEventUnSelect );

            // StoryboardEvents
            StoryboardEvents storyboardEvents = Application.ApplicationInstance.EventManager.StoryboardEvents;
            storyboardEvents.OnStoryboardActivated -= new StoryboardEventHandler( storyboardEvents_OnStoryboardActivated );
            storyboardEvents.OnStoryboardDeactivated -= new StoryboardEventHandler( storyboardEvents_OnStoryboardDeactivated );

            // MouseEvents
            MouseEvents mouseEvents = this.HeadsUpDisplay.Application.EventManager.MouseEvents;
            mouseEvents.OnMouseEventWheel -= new MouseEventContextHandler( MouseEvents_OnMouseEventWheel );

            // DocumentEvents
            DocumentEvents docEvents = this.HeadsUpDisplay.Application.EventManager.DocumentEvents;
            docEvents.OnDocumentEventClosed -= new DocumentEventContextHandler( documentEvents_OnDocumentEventClosed );

            // The scroll bar's own subscriptions are released along with the view's.
            mHorizontalScrollbar.UnAdvise();
        }

        private Rectangle CalculateHorizontalBarExtents() {
            Point location = new Point( Extents.Left, Extents.Bottom );

            // Puts the bar at the bottom, inset by the left padding. With Bottom 100 and a bar
            // height of 10, Y is 100 - (10 + 2 + 2) = 86. It uses the bar's current height, so
            // that height must already be set.
            location.Offset( PADDING.Left, -( HorizontalScrollBar.Extents.Height + PADDING.Bottom + 2 ) );
            return new Rectangle( location, new Size( MaxAllowableBounds.Width, HorizontalScrollBar.Extents.Height ) );
        }

        protected bool IsVisible( Rectangle extents ) {
            Rectangle area = MaxAllowableBounds;
            // An extents that only touches the edge gives a zero-width intersection away from the
            // origin. That intersection is not IsEmpty, so the extents counts as visible.
            area.Intersect( extents );
            return !area.IsEmpty;
        }

        protected bool IsPartiallyVisible( Rectangle extents ) {
            Rectangle area = MaxAllowableBounds;
            area.Intersect( extents );
            // Also true when the extents lie wholly outside, since the empty intersection differs
            // in size, unless the extents itself has zero size.
            return area.Size != extents.Size;
        }


        /// <summary>
        /// Maps nearness to an edge into signed scroll units. With d = Right - X, d of 40 gives 1,
        /// 10 gives 4 and 1 gives 40; at or past the edge it is 40. Integer division makes every d
        /// from 21 to 40 give 1. On the left the units are negative: X = Left + 10 gives -4, and X
        /// at or left of Left gives -40. The sign tests keep the divisor from ever being zero. The
        /// right edge is tested first, so where both zones overlap it wins.
        /// </summary>
        protected void AutoScroll( Point clientPos ) {
            // the value is the scroll Units
            int scrollFactor = 0;

            // when mouse is within the limited distance(40 pixels) from the scroll bar, the scroll will trigger
            // right boundary of the max content bounds is the detector for the scroll
            if ( MaxAllowableBounds.Right - clientPos.X <= 40 ) {
                // the smaller the distance, the bigger the scroll units.
                scrollFactor = MaxAllowableBounds.Right - clientPos.X > 0 ? 40 / ( MaxAllowableBounds.Right - clientPos.X ) : 40;

            } else if ( MaxAllowableBounds.Left - clientPos.X >= -40 ) {
                // the smaller the distance, the bigger the scroll units.
                scrollFactor = MaxAllowableBounds.Left - clientPos.X < 0 ? 40 / ( MaxAllowableBounds.Left - clientPos.X ) : -40;
            }


            if ( scrollFactor != 0 ) {
                // scroll the scroll Bar
                this.HorizontalScrollBar.Scroll( scrollFactor );
            }
        }
        #endregion
    }
}
