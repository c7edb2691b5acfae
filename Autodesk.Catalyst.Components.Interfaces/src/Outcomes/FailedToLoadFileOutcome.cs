using Autodesk.Catalyst.Components.Interfaces.Properties;

namespace Autodesk.Catalyst.Components.Interfaces.Outcomes
{
	/// <summary>
	/// Reports a file that failed to load.
	/// </summary>
	public class FailedToLoadFileOutcome : Outcome
	{
		public FailedToLoadFileOutcome()
			: base(Resource.FailedToLoadFileErrorText, OutcomeSeverity.Error)
		{
		}

		/// <summary>
		/// Names the file that failed to load.
		/// </summary>
		public FailedToLoadFileOutcome(string fileName)
			: base(string.Empty, OutcomeSeverity.Error)
		{
			Description = string.Format(Resource.FailedToLoadNamedFileErrorText, fileName);
		}
	}
}
