using Autodesk.Catalyst.Components.Interfaces.Properties;

namespace Autodesk.Catalyst.Components.Interfaces.Outcomes
{
	/// <summary>
	/// Reports that the graphics card failed to draw.
	/// </summary>
	public class GraphicsCardErrorOutcome : Outcome
	{
		public GraphicsCardErrorOutcome()
			: base(Resource.GraphicsCardErrorText, OutcomeSeverity.Error)
		{
		}
	}
}
