namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
    /// <summary>
    /// The export operation of a translator.
    /// </summary>
    public interface ITranslatorExport
    {
        /// <summary>
        /// Creates the export options.
        /// </summary>
        TranslatorExportOptions CreateExportOptions();

        /// <summary>
        /// Reads the export options.
        /// </summary>
        void ReadExportOptions(TranslatorExportOptions options);

        /// <summary>
        /// Writes the export options.
        /// </summary>
        void WriteExportOptions(TranslatorExportOptions options);

        /// <summary>
        /// Displays the export options.
        /// </summary>
        void DisplayExportOptions(TranslatorExportOptions options);

        /// <summary>
        /// Exports using the options.
        /// </summary>
        TranslatorExportResults Export(TranslatorExportOptions options);
    }
}
