using Autodesk.Catalyst.Components.Interfaces.Properties;

namespace Autodesk.Catalyst.Components.Interfaces.Outcomes
{
	/// <summary>
	/// FileNotRecongnizedOutcome object.
	/// </summary>
	public class FileNotRecongnizedOutcome : Outcome
	{
		/// <summary>
		/// Constructor of FileNotRecongnizedOutcome
		/// </summary>
		public FileNotRecongnizedOutcome()
			: base(Resource.FileNotRecongnizedErrorText, OutcomeSeverity.Error)
		{
		}
	}
}
