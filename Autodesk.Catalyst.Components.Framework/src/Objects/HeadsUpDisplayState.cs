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
        Minimized = 1,

        // The same two states under the names displays use: shown in full (expanded, live) or
        // reduced to its banner (collapsed, historical, hidden).
        Expanded = Normal,
        Shown = Normal,
        Live = Normal,
        Collapsed = Minimized,
        Hidden = Minimized,
        Historical = Minimized
    };
}
