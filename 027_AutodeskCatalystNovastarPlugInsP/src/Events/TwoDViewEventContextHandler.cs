using Autodesk.Catalyst.Components.Interfaces.PlugIn;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Events
{
	/// <summary>
	/// Signature for handlers of 2D view events.
	/// </summary>
	public delegate void TwoDViewEventContextHandler( TwoDViewEventContext context );
}
