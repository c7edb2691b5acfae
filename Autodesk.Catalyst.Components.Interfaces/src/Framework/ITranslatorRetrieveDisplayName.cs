namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
    /// <summary>
    /// A translator able to provide a display name.
    /// </summary>
    public interface ITranslatorRetrieveDisplayName
    {
        /// <summary>
        /// Retrieves the display name.
        /// </summary>
        string RetrieveDisplayName();
    }
}
