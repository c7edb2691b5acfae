namespace Autodesk.Catalyst.Components.Interfaces.DragDrop
{
	/// <summary>
	/// Handles what is dragged onto the main window.
	/// </summary>
	public interface IDragDropManager
	{
	}
}
