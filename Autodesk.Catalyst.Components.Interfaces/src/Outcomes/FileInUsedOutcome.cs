using Autodesk.Catalyst.Components.Interfaces.Properties;

namespace Autodesk.Catalyst.Components.Interfaces.Outcomes
{
	/// <summary>
	/// FileInUsedOutcome object.
	/// </summary>
	public class FileInUsedOutcome : Outcome
	{
		/// <summary>
		/// Constructor of FileInUsedOutcome
		/// </summary>
		public FileInUsedOutcome()
			: base(string.Empty, OutcomeSeverity.Error)
		{
			// The base receives an empty text and the description is then set from the formatted
			// resource; here the file-name placeholder is filled with an empty string.
			Description = string.Format(Resource.FileInUsedErrorText, string.Empty);
		}
		/// <summary>
		/// Constructor of FileInUsedOutcome.
		/// </summary>
		/// <param name="fileName">The file name.</param>
		public FileInUsedOutcome(string fileName)
			: base(string.Empty, OutcomeSeverity.Error)
		{
			// A null fileName is formatted as an empty string by string.Format.
			Description = string.Format(Resource.FileInUsedErrorText, fileName);
		}
	}
}
