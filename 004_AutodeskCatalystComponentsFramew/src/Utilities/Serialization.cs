using System;
using System.IO;
using System.Reflection;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Storage.Binary;

namespace Autodesk.Catalyst.Components.Framework.Utilities
{
    /// <summary>
    /// Keeps the state of one storage object in memory and puts it back: the object is written
    /// as a native image (as a file would hold it) and read back over the object itself. Used by
    /// the transactions that undo a change by restoring an object's earlier state.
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
            StorageProvider source = storageObject.StorageProvider as StorageProvider;
            StorageContext context = new StorageContext(new StorageProviderDescriptorMemory());
            context.Flags = flags;
            System.IO.BinaryWriter writer = new Autodesk.Catalyst.Components.IO.BinaryWriter(stream);
            StorageProvider provider = new StorageProvider(source, context, writer);
            provider.SaveObject(ObjectName, storageObject);
            provider.Close();
            writer.Flush();
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// Puts the state kept in the image back into the object.
        /// </summary>
        public void Deserialize(MemoryStream stream, IStorageObject storageObject, StorageContextFlags flags)
        {
            stream.Position = 0;
            StorageContext context = new StorageContext(new StorageProviderDescriptorMemory());
            context.Flags = flags | StorageContextFlags.Full;
            System.IO.BinaryReader reader = new Autodesk.Catalyst.Components.IO.BinaryReader(stream);
            StorageProvider provider = new StorageProvider(context, reader);
            object loaded = provider.LoadObject(ObjectName);
            if (loaded != null && loaded.GetType() == storageObject.GetType())
            {
                CopyState(loaded, storageObject);
            }
            stream.Position = 0;
        }

        /// <summary>
        /// Copies the state of one object onto another of the same type, leaving the storage
        /// identity (the provider and state of the target) as it is.
        /// </summary>
        private static void CopyState(object from, object to)
        {
            for (Type type = to.GetType(); type != null && type != typeof(StorageObject) && type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!typeof(Delegate).IsAssignableFrom(field.FieldType))
                    {
                        field.SetValue(to, field.GetValue(from));
                    }
                }
            }
        }
    }
}
