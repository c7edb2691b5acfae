using Autodesk.Catalyst.Components.Interfaces.Properties;

namespace Autodesk.Catalyst.Components.Interfaces.Outcomes
{
	/// <summary>
	/// Reports a file that is not found.
	/// </summary>
	public class FileNotFoundOutcome : Outcome
	{
		public FileNotFoundOutcome()
			: base(Resource.FileNotFoundErrorText, OutcomeSeverity.Error)
		{
		}

		/// <summary>
		/// Names the file that is not found.
		/// </summary>
		public FileNotFoundOutcome(string fileName)
			: base(string.Empty, OutcomeSeverity.Error)
		{
			Description = string.Format(Resource.FileNotFoundNamedErrorText, fileName);
		}
	}
}
