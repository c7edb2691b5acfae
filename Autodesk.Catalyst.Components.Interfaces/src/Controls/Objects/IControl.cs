using System.Drawing;
using Autodesk.Catalyst.Components.Interfaces.Controls.Support;
using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Components.Interfaces.Controls.Objects
{
    /// <summary>
    /// This interface defines a set of "bare minimum" properties any control must have
    /// </summary>
    public interface IControl
    {
        /// <summary>
        /// This member defines a boolean property, that when true means a control is enabled (available), and when false means a control is disabled (unavailable)
        /// </summary>
        bool Enabled { get; set; }

		/// <summary>
		/// Controls whether or not a control is visible or not, true means it is, false means it is not.
		/// </summary>
		bool Visible { get; set; }

		/// <summary>
		/// This member defines the text that should be displayed next to or on the control.
		/// </summary>
		string Text { get; set; }

		/// This member defines the icon used to display the control, if control supports icons.
		Icon Icon { set; }

        /// <summary>
        /// This member returns an object that will be used to a control when the logic system initializes it. Meaning one control in logic,
		/// can provide ISupportForControl objects for mutliple framework controls.
        /// </summary>
        ISupportForControl Support { get;  }

        /// <summary>
		/// This member allows us to have implemented the logic system control using nested frameworkcontrols
        /// </summary>
        Set<object> UnderlyingControls { get; }
    }

}
