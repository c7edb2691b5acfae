using System.Drawing;

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Snapshot.SnapshotDetail
{
	/// <summary>
	/// Marker image drawn on a storyboard detail tile while it holds the active snapshot.
	/// </summary>
	internal class KeyFrameDetail : Autodesk.Catalyst.Components.OverlayControls.Controls.Control
	{
		#region Constructors
		public KeyFrameDetail(HeadsUpDisplay headsUpDisplay)
			: base(headsUpDisplay)
		{
			//show on the storyboard page as indecation mark
			this.SetImages(
				StoryboardEditor.PlugIn.Statics.KeyframeForDetailView,
				StoryboardEditor.PlugIn.Statics.KeyframeForDetailView);
		}
		#endregion

		#region Methods
		public void PerformLayout()
		{
		}

		/// <summary>
		/// re-set the images for storyboardDetail view of our object
		/// </summary>
		/// <param name="newBitmap"></param>
		public void resetImages(Bitmap newBitmap)
		{
			// Both image states get the same bitmap, so highlighting does not change the marker.
			this.SetImages(newBitmap,
				newBitmap);

		}

		/// <summary>
		/// Override control drawing
		/// </summary>
		/// <param name="context"></param>
		public override void Draw(HeadsUpDisplayDrawContext context)
		{
			ModelHeadsUpDisplayDrawContext modelContext = context as ModelHeadsUpDisplayDrawContext;

			// Does nothing; the owner positions the marker through SetLocation.
			this.PerformLayout();
			if (modelContext != null)
			{
				//draw the keyframe indication image
				base.Draw(context);
			}
		}
		#endregion


	}
}
