using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Components.Interfaces.Outcomes
{
	/// <summary>
	/// This outcome is used to report that an operation failed due to the inability of the installed commanding interface to report success.
	/// </summary>
	public class InsertCommandFailed : Outcome
	{
		/// <summary>
		/// Base constructor for this class, taking no arguments.
		/// </summary>
		public InsertCommandFailed()
			: base( Properties.Resource.InsertCommandFailed, OutcomeSeverity.kError )
		{
		}
	}
}
