using Autodesk.Catalyst.Components.Interfaces.Properties;

namespace Autodesk.Catalyst.Components.Interfaces.Outcomes
{
	/// <summary>
	/// Reports that the application could not start (its plug-ins failed to load or activate).
	/// </summary>
	public class ApplicationUnavailable : Outcome
	{
		public ApplicationUnavailable()
			: base(Resource.ApplicationNotAvailable, OutcomeSeverity.Error)
		{
		}
	}
}
