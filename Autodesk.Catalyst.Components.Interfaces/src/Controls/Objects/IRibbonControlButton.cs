namespace Autodesk.Catalyst.Components.Interfaces.Controls.Objects
{
    /// <summary>
    /// This interface is used to define a ribbon control that exclusively is a button. This interface extends the <see cref="IRibbonControl"/> interface.
    /// </summary>
    public interface IRibbonControlButton : IRibbonControl, IControl
    {
        /// <summary>
        /// This method reports whether or not a button is pressed.
        /// </summary>
        bool Pressed { get; set; }
    }
}
