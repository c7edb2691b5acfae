/*
 * Error outcome for lack of memory, with its text taken from the resource OutOfMemoryErrorText.
 */
using Autodesk.Catalyst.Components.Interfaces.Properties;

namespace Autodesk.Catalyst.Components.Interfaces.Outcomes
{
	/// <summary>
	/// Reports not enough memory.
	/// </summary>
	public class OutOfMemoryOutcome : Outcome
	{
		public OutOfMemoryOutcome()
			: base(Resource.OutOfMemoryErrorText, OutcomeSeverity.Error)
		{
		}
	}
}
