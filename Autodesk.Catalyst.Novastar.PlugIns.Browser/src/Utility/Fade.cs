namespace Autodesk.Catalyst.Novastar.PlugIns.Browser.Utility
{
    /// <summary>
    /// Supported fade directions
    /// </summary>
    public enum Fade
    {
        /// <summary>
        /// Top = 0
        /// </summary>
        Top = 0, 

        /// <summary>
        /// Bottom = 1
        /// </summary>
        Bottom = 1, 

        /// <summary>
        /// Left = 2
        /// </summary>
        Left = 2, 

        /// <summary>
        /// Right = 3
        /// </summary>
        Right = 3, 

        /// <summary>
        /// None = 4
        /// </summary>
        None = 4
    }
}
