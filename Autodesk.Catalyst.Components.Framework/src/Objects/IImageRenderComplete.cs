namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// Receives a notification when an image render has completed.
    /// </summary>
    public interface IImageRenderComplete
    {
        /// <summary>
        /// Called when the render is complete.
        /// </summary>
        void OnComplete();
    }
}
