using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;

namespace Autodesk.Catalyst.Components.Interfaces.Controls.Handlers
{
	/// <summary>
	/// This interface is used to define a handler that will handle dependencies for controls.
	/// </summary>
	public interface IControlDependencyHandler
	{
		/// <summary>
		/// This property defines a control that a specifc control is dependant on.  For example, checking a cbechkbox may wipe out the forground color of a controll
		/// so the control handler that the checkbox uses may get a copy of the control bkeing checked to keep track of its properties so they can be restored when the
		/// checkbox is unchecked.
		/// </summary>
		IControl DependedControl { get; set; }

	}
}
