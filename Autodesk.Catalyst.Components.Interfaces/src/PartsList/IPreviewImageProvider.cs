using System.Drawing;

namespace Autodesk.Catalyst.Components.Interfaces.PartsList
{
    /// <summary>
    /// Supplies a bitmap per parts list row, keyed by the view row id.
    /// </summary>
    public interface IPreviewImageProvider
    {
        /// <summary>
        /// Gets the preview image for the specified row
        /// </summary>
        Bitmap GetPreviewImage(int viewRowID);
    }
}
