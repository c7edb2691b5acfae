using Autodesk.Catalyst.Components.Interfaces.Properties;

namespace Autodesk.Catalyst.Components.Interfaces.Outcomes
{
	/// <summary>
	/// FileReadOnlyOutcome object: a file that is read-only cannot be saved over.
	/// </summary>
	public class FileReadOnlyOutcome : Outcome
	{
		/// <summary>
		/// Constructor of FileReadOnlyOutcome
		/// </summary>
		public FileReadOnlyOutcome()
			: base(Resource.FileReadOnlyErrorText, OutcomeSeverity.Error)
		{
		}
	}
}
