using Autodesk.Catalyst.Components.Interfaces.Properties;

namespace Autodesk.Catalyst.Components.Interfaces.Outcomes
{
	/// <summary>
	/// Reports a path that is too long.
	/// </summary>
	public class PathTooLongOutcome : Outcome
	{
		public PathTooLongOutcome()
			: base(Resource.PathTooLongErrorText, OutcomeSeverity.Error)
		{
		}
	}
}
