namespace Autodesk.Catalyst.Components.Interfaces.Controls.Objects
{
    /// <summary>
    /// This interface defines a control that is capable of showing in a particular order.
    /// </summary>
    public interface IOrderedControl : IControl
    {
        /// <summary>
        /// This member returns a value which determines where a control will be placed on the display for its parent.  Whenever the container has
        /// to <see artoCtrl="IControlManager.Render" /> the child control, the value of this will be compared against the <see artoCtrl="IOrderedControl.Order" /> of its siblings. The smallest value will be
        /// placed closest to the beginning of the sequence, and the largest further towards the end.
        /// </summary>
        uint Order { get; }
    }
}
