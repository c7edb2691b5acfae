namespace Autodesk.Catalyst.Components.Interfaces.Controls.Handlers
{
	/// <summary>
	/// The commands behind a ribbon control.
	/// </summary>
	public interface IRibbonControlHandler : IControlHandler
	{
	}
}
