namespace Autodesk.Catalyst.Components.Framework.Settings
{
    /// <summary>
    /// The Catalyst UI Theme types
    /// </summary>
    public enum UITheme
    {
        /// <summary>
        /// Represents the dark theme
        /// </summary>
        Dark = 1,
        /// <summary>
        /// Represents the light theme
        /// </summary>
        Light = 2,
        /// <summary>
        /// Represents the black theme
        /// </summary>
        Black = 3
    }
}
