using System.Drawing;

namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
    /// <summary>
    /// A translator able to provide the thumbnail of a file.
    /// </summary>
    public interface ITranslatorRetrieveThumbnail
    {
        /// <summary>
        /// Retrieves the thumbnail of the file.
        /// </summary>
        Image RetrieveThumbnail(string fullPathName);
    }
}
