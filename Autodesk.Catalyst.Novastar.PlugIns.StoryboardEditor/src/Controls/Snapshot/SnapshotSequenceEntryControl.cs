namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Snapshot
{
    using Autodesk.Catalyst.Components.Framework.Contexts;
    using Autodesk.Catalyst.Components.Framework.Events;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Components.OverlayControls.Controls;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary> The snapshot sequence entry control. </summary>
    public abstract class SnapshotSequenceEntryControl : SequenceEntryControl
    {
        /// <summary>Gets the item's original size. Abstract method overrided by snapshot detail or thumbnail.</summary>
        protected abstract Size Size { get; }

        /// <summary> Initializes a new instance of the <see cref="SnapshotSequenceEntryControl" /> class.</summary>
        /// <param name="headsUpDisplay">The heads up display.</param>
        /// <param name="snapshotSequenceEntry">The sequence entry.</param>
        public SnapshotSequenceEntryControl(HeadsUpDisplay headsUpDisplay, SnapshotSequenceEntry snapshotSequenceEntry)
            : base(headsUpDisplay, snapshotSequenceEntry)
        {
            // This virtual call runs before the derived constructor body, so Size overrides must
            // not depend on instance fields.
            this.SetSize(this.Size);
        }

        /// <summary> Gets or sets a value indicating whether this instance is selected.</summary>
        public override bool Selected
        {
            get
            {
                return base.Selected;
            }

            set
            {
                base.Selected = value;
            }
        }

        /// <summary>Gets the sequence entry.</summary>
        public Snapshot Snapshot
        {
            get
            {
                // Throws if the entry is not a SnapshotSequenceEntry; the constructor only accepts
                // that type.
                return (this.SequenceEntry as SnapshotSequenceEntry).Snapshot;
            }
        }

        /// <summary> Shows the context menu for this item.</summary>
        internal void ShowContextMenu()
        {
            ContextMenuEvents eventSender = this.HeadsUpDisplay.Application.EventManager.ContextMenuEvents;
            ContextMenuSource source = null;
            ContextMenuHeadsUpDisplayTrigger contextMenuTrigger = new ContextMenuHeadsUpDisplayTrigger(this.HeadsUpDisplay, this);
            // A set of another type throws InvalidCastException here, while a missing set passes
            // through as null.
            StoryboardSelectionSet mStoryboardSelectionSet = (StoryboardSelectionSet)this.HeadsUpDisplay.Document.SelectionSets["Catalyst-SelectionSet-Storyboard"];
            // Several selected entries use a multi-selection source. Otherwise, including an empty
            // or missing set, only this entry is used.
            if (mStoryboardSelectionSet != null && mStoryboardSelectionSet.Count > 1)
            {
                source = new ContextMenuMultiSelectionSource(mStoryboardSelectionSet);
            }
            else
            {
                source = new ContextMenuSnapshotSource(this.SequenceEntry as SnapshotSequenceEntry);
            }

            Point mousePosition = this.Extents.Location;
            MouseEventArgs mouseEventArgs = new MouseEventArgs(MouseButtons.None, 0, mousePosition.X, mousePosition.Y, 0);
            MouseEventContext context = new MouseEventContext(this.HeadsUpDisplay.Application, this, mouseEventArgs);
            // The menu is placed using this control's extents.
            ContextMenuEventShowContext con = new ContextMenuEventShowContext(this.Extents, source, contextMenuTrigger, this.HeadsUpDisplay.Window);
            eventSender.FireShow(con);
        }
    }
}
