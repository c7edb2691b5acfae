using System;

namespace Autodesk.Catalyst.Components.Interfaces.Controls.Handlers
{
	/// <summary>
	/// This interface extends the <see cref="IRibbonControlHandler"/> interface to provide a handler suitable for ribbon combo boxes.  These types of
	/// ribbon controls allow textual values to be entered or they can be selected by picking them out of a pull-down list.
	/// </summary>
	public interface IRibbonControlComboBoxHandler : IRibbonControlHandler, IControlHandler
	{
		/// <summary>
		/// This method is called when the selected value on a control changes.
		/// </summary>
		void OnSelectedValueChanged( object sender, EventArgs e );
	}
}
