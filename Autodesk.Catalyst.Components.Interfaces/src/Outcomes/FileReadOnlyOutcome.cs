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

		/// <summary>
		/// The outcome for the named file, in the style of FileInUsedOutcome.
		/// </summary>
		public FileReadOnlyOutcome(string fileName)
			: base(string.Empty, OutcomeSeverity.Error)
		{
			Description = string.Format(Resource.FileReadOnlyErrorText, fileName);
		}
	}
}
