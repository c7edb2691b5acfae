namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
    /// <summary>
    /// The save operation of a translator.
    /// </summary>
    public interface ITranslatorSave
    {
        /// <summary>
        /// Creates the save options.
        /// </summary>
        TranslatorSaveOptions CreateSaveOptions();

        /// <summary>
        /// Reads the save options.
        /// </summary>
        void ReadSaveOptions(TranslatorSaveOptions options);

        /// <summary>
        /// Writes the save options.
        /// </summary>
        void WriteSaveOptions(TranslatorSaveOptions options);

        /// <summary>
        /// Displays the save options.
        /// </summary>
        void DisplaySaveOptions(TranslatorSaveOptions options);

        /// <summary>
        /// Saves using the options.
        /// </summary>
        TranslatorSaveResults Save(TranslatorSaveOptions options);
    }
}
