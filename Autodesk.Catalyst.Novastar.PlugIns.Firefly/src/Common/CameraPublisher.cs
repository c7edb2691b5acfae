using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Model.Objects;
using firefly_publish;

namespace Autodesk.Catalyst.Novastar.PlugIns.Firefly.Model.Common
{
   /// <summary>
   /// Holds the camera for the model and the scene pointer it publishes to; the scene is not freed
   /// here.
   /// </summary>
   public partial class CameraPublisher
    {
        /// <summary>
        /// Gets or sets the camera object associated with the model.
        /// </summary>
        private Camera mCamera;

        /// <summary>
        /// Pointer to the Firefly scene associated with the model. Scene is not owned by the publisher.
        /// </summary>
        private unsafe CScene* mScene;

        /// <summary>
        /// Initializes a new instance of the <see cref="CameraPublisher"/> class.
        /// </summary>
        /// <param name="scene">Pointer to the Firefly scene associated with the model.</param>
        public unsafe CameraPublisher(CScene* scene)
        {
            this.mScene = scene;
            // Starts with no camera, so code reading mCamera must allow for null until one is set.
            this.mCamera = null;
        }
    }
}
