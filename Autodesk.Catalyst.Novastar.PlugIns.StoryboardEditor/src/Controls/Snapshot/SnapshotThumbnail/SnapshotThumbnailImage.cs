/*
 * Overlay control that draws a snapshot's thumbnail bitmap centred within its extents, on top of
 * frame images that show whether the owning sequence entry control is selected. Each Draw reruns
 * PerformLayout. Layout rebuilds the sprite only when the snapshot's bitmap object changes,
 * recentres it, chooses the frame images and refreshes the tooltip from the entry title and the
 * snapshot description. The thumbnail is then drawn at half opacity when the snapshot is dirty,
 * and opaque otherwise. Mouse input is forwarded to the owning entry control: left click selects
 * it, double click selects it and runs the activate-snapshot command, and releasing the right
 * button opens its context menu. The control itself reports that it cannot be selected.
 */
using System.Drawing;
using System.Windows.Forms;
using DrawingImaging = System.Drawing.Imaging;

using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Commands;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Storyboard;
using Autodesk.Catalyst.Components.Controls.Objects;
using Color = System.Drawing.Color;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.ScopeEditManager;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Snapshot.SnapshotThumbnail;


namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Snapshot.SnapshotThumbnail
{
    public class SnapshotThumbnailImage : Autodesk.Catalyst.Components.OverlayControls.Controls.Control
    {
        #region Instance Varaibles

        /// <summary>
        /// Stays null until a non-null bitmap has been laid out; while it is null, Draw draws only
        /// the frame.
        /// </summary>
        private ImageSprite mThumbnailSprite;
        private SnapshotSequenceEntryControl mSnapshotSequenceEntryControl;
        /// <summary>
        /// A single tooltip, registered once in the constructor; SetTooltip updates it in place.
        /// </summary>
        private FullToolTip mTooltip;
        #endregion // Instance Variables

        public SnapshotThumbnailImage(HeadsUpDisplay headsUpDisplay, SnapshotThumbnail snapshotThumbnail)
            : base(headsUpDisplay)
        {
            mSnapshotSequenceEntryControl = snapshotThumbnail;
            // Starts with the unselected frame images until the first layout checks the selection
            // state.
            this.SetImages(Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn.Statics.SnapshotTVImageNormalHighlighted,
                            Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn.Statics.SnapshotTVImageNormal);
            mTooltip = new FullToolTip();
            this.ToolTips.Add(mTooltip);
            this.SetTooltip();
        }

        #region Layout
        public void PerformLayout()
        {
            Bitmap bitmap = mSnapshotSequenceEntryControl.Snapshot.Thumbnail;
            if (bitmap != null)
            {
                // Compared by reference, so a new Bitmap object from the snapshot creates a new
                // sprite, while the same bitmap instance keeps the cached one.
                if (mThumbnailSprite == null || mThumbnailSprite.Texture.Bitmap != bitmap)
                {
                    mThumbnailSprite = new ImageSprite(GlobalStorageProvider.Instance, bitmap);
                }

                if (mThumbnailSprite != null)
                {
                    // Centres the bitmap with integer division. Example: extents 100x80 at (10,20)
                    // and a 60x40 bitmap give a sprite at (30,40). A bitmap larger than the
                    // extents gets a negative offset and overhangs on both sides.
                    mThumbnailSprite.Extents = new System.Drawing.Rectangle(this.Extents.X + (this.Extents.Width - bitmap.Width) / 2, this.Extents.Y + (this.Extents.Height - bitmap.Height) / 2, bitmap.Width, bitmap.Height);
                }
            }
            #region Apply Correct Selection States
            // The image pair is passed in the same order as in the constructor, highlighted image
            // first.
            if (mSnapshotSequenceEntryControl.Selected)
            {
                this.SetImages(Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn.Statics.SnapshotTVImageSelectedHighlighted,
                        Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn.Statics.SnapshotTVImageSelected);
            }
            else
            {
                this.SetImages(Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn.Statics.SnapshotTVImageNormalHighlighted,
                       Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn.Statics.SnapshotTVImageNormal);
            }

            #endregion
            // Refreshed on every layout, so a changed title or description appears without
            // rebuilding the tooltip.
            this.SetTooltip();

        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the <see cref="SnapshotSequenceEntryControl"/> that contains this control.
        /// </summary>
        public SnapshotSequenceEntryControl SnapshotSequenceEntryControl
        {
            get { return mSnapshotSequenceEntryControl; }
        }

        /// <summary>
        /// Returns false; selection is handled by the containing snapshot control.
        /// </summary>
        public override bool IsSelectable
        {
            get { return false; }
        }
        #endregion // Properties
        #region Methods

        /// <summary>
        /// Draws the overlay control as needed.
        /// </summary>
        /// <param name="context"></param>
        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            // Only model draw contexts are handled; for any other context nothing is drawn, not
            // even the base frame.
            ModelHeadsUpDisplayDrawContext modelContext = context as ModelHeadsUpDisplayDrawContext;

            if (modelContext != null)
            {
                // Layout runs before base.Draw so the frame images picked for the selection state
                // are current when drawn.
                this.PerformLayout();
                base.Draw(context);

                if (mThumbnailSprite != null)
                {
                    bool isDirty = false;
                    SnapshotSequenceEntry sss = null;
                    // Entries that are not SnapshotSequenceEntry count as clean and are drawn
                    // fully opaque.
                    sss = mSnapshotSequenceEntryControl.SequenceEntry as SnapshotSequenceEntry;

                    isDirty = false;
                    if (sss != null)
                        isDirty = sss.Snapshot.Dirty;

                    if (isDirty)
                    {
                        // Exactly one opacity attribute is pushed on either branch, which balances
                        // the single PopAttribute after the sprite is drawn.
                        modelContext.PushAttribute(new OpacityAttribute(0.5f, OpacityBlendingMode.AttributeOverride));
                    }
                    else
                    {
                        modelContext.PushAttribute(OpacityAttribute.AbsoluteOpaque);
                    }

                    modelContext.Draw(mThumbnailSprite);

                    modelContext.PopAttribute();
                }

            }

        }

        /// <summary>
        /// Called when the mouse begins to hover over the control.
        /// </summary>
        public override void OnHighlightBegin(PathedObject pathToObject)
        {
            base.OnHighlightBegin(pathToObject);
       }


        /// <summary>
        /// Selects the snapshot entry when it is clicked with the left mouse button.
        /// </summary>
        /// <param name="context"></param>
        public override void OnMouseEventClick(MouseEventContext context)
        {

            // Other buttons are ignored, and the base click handler is not called.
            if (context.MouseEventArgs.Button == System.Windows.Forms.MouseButtons.Left)
            {
                this.mSnapshotSequenceEntryControl.Select();

            }
        }

        public override void OnMouseEventDoubleClick(MouseEventContext context)
        {
            // The entry is selected before the command runs. The command is looked up by its
            // identifier and skipped if the lookup returns null.
            this.mSnapshotSequenceEntryControl.Select();

            Command activeSnapshotCommand = this.HeadsUpDisplay.Application.CommandManager.Commands[PlugIn.Globals.ActivateSnapshotCommand];
            if (activeSnapshotCommand != null)
            {
                activeSnapshotCommand.Execute();

            }
        }

        /// <summary>
        /// Shows the context menu when the right mouse button is released, selecting the entry first.
        /// </summary>
        /// <param name="context"></param>
        public override void OnMouseEventUp(MouseEventContext context)
        {
            // The base handler runs for every button before the right-button handling.
            base.OnMouseEventUp(context);

            if (context.MouseEventArgs.Button == System.Windows.Forms.MouseButtons.Right)
            {
                // An entry that is already selected is not selected again, leaving the existing
                // selection as it is before the menu opens.
                if (!mSnapshotSequenceEntryControl.Selected)
                {
                    mSnapshotSequenceEntryControl.Select();
                }
                SnapshotSequenceEntryControl.ShowContextMenu();


            }
        }


        #endregion // Methods

        //Sets the tooltip of a snapshot sequence entry using the title and description
        private void SetTooltip()
        {
            // Entries that are not snapshot entries leave the tooltip's previous title and content
            // unchanged.
            SnapshotSequenceEntry sse = mSnapshotSequenceEntryControl.SequenceEntry as SnapshotSequenceEntry;
            if (sse == null)
                return;

            mTooltip.Title = sse.Title;
            mTooltip.Content = mSnapshotSequenceEntryControl.Snapshot.Description;


        }

    }
}
