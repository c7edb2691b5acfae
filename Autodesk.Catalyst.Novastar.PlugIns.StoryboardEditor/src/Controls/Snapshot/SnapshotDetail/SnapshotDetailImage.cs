/*
 * Draws the image part of a snapshot's detail view: a selection-dependent background with the
 * snapshot's thumbnail centred on it, plus a tooltip showing the entry's title and the snapshot's
 * description. Layout runs at the start of every model-context Draw; it rebuilds the thumbnail
 * sprite only when the thumbnail bitmap changes and refreshes the background images and tooltip
 * text each time. A dirty snapshot's thumbnail is drawn with a faint dirty-texture opacity
 * attribute. Mouse input is forwarded to the owning entry control: a left click selects it, a
 * double click selects it and runs the activate-snapshot command, and a right mouse-up selects it
 * and opens its context menu.
 */
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Commands;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Control = Autodesk.Catalyst.Components.OverlayControls.Controls.Control;
using SnapshotSequenceEntry = Autodesk.Catalyst.Components.Framework.Objects.SnapshotSequenceEntry;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Snapshot.SnapshotDetail
{
    public class SnapshotDetailImage : Control
    {
        #region Constructors

        public SnapshotDetailImage(HeadsUpDisplay headsUpDisplay, SnapshotDetail snapshotDetail)
            : base(headsUpDisplay)
        {
            // The detail control is stored as a SnapshotSequenceEntryControl, and every selection,
            // snapshot and menu call goes through it.
            mSnapshotSequenceEntryControl = snapshotDetail;

            SetImages(
                Statics.SnapshotDVImageNormalHighlighted,
                Statics.SnapshotDVImageNormal);

            // A single tooltip object is created and registered here; SetTooltip only rewrites its
            // title and content afterwards.
            mTooltip = new FullToolTip();

            ToolTips.Add(mTooltip);

            SetTooltip();
        }

        #endregion

        /// <summary>
        /// The thumbnail sprite is rebuilt only when the bitmap reference differs from the one it
        /// wraps, then centred in the extents. For example, Extents X = 10 and width 100 with an
        /// 80-pixel-wide thumbnail give X = 10 + (100 - 80) / 2 = 20. Integer division drops half
        /// pixels, and a thumbnail larger than the extents gets a negative offset. When the
        /// thumbnail is null, any earlier sprite is kept unchanged and still drawn.
        /// </summary>
        public void PerformLayout()
        {
            System.Drawing.Bitmap thumbnail = mSnapshotSequenceEntryControl.Snapshot.Thumbnail;

            if (thumbnail != null)
            {
                if (mThumbnailSprite == null ||
                    mThumbnailSprite.Texture.Bitmap != thumbnail)
                {
                    mThumbnailSprite = new ImageSprite(
                            GlobalStorageProvider.Instance,
                            thumbnail);
                }

                if (mThumbnailSprite != null)
                {
                    mThumbnailSprite.Extents =
                        new Rectangle(Extents.X + (Extents.Width - thumbnail.Width) / 2,
                            Extents.Y + (Extents.Height - thumbnail.Height) / 2,
                            thumbnail.Width,
                            thumbnail.Height);
                }
            }

            // The background pair follows the owning entry's selection on every layout pass.
            if (mSnapshotSequenceEntryControl.Selected)
            {
                SetImages(Statics.SnapshotDVImageSelectedHighlighted,
                    Statics.SnapshotDVImageSelected);
            }
            else
            {
                SetImages(Statics.SnapshotDVImageNormalHighlighted,
                    Statics.SnapshotDVImageNormal);
            }

            // Refreshed on each layout so that title or description edits reach the tooltip
            // without re-creating it.
            SetTooltip();
        }

        public SnapshotSequenceEntryControl SnapshotSequenceEntryControl
        {
            get
            {
                return mSnapshotSequenceEntryControl;
            }
        }

        #region HeadsUpDisplayItem

        /// <summary>
        /// Layout and all drawing happen only for a model draw context.
        /// </summary>
        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            ModelHeadsUpDisplayDrawContext drawContext = context as ModelHeadsUpDisplayDrawContext;

            if (drawContext != null)
            {
                PerformLayout();
                base.Draw(context);

                if (mThumbnailSprite != null)
                {
                    bool dirty = false;

                    SnapshotSequenceEntry snapshotSequenceEntry = mSnapshotSequenceEntryControl.SequenceEntry as SnapshotSequenceEntry;

                    dirty = false;

                    // An entry that is not a SnapshotSequenceEntry is treated as clean.
                    if (snapshotSequenceEntry != null)
                    {
                        dirty = snapshotSequenceEntry.Snapshot.Dirty;
                    }

                    // A dirty snapshot gets 0.05 opacity in the dirty texture mode and any other
                    // gets full opacity. Exactly one attribute is pushed either way, so the single
                    // PopAttribute below balances it.
                    if (dirty)
                    {
                        drawContext.PushAttribute(
                            new OpacityAttribute(
                                0.05f,
                                OpacityAttribute.DIRTY_TEXTURE_MODE));
                    }
                    else
                    {
                        drawContext.PushAttribute(
                            OpacityAttribute.AbsoluteOpaque);
                    }

                    drawContext.Draw(mThumbnailSprite);

                    drawContext.PopAttribute();
                }
            }
        }

        #endregion

        #region Control

        /// <summary>
        /// Specifies that the control cannot be selected so that selection 
        /// is passed through to the parents of the control.
        /// </summary>
        public override bool IsSelectable
        {
            get
            {
                return false;
            }
        }

        public override void OnHighlightBegin(PathedObject pathToObject)
        {
            base.OnHighlightBegin(pathToObject);
        }

        /// <summary>
        /// Selects the snapshot when the control is left clicked
        /// </summary>
        /// <param name="context"></param>
        public override void OnMouseEventClick(MouseEventContext context)
        {
            if (context.MouseEventArgs.Button == MouseButtons.Left)
                mSnapshotSequenceEntryControl.Select();
        }

        /// <summary>
        /// Reacts to any button. The entry is selected before the command is looked up by its
        /// identifier, and if no such command is registered nothing more happens.
        /// </summary>
        public override void OnMouseEventDoubleClick(MouseEventContext context)
        {
            mSnapshotSequenceEntryControl.Select();

            Command changeSnapshot = HeadsUpDisplay.Application.CommandManager.Commands[Globals.ActivateSnapshotCommand];

            if (changeSnapshot != null)
                changeSnapshot.Execute();
        }

        /// <summary>
        /// The base handler runs for every button; only the right button leads to selection and the
        /// context menu.
        /// </summary>
        public override void OnMouseEventUp(MouseEventContext context)
        {
            base.OnMouseEventUp(context);

            // Handle showing the context menu for the control
            if (context.MouseEventArgs.Button == MouseButtons.Right)
            {
                if (!mSnapshotSequenceEntryControl.Selected)
                {
                    mSnapshotSequenceEntryControl.Select();
                }

                mSnapshotSequenceEntryControl.ShowContextMenu();
            }
        }

        /// <summary>
        /// The title comes from the sequence entry and the content from the snapshot's description.
        /// If the entry is not a SnapshotSequenceEntry, the previous tooltip text is left as it
        /// was.
        /// </summary>
        private void SetTooltip()
        {
            SnapshotSequenceEntry snapshotSequenceEntry = mSnapshotSequenceEntryControl.SequenceEntry as SnapshotSequenceEntry;

            if (snapshotSequenceEntry == null)
                return;
            mTooltip.Title = snapshotSequenceEntry.Title;
            mTooltip.Content = mSnapshotSequenceEntryControl.Snapshot.Description;
        }
        #endregion Control

        /// <summary>
        /// Cached sprite wrapping the current thumbnail bitmap; it stays null until a thumbnail has
        /// been seen.
        /// </summary>
        private ImageSprite mThumbnailSprite;
        private SnapshotSequenceEntryControl mSnapshotSequenceEntryControl;
        private FullToolTip mTooltip;
    }
}
