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
	}
}
