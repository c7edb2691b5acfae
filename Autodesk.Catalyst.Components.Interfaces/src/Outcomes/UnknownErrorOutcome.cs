using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Components.Interfaces.Outcomes
{
	/// <summary>
	/// This class is used to report a nonstandard error.
	/// </summary>
	public class UnknownErrorOutcome : Outcome
	{
		/// <summary>
		/// Base constructor for this class, taking no arguments for the description.
		/// </summary>
		public UnknownErrorOutcome()
			: base( Properties.Resource.UnknownErrorText, OutcomeSeverity.kError )
		{
		}
	}
}
