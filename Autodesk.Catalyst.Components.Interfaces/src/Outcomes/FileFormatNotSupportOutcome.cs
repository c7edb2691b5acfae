using Autodesk.Catalyst.Components.Interfaces.Properties;

namespace Autodesk.Catalyst.Components.Interfaces.Outcomes
{
	/// <summary>
	/// Reports a file whose format no translator reads.
	/// </summary>
	public class FileFormatNotSupportOutcome : Outcome
	{
		public FileFormatNotSupportOutcome()
			: base(Resource.FileFormatNotSupport, OutcomeSeverity.Error)
		{
		}
	}
}
