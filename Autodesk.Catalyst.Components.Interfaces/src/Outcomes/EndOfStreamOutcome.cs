using Autodesk.Catalyst.Components.Interfaces.Properties;

namespace Autodesk.Catalyst.Components.Interfaces.Outcomes
{
	/// <summary>
	/// EndOfStreamOutcome object.
	/// </summary>
	public class EndOfStreamOutcome : Outcome
	{
		/// <summary>
		/// Constructor of EndOfStreamOutcome
		/// </summary>
		public EndOfStreamOutcome()
			: base(Resource.EndOfStreamErrorText, OutcomeSeverity.Error)
		{
		}
	}
}
