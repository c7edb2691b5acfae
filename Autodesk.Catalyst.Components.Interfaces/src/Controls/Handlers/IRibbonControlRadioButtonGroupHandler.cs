using System;

namespace Autodesk.Catalyst.Components.Interfaces.Controls.Handlers
{
	/// <summary>
	/// This interface is used to define a control handler for RibbonControlRadioButtonGroup type objects.  Radio button group ribbon controls allow multiple
	/// radio buttons to be added to a combo box and for the combox to select one of them.
	/// </summary>
	public interface IRibbonControlRadioButtonGroupHandler : IRibbonControlHandler, IControlHandler
    {
        /// <summary>
        /// This method is called when selection has changed.
        /// </summary>
        void OnCurrentChanged( object sender, EventArgs e );
    }
}
