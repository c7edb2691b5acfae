using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
    /// <summary>
    /// An element notified about highlight and selection changes.
    /// </summary>
    public interface IInteractiveElement
    {
        /// <summary>
        /// Called when the highlight of the object begins.
        /// </summary>
        void OnHighlightBegin(PathedObject pathToObject);

        /// <summary>
        /// Called when the highlight of the object ends.
        /// </summary>
        void OnHighlightEnd(PathedObject pathToObject);

        /// <summary>
        /// Called when the selection of the object begins.
        /// </summary>
        void OnSelectionBegin(PathedObject pathToObject);

        /// <summary>
        /// Called when the selection of the object ends.
        /// </summary>
        void OnSelectionEnd(PathedObject pathToObject);
    }
}
