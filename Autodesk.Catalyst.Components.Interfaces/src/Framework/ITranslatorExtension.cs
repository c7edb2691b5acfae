namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
    /// <summary>
    /// Extended operations of a translator.
    /// </summary>
    public interface ITranslatorExtension
    {
        /// <summary>
        /// Performs a custom translation.
        /// </summary>
        object CustomTranslation(CustomTranslationArguments args);

        /// <summary>
        /// Translates a view of the file.
        /// </summary>
        object TranslateView(string file, string viewName);

        /// <summary>
        /// Performs custom processing of the open options.
        /// </summary>
        object CustomProcessingOfOptions(TranslatorOpenOptions options);
    }
}
