using Autodesk.Catalyst.Components.Interfaces.Display;

namespace Autodesk.Catalyst.Components.Interfaces.Autocam
{
    /// <summary>
    /// This interface is intended to communicate back to the client app that an image is ready.
    /// Intended usage is as such:
    /// 1. Window/Threading/etc platform enqueues a message for starting the Autocam protocol
    /// 2. IAutocam.AutocamMain begins, extracts datafrom Catalyst view
    /// 3. IAutocam.AutocamMain makes a render request, eventually it is ready and calls OnRenderCompleted() below
    /// 4. IAutocam.AutocamMain converts IRenderImage to a GDI+ bitmap and calls IAppReceiver.DrawImage()
    /// 5. Client app thread switches, retrieves enqueued message, dequeues and dispatches message, basically calling IAppReceiver.DrawImage()
    /// 6. IAppReceiver.DrawImage is called, implementation here draws the image into a Bitmap (System.Drawing), another platform enqueues the bitmap to be rendered
    /// 7. App thread switches, draws the image
    /// </summary>
    public interface IAppReceiver
    {
        /// <summary>
        /// This method is called when the data is ready to be drawn
        /// </summary>
        void DrawImage(IView camera, IRenderImage image);
    }
}
