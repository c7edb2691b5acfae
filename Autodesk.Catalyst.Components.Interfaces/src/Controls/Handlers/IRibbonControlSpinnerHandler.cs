using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;

namespace Autodesk.Catalyst.Components.Interfaces.Controls.Handlers
{
	/// <summary>
	/// This interface is used to define a handler for ribbon controls that are spinners.  This interface extends the <see cref="IRibbonControlHandler"/> interface.
	/// </summary>
	public interface IRibbonControlSpinnerHandler : IRibbonControlHandler, IControlHandler
	{
		/// <summary>
		/// This method is called when the value of the spinner changes.
		/// </summary>
		void OnValueChanged( IRibbonControlSpinner logicalRibbonControlSpinner );
    }
}
