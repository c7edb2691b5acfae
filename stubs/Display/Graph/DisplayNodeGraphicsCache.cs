// Stand-in for the renderer: the holder in which older documents kept the handle of an object's
// graphics node.

using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Display.Graph
{
    public class DisplayNodeGraphicsCache : StorageObject
    {
        private StorageObjectHandle<IStorageObject> mNodeHandle;

        public DisplayNodeGraphicsCache(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.SaveHandle<IStorageObject>("NodeHandle", mNodeHandle);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.LoadHandle<IStorageObject>("NodeHandle", out mNodeHandle);
        }

        /// <summary>
        /// The handle of the graphics node.
        /// </summary>
        public StorageObjectHandle<IStorageObject> NodeHandle
        {
            get { return mNodeHandle; }
            set { mNodeHandle = value; }
        }
    }
}
