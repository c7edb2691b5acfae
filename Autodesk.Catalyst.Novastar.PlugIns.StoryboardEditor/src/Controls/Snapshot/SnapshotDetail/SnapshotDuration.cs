/*
 * A duration control for snapshot entries that shows one pair of images while its owning sequence
 * entry is selected and another pair otherwise. It picks the pair on every layout and then hands
 * off to the base class layout.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Snapshot.SnapshotDetail
{
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;

    public class SnapshotDuration : DurationControl
    {
	    #region Constructors (1) 

        public SnapshotDuration(HeadsUpDisplay headsUpDisplay, SequenceEntryControl control, double duration)
            : base(headsUpDisplay, control, duration)
        {
            // The unselected pair is set here so the control has images before its first layout
            // pass.
            this.SetImages(Statics.SnapshotDVTopRightNormalHighlighted, Statics.SnapshotDVTopRightNormal);
        }

	    #endregion Constructors 

	    #region Properties (1) 

        public override string UniqueIdentifier
        {
            get { return Globals.SnapshotDurationIcon; }
        }

	    #endregion Properties 

	    #region Methods (1) 

        public override void PerformLayout()
        {
			// The pair is chosen again on each layout, so a change in selection appears at the
			// next layout. It is set before base.PerformLayout runs.
			if (this.SequenceEntryControl.Selected)
			{
				this.SetImages(Statics.SnapshotDVTopRightSelectedHighlighted, Statics.SnapshotDVTopRightSelected);
			}
			else
			{
				this.SetImages(Statics.SnapshotDVTopRightNormalHighlighted, Statics.SnapshotDVTopRightNormal);
			}

            base.PerformLayout();
        }

	    #endregion Methods 
    }
}
