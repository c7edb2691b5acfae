namespace Autodesk.Catalyst.Components.Model.Objects
{
    using Autodesk.Catalyst.Components.Framework.Objects;

    /// <summary>
    /// This is the restore object implementation for the camera object
    /// </summary>
    public class RestoreCamera : IImageRenderComplete
    {
        private Camera mCamera;

        /// <summary>
        /// The camera state is saved when this object is built, so it must be created before the
        /// render moves the camera.
        /// </summary>
        public RestoreCamera(Camera camera)
        {
            mCamera = camera;
            mCamera.SaveState();
        }

        public void OnComplete()
        {
            if (mCamera != null)
            {
                mCamera.RestoreState();
            }
        }
    }
}
