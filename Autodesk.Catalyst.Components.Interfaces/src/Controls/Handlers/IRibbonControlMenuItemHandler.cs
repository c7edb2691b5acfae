using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;

namespace Autodesk.Catalyst.Components.Interfaces.Controls.Handlers
{
	/// <summary>
	/// This interface is used to define a handler for ribbon controls that can be clicked, such as a button.  This interface extends the <see cref="IRibbonControlHandler"/>
	/// interface.
	/// </summary>
	public interface IRibbonControlMenuItemHandler : IRibbonControlHandler, IControlHandler
	{
		/// <summary>
		/// This method is called when a ribbon button is clicked.
		/// </summary>
		void OnClick( IRibbonControlMenuItem button );
	}
}
