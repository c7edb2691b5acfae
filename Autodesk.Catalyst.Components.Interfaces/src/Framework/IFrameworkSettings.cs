namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
    /// <summary>
    /// A named set of settings.
    /// </summary>
    public interface IFrameworkSettings
    {
        /// <summary>
        /// The unique identifier of the settings.
        /// </summary>
        string UniqueIdentifier
        {
            // This identifier is what IFrameworkSettingsCollection.Map ties to a plug-in
            // identifier.
            get;
        }

        /// <summary>
        /// Gets or sets a setting by its name.
        /// </summary>
        object this[string SettingName]
        {
            get;
            // Values are untyped objects; callers must cast to the type the setting was stored
            // with.
            set;
        }
    }
}
