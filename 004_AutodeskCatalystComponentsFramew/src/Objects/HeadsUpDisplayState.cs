namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// Display State of the Heads up display
    /// </summary>
    public enum HeadsUpDisplayState {
        /// <summary>
        /// The HeadsUpDisplay is open and ready normal operation.
        /// </summary>
        Normal = 0,
        /// <summary>
        /// The HeadsUpDisplay collapsed into the minimum toolbar display.
        /// </summary>
        Minimized = 1
    };
}
