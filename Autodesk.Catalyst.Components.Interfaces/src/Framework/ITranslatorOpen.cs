namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
    /// <summary>
    /// The open operation of a translator.
    /// </summary>
    public interface ITranslatorOpen
    {
        /// <summary>
        /// Creates the open options.
        /// </summary>
        TranslatorOpenOptions CreateOpenOptions();

        /// <summary>
        /// Reads the open options.
        /// </summary>
        void ReadOpenOptions(TranslatorOpenOptions options);

        /// <summary>
        /// Writes the open options.
        /// </summary>
        void WriteOpenOptions(TranslatorOpenOptions options);

        /// <summary>
        /// Displays the open options.
        /// </summary>
        void DisplayOpenOptions(TranslatorOpenOptions options);

        /// <summary>
        /// Opens using the options.
        /// </summary>
        TranslatorOpenResults Open(TranslatorOpenOptions options);
    }
}
