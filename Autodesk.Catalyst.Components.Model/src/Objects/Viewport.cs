using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    /// <summary>
    /// A viewport of a scene: a second view of the model shown inside the scene, whose node the
    /// scene keeps as the viewport's graphics.
    /// </summary>
    public class Viewport : StorageObject, IDisplayNode
    {
        private IStorageObject mGraphicsCache;

        public Viewport(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public Viewport(IStorageProvider provider)
            : base(provider)
        {
        }

        public IStorageObject GraphicsCache
        {
            get { return mGraphicsCache; }
            set { mGraphicsCache = value; }
        }

        /// <summary>
        /// The node is made by whoever makes the viewport, not by a factory.
        /// </summary>
        public IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get { return null; }
        }
    }

    /// <summary>
    /// The group that places a viewport and its outline in the scene; the scene keeps the group
    /// node as its graphics.
    /// </summary>
    public class ViewportGroup : StorageObject, IDisplayNode
    {
        private IStorageObject mGraphicsCache;

        public ViewportGroup(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public ViewportGroup(IStorageProvider provider)
            : base(provider)
        {
        }

        public IStorageObject GraphicsCache
        {
            get { return mGraphicsCache; }
            set { mGraphicsCache = value; }
        }

        public IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get { return null; }
        }
    }
}
