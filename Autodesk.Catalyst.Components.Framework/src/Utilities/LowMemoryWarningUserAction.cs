namespace Autodesk.Catalyst.Components.Framework.Utilities
{
    /// <summary>
    /// The choice made by the user when warned about low memory.
    /// </summary>
    public enum LowMemoryWarningUserAction
    {
        /// <summary>
        /// CancelCommand is 0, so an unset value reads as cancelling.
        /// </summary>
        CancelCommand = 0,
        ProceedAnyWay = 1,
        HelpTopic = 2
    }
}
