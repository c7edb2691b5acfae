using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;

namespace Autodesk.Catalyst.Components.Interfaces.Controls.Handlers
{
	/// <summary>
	/// This interface extends the <see cref="IRibbonControlHandler"/> interface to provide a handler suitable for ribbon buttons.
	/// </summary>
	public interface IRibbonControlButtonHandler : IRibbonControlHandler, IControlHandler
	{
		/// <summary>
		/// This method is called when an instance of the button is clicked.
		/// </summary>
		void OnClick( IRibbonControlButton button );
	}

}
