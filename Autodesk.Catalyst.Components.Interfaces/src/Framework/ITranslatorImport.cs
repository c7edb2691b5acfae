namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
    /// <summary>
    /// The import operation of a translator.
    /// </summary>
    public interface ITranslatorImport
    {
        /// <summary>
        /// Creates the import options.
        /// </summary>
        TranslatorImportOptions CreateImportOptions();

        /// <summary>
        /// Reads the import options.
        /// </summary>
        void ReadImportOptions(TranslatorImportOptions options);

        /// <summary>
        /// Writes the import options.
        /// </summary>
        void WriteImportOptions(TranslatorImportOptions options);

        /// <summary>
        /// Displays the import options.
        /// </summary>
        void DisplayImportOptions(TranslatorImportOptions options);

        /// <summary>
        /// Imports using the options.
        /// </summary>
        TranslatorImportResults Import(TranslatorImportOptions options);
    }
}
