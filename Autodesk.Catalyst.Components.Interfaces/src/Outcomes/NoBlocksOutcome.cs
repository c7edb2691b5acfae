using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Components.Interfaces.Outcomes
{
	/// <summary>
	/// This class is used to report an error encountered during importing when a file intended to be imported as a block doesn't
	/// make any geometry nodes that can be turned into block definitions (e.g. no solids or meshes)
	/// </summary>
	public class NoBlocksOutcome : Outcome
	{
		/// <summary>
		/// Main constructor for this class.
		/// </summary>
		/// <param name="fileName"></param>
		public NoBlocksOutcome( string fileName )
			: base( string.Format( Properties.Resource.NoBlocksFoundErrorText, fileName ), OutcomeSeverity.kError )
		{
		}
	}
}
