namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
    /// <summary>
    /// A translator of files.
    /// </summary>
    public interface ITranslator
    {
        /// <summary>
        /// Called when the translator is activated.
        /// </summary>
        void OnActivate(IApplication application);

        /// <summary>
        /// Called when the translator is deactivated.
        /// </summary>
        void OnDeactivate();

        /// <summary>
        /// The capabilities of the translator.
        /// </summary>
        TranslatorCapabilities Capabilities
        {
            // Tells which TranslatorFor properties are usable; for example a translator with
            // FileOpen3D set needs TranslatorForOpen.
            get;
        }

        /// <summary>
        /// The unique identifier of the translator.
        /// </summary>
        string UniqueIdentifier
        {
            get;
        }

        /// <summary>
        /// The description of the file filter.
        /// </summary>
        string FileFilterDescription
        {
            get;
        }

        /// <summary>
        /// The extensions of the file filter.
        /// </summary>
        string FileFilterExtensions
        {
            // Extensions shown in the file dialog filter.
            get;
        }

        /// <summary>
        /// The translator for the open operation.
        /// </summary>
        ITranslatorOpen TranslatorForOpen
        {
            // The per-operation translators are expected to be null when the matching capability
            // is absent.
            get;
        }

        /// <summary>
        /// The translator for the save operation.
        /// </summary>
        ITranslatorSave TranslatorForSave
        {
            get;
        }

        /// <summary>
        /// The translator for the import operation.
        /// </summary>
        ITranslatorImport TranslatorForImport
        {
            get;
        }

        /// <summary>
        /// The translator for the export operation.
        /// </summary>
        ITranslatorExport TranslatorForExport
        {
            get;
        }

        /// <summary>
        /// The translator for the update operation.
        /// </summary>
        ITranslatorUpdate TranslatorForUpdate
        {
            // Update has no capability bit in TranslatorCapabilities, so only this property shows
            // it.
            get;
        }
    }
}
