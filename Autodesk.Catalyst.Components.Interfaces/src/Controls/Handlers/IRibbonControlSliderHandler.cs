using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;

namespace Autodesk.Catalyst.Components.Interfaces.Controls.Handlers
{
	/// <summary>
	/// This interface is used to define an <see cref="IControlHandler"/> type object for a ribbon control that contains a slider.  This interface extends
	/// the <see cref="IRibbonControlHandler"/> interface.
	/// </summary>
	public interface IRibbonControlSliderHandler : IRibbonControlHandler, IControlHandler
	{
		/// <summary>
		/// This method fires when the value of the slider ribbon control changes.
		/// </summary>
		/// <param name="logicRibbonControlSlider"></param>
		void OnValueChanged( IRibbonControlSlider logicRibbonControlSlider );


	}
}
