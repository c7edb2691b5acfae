namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
    /// <summary>
    /// Support for translation and update operations.
    /// </summary>
    public interface ITranslationSupport
    {
        /// <summary>
        /// Begins a translation.
        /// </summary>
        void BeginTranslation(TranslatorOptions translatorOptions);

        /// <summary>
        /// Whether a translation is in progress.
        /// </summary>
        bool Translating
        {
            // Translation and update each have a begin, a flag and an end; Translating stays true
            // only between the begin and end calls.
            get;
        }

        /// <summary>
        /// Ends a translation.
        /// </summary>
        void EndTranslation();

        /// <summary>
        /// Begins an update.
        /// </summary>
        void BeginUpdate();

        /// <summary>
        /// Whether an update is in progress.
        /// </summary>
        bool Updating
        {
            // True between BeginUpdate and EndUpdate.
            get;
        }

        /// <summary>
        /// Ends an update.
        /// </summary>
        void EndUpdate();
    }
}
