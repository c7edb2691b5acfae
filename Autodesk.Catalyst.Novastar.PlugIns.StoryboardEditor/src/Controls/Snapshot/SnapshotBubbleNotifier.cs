using System;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Views;
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Snapshot
{
    /// <summary>
    /// The comic style bubble that is used to show messages when snapshots are out of date for instance
    /// </summary>
    public class SnapshotBubbleNotifier : Control
    {        
        //Bubble knockout
        private ImageSprite mBubbleKnockout;
      
        //For update snapshot
        private ClickButton mNotifierForRefresh;
        //For pin snapshot
        private ImageSprite mNotifierForPin;
        // The snapopt sequence entry control.
        private SnapshotSequenceEntryControl mSnapshotSequenceEntryControl;

        /// <summary>
        /// Initializes a new instance of the <see cref="SnapshotBubbleNotifier"/> class.
        /// </summary>
        /// <param name="headsUpDisplay">The heads up display.</param>
        public SnapshotBubbleNotifier(HeadsUpDisplay headsUpDisplay, SnapshotSequenceEntryControl snapshotThumbnail) : base(headsUpDisplay)
        {
            // The owner supplies both the Snapshot refreshed by the button and the selection state
            // that picks the bubble image.
            mSnapshotSequenceEntryControl = snapshotThumbnail; 

            //create bubble knockout
            mBubbleKnockout = new ImageSprite(GlobalStorageProvider.Instance, PlugIn.Statics.BubbleKnockoutForBubbleNotify);

            //set images for subImage modifiable elements of notifier
            mNotifierForPin = new ImageSprite(GlobalStorageProvider.Instance, PlugIn.Statics.NotifierForPinForBubbleNotify);
            // Refresh is a ClickButton so it can take clicks. The pin is a plain sprite and is
            // never hit-tested.
            mNotifierForRefresh = new ClickButton(headsUpDisplay);
            // The same image is used for both states, so the refresh button does not change on
            // hover.
            mNotifierForRefresh.SetImages(PlugIn.Statics.NotifierForRefreshForBubbleNotify,
                                          PlugIn.Statics.NotifierForRefreshForBubbleNotify);
            //Adv to events
            mNotifierForRefresh.OnButtonClick += new ClickButton.ClickEventHandler(mNotifierForRefresh_OnButtonClick);
        }      
        private void mNotifierForRefresh_OnButtonClick(object sender, EventArgs e)
        {
            mSnapshotSequenceEntryControl.Snapshot.UpdateThumbnail(false);
        }

        /// <summary>
        /// Performs the layout.
        /// </summary>
        public void PerformLayout()
        {
            if (mBubbleKnockout != null)
            {
                //match to control
                mBubbleKnockout.Extents = new System.Drawing.Rectangle(Extents.Location.X, Extents.Location.Y, Extents.Width, Extents.Height);
                if (mNotifierForRefresh != null)
                {
                    // Each icon is offset by a quarter of its own size from the top-left. A 16×16
                    // icon in a control at (100,50) lands at (104,54). The existing extents are
                    // reused, so the size must already be set before layout.
                    mNotifierForRefresh.Extents = new System.Drawing.Rectangle(Extents.Location.X + mNotifierForRefresh.Extents.Width/4, Extents.Location.Y + mNotifierForRefresh.Extents.Height/4,
                        mNotifierForRefresh.Extents.Width, mNotifierForRefresh.Extents.Height);
                }
                if (mNotifierForPin != null)
                {                    
                    //pin draw at middle of map bubbleknockout
                    mNotifierForPin.Extents = new System.Drawing.Rectangle(Extents.Location.X + mNotifierForPin.Extents.Width / 4, 
                        Extents.Location.Y + mNotifierForPin.Extents.Height / 4, 
                        mNotifierForPin.Extents.Width, mNotifierForPin.Extents.Height);
                } 
                             
                //push bubble notifier image
                if (mSnapshotSequenceEntryControl.Selected)
                {
                    // The bubble image follows the owner's selection, with the same image for both
                    // states.
                    SetImages(PlugIn.Statics.BubbleSelectedForBubbleNotify, PlugIn.Statics.BubbleSelectedForBubbleNotify);
                }
                else
                {
                    SetImages(PlugIn.Statics.BubbleNormalForBubbleNotify, PlugIn.Statics.BubbleNormalForBubbleNotify);
                }                            
            }
        }

        public override bool IsSelectable
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Quickly draws the control fades etc
        /// </summary>
        /// <param name="context">The context the controls are to be drawn in</param>
        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            ModelHeadsUpDisplayDrawContext modelContext = context as ModelHeadsUpDisplayDrawContext;
            if (modelContext != null)
            {
                // Layout runs on every draw so positions track the owner's current extents.
                PerformLayout();

                if (mBubbleKnockout != null)
                {
                    // Only snapshot entries under the storyboard editor HUD with an active view
                    // get a bubble.
                    SnapshotSequenceEntry snapshotSeqEntry = mSnapshotSequenceEntryControl.SequenceEntry as SnapshotSequenceEntry;

                    if (snapshotSeqEntry != null)
                    {
                        // Hearing our HUD is messy, let keep it non-messy though
                        Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs.StoryboardEditor hud = this.HeadsUpDisplay as Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs.StoryboardEditor;

                        if (hud != null)
                        {
                            // Grab the view, messier still
                            Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Views.StoryboardView view = hud.ActiveView;

                            // We can only draw if we know the view

                            if (view != null)
                            {
                                // Need the view to know what images to draw
                                if (view is Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Views.StoryboardThumbnailView || view is Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Views.StoryboardDetailView)
                                {
                                    // should show the bubble notifier?
                                    if (snapshotSeqEntry.Snapshot.Pin || snapshotSeqEntry.Snapshot.Dirty)
                                    {
                                        // Turn opaque on
                                        modelContext.PushAttribute(OpacityAttribute.AbsoluteOpaque);

                                        // In thumbnail and detail views no bubble background or
                                        // knockout is drawn. Pin wins over dirty, so at most one
                                        // icon shows.
                                        if (snapshotSeqEntry.Snapshot.Pin)
                                        {
                                            modelContext.Draw(mNotifierForPin);
                                        }
                                        else if (snapshotSeqEntry.Snapshot.Dirty)
                                        {
                                            // Only the refresh button gets a hit-test scope, so
                                            // only it responds to clicks.
                                            modelContext.PushHitTestItem(mNotifierForRefresh);
                                            mNotifierForRefresh.Draw(modelContext);
                                            modelContext.PopHitTestItem();
                                        }

                                        // Restore opacity
                                        modelContext.PopAttribute();
                                    }
                                }
                                else if (view is Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Views.StoryboardActionView)
                                {
                                    // should show the bubble notifier?
                                    if (snapshotSeqEntry.ActionsDirty)
                                    {
                                        //Create bubble knockout
                                        modelContext.PushAttribute(KnockOutAttribute.Default);
                                        // Order matters: the knockout clears the area first, then
                                        // the bubble image draws over it, then the refresh button
                                        // draws opaque on top. Each push is popped before the next
                                        // step.
                                        modelContext.Draw(mBubbleKnockout);
                                        modelContext.PopAttribute();

                                        //Push bubble notifier image
                                        base.Draw(context);

                                        //Push sub image of bubble notifier
                                        modelContext.PushAttribute(OpacityAttribute.AbsoluteOpaque);
                                        modelContext.PushHitTestItem(mNotifierForRefresh);
                                        mNotifierForRefresh.Draw(modelContext);
                                        modelContext.PopHitTestItem();
                                        modelContext.PopAttribute();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
