/*
 * Draws one snapshot as a thumbnail-view entry built from child controls: an image with a caption
 * below it, a key-frame or scope-edit indicator in the top-left corner, and a bubble notifier at
 * the top-right. Every model-context Draw lays the children out from the current extents and then
 * draws them in order, so later children paint over earlier ones. The image and caption are drawn
 * inside optional opacity attributes, one for an active child and one for an entry cut to the
 * clipboard, and each is registered as its own hit-test item. The control's size is fixed by the
 * image and caption bitmaps.
 */
using System.Drawing;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Sprite = Autodesk.Catalyst.Components.OverlayControls.Controls.Control;
using SnapshotSequenceEntry = Autodesk.Catalyst.Components.Framework.Objects.SnapshotSequenceEntry;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Snapshot.SnapshotThumbnail
{
    public class SnapshotThumbnail : SnapshotSequenceEntryControl
    {
        #region Class Properties

        /// <summary>
        /// Drawn only while the entry is activated.
        /// </summary>
        private KeyFrameThumbnail mKeyFrameIndicatorThumbnail;

        protected SnapshotThumbnailImage mSnapshotThumbnailImage;

        // +ScopeEdit[4171022]
        protected KeyFrameThumbnail mScopeEditIndicatorThumbnail;
        // -ScopeEdit[4171022]

        protected SnapshotThumbnailText mSnapshotThumbnailText;

        protected SnapshotBubbleNotifier mSnapshotThumbnailBubbleNotifier;

        #endregion

        #region Constructors

        public SnapshotThumbnail(HeadsUpDisplay headsUpDisplay, SnapshotSequenceEntry snapshotSequenceEntry)
            : base(headsUpDisplay, snapshotSequenceEntry)
        {
            // Both indicators are the same control type; the scope-edit one swaps its image
            // straight after creation.
            mKeyFrameIndicatorThumbnail = new KeyFrameThumbnail(HeadsUpDisplay);
            // +ScopeEdit[4171022]
            mScopeEditIndicatorThumbnail = new KeyFrameThumbnail(HeadsUpDisplay);
            mScopeEditIndicatorThumbnail.resetImages(PlugIn.Statics.ScopeEditKeyframeForThumbnailView);
            // -ScopeEdit[4171022]

            mSnapshotThumbnailImage = new SnapshotThumbnailImage(headsUpDisplay, this);
            mSnapshotThumbnailText = new SnapshotThumbnailText(headsUpDisplay, this);
            mSnapshotThumbnailBubbleNotifier = new SnapshotBubbleNotifier(headsUpDisplay, this);
        }

        #endregion

        protected override Size Size
        {
            get
            {
                // Uses the width of the image bitmap and the height of the image and name bitmaps
                // added together. For example, a 100×75 image with a 20-pixel-high name gives
                // 100×95.
                return DEFAULT_SNAPSHOTTHUMBNAIL_SIZE;
            }
        }

        /// <summary>
        /// The image sits at the top-left corner and the caption directly below it at the same
        /// width; both indicators share the top-left corner. The notifier is right-aligned at the
        /// top: with extents at X = 0, width 100 and a 16-pixel-wide notifier, it goes to X = 84.
        /// </summary>
        public override void PerformLayout()
        {
            base.PerformLayout();

            mSnapshotThumbnailImage.SetLocation(Extents.Location);
            mSnapshotThumbnailText.SetLocation(new Point(Extents.Location.X,
                mSnapshotThumbnailImage.Extents.Location.Y + mSnapshotThumbnailImage.Extents.Height));
            mSnapshotThumbnailText.SetWidth(mSnapshotThumbnailImage.Extents.Width);

            mKeyFrameIndicatorThumbnail.SetLocation(Extents.Location);

            // +ScopeEdit[4171022]
            mScopeEditIndicatorThumbnail.SetLocation(Extents.Location);
            // -ScopeEdit[4171022]

            mSnapshotThumbnailBubbleNotifier.SetLocation(new Point(Extents.Location.X + Extents.Width - mSnapshotThumbnailBubbleNotifier.Extents.Width,
                Extents.Location.Y));
        }

        #region HeadsUpDisplayItem

        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            // The base draw comes first, so the children paint over it.
            base.Draw(context);

            ModelHeadsUpDisplayDrawContext drawContext = context as ModelHeadsUpDisplayDrawContext;

            if (drawContext != null)
            {
                PerformLayout();

                HeadsUpDisplayItem[] children = new HeadsUpDisplayItem[2] {
                    mSnapshotThumbnailImage,
                    mSnapshotThumbnailText };

                // The attribute is popped later only if this call actually pushed one, which keeps
                // the attribute stack balanced.
                bool pushedOpaque =
                    drawContext.PushOpaqueIfChildActive(children);

                // +Enhancement 21,870 Cut and paste [2643]
                if (HeadsUpDisplay.Application.Clipboard.IsCut &&
                    HeadsUpDisplay.Application.Clipboard.Contains(SequenceEntry))
                {
                    // An entry cut to the clipboard draws its image and caption at 0.01 opacity in
                    // the cut texture mode; the same test further down pops the attribute again.
                    drawContext.PushAttribute(
                        new OpacityAttribute(
                            0.01f,
                            OpacityAttribute.CUT_TEXTURE_MODE));
                }
                // -Enhancement 21,870

                drawContext.PushHitTestItem(mSnapshotThumbnailImage);
                // Each child is drawn between its own hit-test push and pop, so hits on it resolve
                // to that child.
                mSnapshotThumbnailImage.Draw(drawContext);
                drawContext.PopHitTestItem();

                drawContext.PushHitTestItem(mSnapshotThumbnailText);
                mSnapshotThumbnailText.Draw(drawContext);
                drawContext.PopHitTestItem();

                if (pushedOpaque)
                {
                    drawContext.PopAttribute();
                }

                // +Enhancement 21,870 Cut and paste [2643]
                if (HeadsUpDisplay.Application.Clipboard.IsCut &&
                    HeadsUpDisplay.Application.Clipboard.Contains(SequenceEntry))
                {
                    // The indicators and the notifier are drawn after these pops, so neither the
                    // active-child nor the cut opacity applies to them.
                    drawContext.PopAttribute();
                }
                // -Enhancement 21,870

                if (Activated)
                    mKeyFrameIndicatorThumbnail.Draw(context);

                // +ScopeEdit[4171022]
                else
                {
                    SnapshotSequenceEntry snapshotSequenceEntry =
                        SequenceEntry as SnapshotSequenceEntry;

                    if (snapshotSequenceEntry != null &&
                        ScopeEditManager.ScopeEditManager.Instance != null &&
                        ScopeEditManager.ScopeEditManager.Instance.IsShowScopeEditIndicator(snapshotSequenceEntry))
                    {
                        // The scope-edit indicator needs a snapshot entry, an existing manager
                        // instance and that manager's approval. It is never drawn together with
                        // the key-frame indicator.
                        mScopeEditIndicatorThumbnail.Draw(context);
                    }
                }
                // -ScopeEdit[4171022]

                mSnapshotThumbnailBubbleNotifier.Draw(drawContext);
            }
        }

        #endregion HeadsUpDisplayItem

        // Class members
        public static Size DEFAULT_SNAPSHOTTHUMBNAIL_SIZE = new Size(
            PlugIn.Statics.SnapshotTVImageNormal.Width,
            PlugIn.Statics.SnapshotTVImageNormal.Height +
                PlugIn.Statics.SnapshotTVNameNormal.Height);
    }
}
