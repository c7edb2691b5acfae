using System.Drawing;

namespace Autodesk.Catalyst.Components.Interfaces.Controls.Handlers
{
	/// <summary>
	/// This interface extends the <see cref="IProgressAndAbortHandler"/> interface to provide functionality for a class that will display a realistic rendering
	/// progress handler UI.
	/// </summary>
	public interface IRealisticProgressAndAbortHandler : IProgressAndAbortHandler
	{
	    /// <summary>
		/// This method fires when the realistic handler has ended its snapshotting process.  The image is passed as an argument to the method.
		/// </summary>
		void OnEndSnapShotProgress( Bitmap image );

	}

}
