using System.IO;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Storage.Binary;

namespace Autodesk.Catalyst.Components.Framework.Utilities
{
    /// <summary>
    /// Keeps the state of one storage object in memory and puts it back into the same object:
    /// the transactions that undo a change by restoring an object's earlier state use it. Under
    /// the flags they pass (CONTEXT_LOCKUP), the image holds the object only and refers to the
    /// other objects in memory.
    /// </summary>
    public class Serialization
    {
        private const string ObjectName = "Object";

        /// <summary>
        /// The image of the object.
        /// </summary>
        public MemoryStream Serialize(IStorageObject storageObject, StorageContextFlags flags)
        {
            MemoryStream stream = new MemoryStream();
            StorageProvider source = (StorageProvider)storageObject.StorageProvider;
            StorageContext context = new StorageContext(source.Context);
            context.Flags = flags;
            StorageProvider writer = new StorageProvider(source, context, new Autodesk.Catalyst.Components.IO.BinaryWriter(stream));
            ((IStorageProvider)writer).SaveObject(ObjectName, storageObject);
            writer.Close();
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// Puts the state kept in the image back into the object.
        /// </summary>
        public void Deserialize(MemoryStream stream, IStorageObject storageObject, StorageContextFlags flags)
        {
            stream.Position = 0;
            StorageProvider source = (StorageProvider)storageObject.StorageProvider;
            StorageContext context = new StorageContext(source.Context);
            context.Flags = flags;
            IStorageProvider reader = new StorageProvider(context, new Autodesk.Catalyst.Components.IO.BinaryReader(stream));
            reader.LoadObject(ObjectName, storageObject);
            stream.Position = 0;
        }
    }
}
