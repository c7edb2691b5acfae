namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
    /// <summary>
    /// The update operation of a translator.
    /// </summary>
    public interface ITranslatorUpdate
    {
        /// <summary>
        /// Creates the update options.
        /// </summary>
        TranslatorUpdateOptions CreateUpdateOptions();

        /// <summary>
        /// Reads the update options.
        /// </summary>
        void ReadUpdateOptions(TranslatorUpdateOptions options);

        /// <summary>
        /// Writes the update options.
        /// </summary>
        void WriteUpdateOptions(TranslatorUpdateOptions options);

        /// <summary>
        /// Displays the update options.
        /// </summary>
        void DisplayUpdateOptions(TranslatorUpdateOptions options);

        /// <summary>
        /// Updates using the options.
        /// </summary>
        TranslatorUpdateResults Update(TranslatorUpdateOptions options);
    }
}
