using System;
using System.Drawing;

namespace Autodesk.Catalyst.Components.Interfaces.Autocam
{
    /// <summary>
    /// This interface is implemented by the object that the rendering component calls back with once it has an image rendered.
    /// The image will likely be a System.Drawing.Bitmap, so we defer the actual implementation until the gui layer.
    /// The GUI layer will convert this object to a useable format if it's a bitmap, and then call the client App method.
    /// </summary>
    public interface IRenderImage : IDisposable
    {
        /// <summary>
        /// Converts an instance of this interface to a Bitmap, so that Windows/Application support can use it as a bitmap.
        /// Done so that we can avoid static dependencies into Interop for this Assembly.
        /// </summary>
        /// <returns></returns>
        Bitmap ConvertToBitmap();

        /// <summary>
        /// Stores the bitmap in a specific file.
        /// </summary>
        /// <param name="filename"></param>
        void Save(string filename);
    }
}
