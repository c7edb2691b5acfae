/*
 * Saves an object's values into the provider's shared binary body and reads them back in the same
 * order. Saving always appends through the provider's single writer. Loading keeps its own
 * position for each stream: every read asks for a reader at that position, then stores where the
 * reader stopped, so several streams can load in turn without disturbing each other. Fixed-format
 * methods write raw bytes, and everything else goes through WriteValue and ReadValue, which write
 * a tag byte and, where needed, a type name, then recurse through arrays and fields. References go
 * to the provider, and PushBase/PopBase frame base-class sections with a length that is written in
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Storage.TableFramework;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Storage.Base;
using Autodesk.Catalyst.Components.Storage.Utilities;

using Tag = Autodesk.Catalyst.Components.Storage.Binary.StorageProvider.Tag;

namespace Autodesk.Catalyst.Components.Storage.Binary
{
    /// <summary>
    /// A stream of a storage provider: an object's record, or a named stream pushed inside one.
    /// Values are written one after another in the order they are saved and read back in the same
    /// order; the names only document the call. Saving appends to the provider's body; loading
    /// reads from this stream's own position, so that streams open side by side don't disturb
    /// each other.
    /// </summary>
    public class StorageStream : IStorageStream
    {
        /// <summary>
        /// The provider owns the body writer, the readers and the context, and all its streams
        /// share that one writer, so saves from any stream land one after another.
        /// </summary>
        StorageProvider mProvider;
        /// <summary>
        /// PushStream passes this to the provider, so a named stream is created within this
        /// stream's scope.
        /// </summary>
        uint mScope;
        /// <summary>
        /// This is non-null only for a pushed stream that is being saved. Close commits it once and
        /// then clears it, so a second Close does not commit it again.
        /// </summary>
        MarkerTableEntry mMarker;
        /// <summary>
        /// Only loading uses this; saving ignores it and appends at the writer's end. Read moves it
        /// past every value loaded.
        /// </summary>
        uint mPosition;
        /// <summary>
        /// Holds one entry per open base section, and PopBase removes it. While saving, the entry
        /// is the body offset of the section's length placeholder; while loading, it is the body
        /// offset just past the section.
        /// </summary>
        Stack<uint> mBases = new Stack<uint>();
        /// <summary>
        /// Holds the reference-type values on the current WriteValue recursion path, innermost
        /// last, and is used to cut cycles. It is empty between top-level saves because each entry
        /// is removed in a finally.
        /// </summary>
        List<object> mValuesBeingSaved = new List<object>();
        /// <summary>
        /// Shared by all streams and guarded by a lock. It maps a stored "full name, assembly name"
        /// string to its resolved type, so the assembly scan in ReadType runs once per name; failed
        /// lookups are not cached.
        /// </summary>
        static Dictionary<string, Type> gTypes = new Dictionary<string, Type>();
        /// <summary>
        /// Shared by all streams and guarded by a lock. It caches FieldsOf for each type, so
        /// reflection runs once per type and the field order is the same for every save and load in
        /// the process.
        /// </summary>
        static Dictionary<Type, FieldInfo[]> gFields = new Dictionary<Type, FieldInfo[]>();

        /// <param name="scope">The marker identifier that streams pushed from this one are named under.</param>
        /// <param name="marker">The marker of a pushed stream being saved, committed on Close.</param>
        /// <param name="position">Where loading starts in the body.</param>
        internal StorageStream(StorageProvider provider, uint scope, MarkerTableEntry marker, uint position)
        {
            mProvider = provider;
            mScope = scope;
            mMarker = marker;
            mPosition = position;
        }

        internal uint Scope
        {
            get { return mScope; }
        }

        /// <summary>
        /// The load position within the body.
        /// </summary>
        internal uint Position
        {
            get { return mPosition; }
            set { mPosition = value; }
        }

        BinaryWriter Writer
        {
            get { return mProvider.BodyWriter; }
        }

        BinaryReader Reader
        {
            // Each access asks the provider for a reader at mPosition. A method that reads several
            // parts therefore holds the reader in a local, because fetching Reader again before
            // Read moves mPosition would start again at the beginning of the value.
            get { return mProvider.ReaderAt(mPosition); }
        }

        /// <summary>
        /// Moves this stream's position behind what was just read.
        /// </summary>
        T Read<T>(T value)
        {
            // The argument is evaluated before this body runs, so every read in the call
            // expression has already happened when mPosition takes the shared reader's position.
            // Example: LoadSize at mPosition 40 reads two Int32s, and Read sets mPosition to 48.
            mPosition = mProvider.BodyReadPosition;
            return value;
        }

        #region Streams and bases

        public IStorageStream PushStream(string identifier)
        {
            // The identifier goes to the provider together with this stream's scope, so the new
            // stream is named within this stream.
            return mProvider.PushStream(mScope, identifier);
        }

        public void Close()
        {
            // Only a pushed stream that is being saved has a marker. Clearing it after the commit
            // keeps the commit from happening twice.
            if (mMarker != null)
            {
                mProvider.CommitStream(mMarker);
                mMarker = null;
            }
            // The stream is popped from the context in every case, whether saving or loading.
            mProvider.Context.PopStream(this);
        }

        /// <summary>
        /// Opens the section of a base class, with the version of that class: while it is open
        /// the context's current object tells the base class and its version, so the base's Load
        /// reads its own version. Loading steps to the end of the section when it is popped,
        /// whatever the base read of it.
        /// </summary>
        public void PushBase(string identifier)
        {
            // The object that owns this base section comes from the context. With no current
            // object, no base type is found and a version of 0 is saved.
            StorageObjectInformation current = mProvider.Context.CurrentObject;
            IStorageObject storageObject = current == null ? null : current.StorageObject;
            Type baseType = null;
            // Walks from the object's most derived type toward object and takes the first type
            // whose name matches. Names are compared without their generic arity suffix, so a type
            // named Foo`1 matches the identifier Foo.
            for (Type type = storageObject == null ? null : storageObject.GetType(); type != null && baseType == null; type = type.BaseType)
            {
                string name = type.Name;
                int arity = name.IndexOf('`');
                if ((arity < 0 ? name : name.Substring(0, arity)) == identifier)
                {
                    baseType = type;
                }
            }
            // A base type that isn't found or isn't registered is saved with version 0.
            RegisteredType registeredType = baseType == null ? null : Singletons.RegisteredTypeManager.Query(baseType);
            if (mProvider.IsWriting)
            {
                // The offset of the length field is kept so that PopBase can overwrite the 0
                // written here once the section's size is known.
                mBases.Push(mProvider.BodyWritePosition);
                Writer.Write((uint)0);
                // The version follows the length, and loading reads it back as a UInt64.
                Writer.Write(registeredType == null ? 0 : registeredType.Version);
            }
            else
            {
                BinaryReader reader = Reader;
                // This read doesn't move mPosition yet, so mPosition is still the section's start
                // when the end is computed. The end is the start, plus the 4-byte length field,
                // plus the stored length.
                uint length = reader.ReadUInt32();
                mBases.Push(mPosition + sizeof(uint) + length);
                // Read moves mPosition past both the length and the version, so the base's own
                // values are read next.
                ulong version = Read(reader.ReadUInt64());
                // The registered type for the stored version is used, so the base's Load sees the
                // version it was saved with rather than the current one. A version with no stored
                // entry gets a bare RegisteredType that carries just that version.
                registeredType = registeredType == null ? null : mProvider.StoredType(registeredType.GlobalTypeIdentifier, version);
                if (registeredType == null)
                {
                    registeredType = new RegisteredType(null, baseType, version, Guid.Empty, 0);
                }
            }
            // This is pushed after the header, so the base's Load, which runs between PushBase and
            // PopBase, finds this information as the current object.
            mProvider.Context.PushObject(new BaseClassStorageObjectInformation(storageObject, registeredType, baseType));
        }

        public void PopBase()
        {
            // The object information is popped first, matching PushBase's last step.
            mProvider.Context.PopObject();
            // Sections nest, so this closes the innermost open section. Each PushBase needs
            // exactly one PopBase.
            uint mark = mBases.Pop();
            if (mProvider.IsWriting)
            {
                // The length counts everything after the length field: the version and the base's
                // values. Example: with the field at 100 and the write end at 140, 36 is written,
                // and loading computes the end as 100 + 4 + 36 = 140.
                uint end = mProvider.BodyWritePosition;
                Writer.Seek((int)mark, SeekOrigin.Begin);
                Writer.Write(end - mark - sizeof(uint));
                // The writer goes back to the end so the next save appends after the section
                // instead of overwriting it.
                Writer.Seek((int)end, SeekOrigin.Begin);
            }
            else
            {
                // Loading jumps to the section's end whatever the base read, so a base that reads
                // less than was saved still leaves the stream at the values that follow.
                mPosition = mark;
            }
        }

        #endregion

        #region Plain values

        /// <summary>
        /// These are written with BinaryWriter's fixed sizes and read back with the matching reader
        /// method. Nothing marks their kind, so loads must call the same methods in the same order
        /// as the saves.
        /// </summary>
        public void SaveBoolean(string name, bool value) { Writer.Write(value); }
        public void LoadBoolean(string name, out bool value) { value = Read(Reader.ReadBoolean()); }

        public void SaveByte(string name, byte value) { Writer.Write(value); }
        public void LoadByte(string name, out byte value) { value = Read(Reader.ReadByte()); }

        public void SaveInt16(string name, short value) { Writer.Write(value); }
        public void LoadInt16(string name, ref short value) { value = Read(Reader.ReadInt16()); }

        public void SaveUInt16(string name, ushort value) { Writer.Write(value); }
        public void LoadUInt16(string name, out ushort value) { value = Read(Reader.ReadUInt16()); }

        public void SaveInt32(string name, int value) { Writer.Write(value); }
        public void LoadInt32(string name, out int value) { value = Read(Reader.ReadInt32()); }

        public void SaveUInt32(string name, uint value) { Writer.Write(value); }
        public void LoadUInt32(string name, out uint value) { value = Read(Reader.ReadUInt32()); }

        public void SaveInt64(string name, long value) { Writer.Write(value); }
        public void LoadInt64(string name, out long value) { value = Read(Reader.ReadInt64()); }

        public void SaveFloat(string name, float value) { Writer.Write(value); }
        public void LoadFloat(string name, out float value) { value = Read(Reader.ReadSingle()); }

        public void SaveDouble(string name, double value) { Writer.Write(value); }
        public void LoadDouble(string name, out double value) { value = Read(Reader.ReadDouble()); }

        /// <summary>
        /// Saves the 16 bytes of ToByteArray, which the Guid constructor that takes a byte array
        /// rebuilds.
        /// </summary>
        public void SaveGuid(string name, Guid value) { Writer.Write(value.ToByteArray()); }
        public void LoadGuid(string name, out Guid value) { value = Read(new Guid(Reader.ReadBytes(16))); }

        /// <summary>
        /// ToBinary keeps the DateTime's Kind along with its ticks, so FromBinary gives back a
        /// local, UTC or unspecified time as it was saved.
        /// </summary>
        public void SaveDateTime(string name, DateTime value) { Writer.Write(value.ToBinary()); }
        public void LoadDateTime(string name, out DateTime value) { value = Read(DateTime.FromBinary(Reader.ReadInt64())); }

        /// <summary>
        /// Only the ARGB value is kept, so a named color loads as an unnamed color with the same
        /// components.
        /// </summary>
        public void SaveColor(string name, Color value) { Writer.Write(value.ToArgb()); }
        public void LoadColor(string name, out Color value) { value = Read(Color.FromArgb(Reader.ReadInt32())); }

        /// <summary>
        /// Width is written before height, and LoadSize reads them in that order because C#
        /// evaluates arguments left to right.
        /// </summary>
        public void SaveSize(string name, Size value) { Writer.Write(value.Width); Writer.Write(value.Height); }
        public void LoadSize(string name, out Size value) { BinaryReader reader = Reader; value = Read(new Size(reader.ReadInt32(), reader.ReadInt32())); }

        /// <summary>
        /// A null string is kept apart from an empty one.
        /// </summary>
        public void SaveString(string name, string value)
        {
            // A flag byte comes first, then BinaryWriter writes the length-prefixed text. Example:
            // null is a single false byte, while an empty string is a true byte followed by a zero
            // length.
            Writer.Write(value != null);
            if (value != null)
            {
                Writer.Write(value);
            }
        }

        public void LoadString(string name, out string value)
        {
            BinaryReader reader = Reader;
            // One reader serves both parts, and Read runs after the text, so mPosition moves past
            // the flag and the text together.
            value = Read(reader.ReadBoolean() ? reader.ReadString() : null);
        }

        public void SaveByteArray(string name, byte[] value)
        {
            // A length of -1 marks null, so an empty array, with length 0, loads as an empty array
            // rather than null.
            Writer.Write(value == null ? -1 : value.Length);
            if (value != null)
            {
                Writer.Write(value);
            }
        }

        public void LoadByteArray(string name, out byte[] value)
        {
            BinaryReader reader = Reader;
            int length = reader.ReadInt32();
            // Any negative length loads as null.
            value = Read(length < 0 ? null : reader.ReadBytes(length));
        }

        /// <summary>
        /// HeaderInfoUtil writes and reads the bitmap's bytes. On loading, Read is called only to
        /// move mPosition past them.
        /// </summary>
        public void SaveBitmap(string name, Bitmap value) { HeaderInfoUtil.SaveBitmap(Writer, value); }
        public void LoadBitmap(string name, out Bitmap value) { HeaderInfoUtil.ReadBitmap(Reader, out value); Read(value); }

        /// <summary>
        /// These are saved as tagged values: WriteValue picks the format from the runtime value.
        /// Declaring the exact type means no type name is written when the value has exactly that
        /// type.
        /// </summary>
        public void SavePoint2d(string name, Point2d value) { WriteValue(typeof(Point2d), value); }
        public void LoadPoint2d(string name, out Point2d value) { value = (Point2d)ReadValue(typeof(Point2d)); }

        public void SavePoint3d(string name, Point3d value) { WriteValue(typeof(Point3d), value); }
        public void LoadPoint3d(string name, out Point3d value) { value = (Point3d)ReadValue(typeof(Point3d)); }

        public void SaveVector3d(string name, Vector3d value) { WriteValue(typeof(Vector3d), value); }
        public void LoadVector3d(string name, out Vector3d value) { value = (Vector3d)ReadValue(typeof(Vector3d)); }

        public void SaveMatrix3d(string name, Matrix3d value) { WriteValue(typeof(Matrix3d), value); }
        public void LoadMatrix3d(string name, out Matrix3d value) { value = (Matrix3d)ReadValue(typeof(Matrix3d)); }

        public void SaveEntity3d(string name, Entity3d value) { WriteValue(typeof(Entity3d), value); }
        public void LoadEntity3d(string name, out Entity3d value) { value = (Entity3d)ReadValue(typeof(Entity3d)); }

        public void SaveBoundBlock3d(string name, BoundBlock3d value) { WriteValue(typeof(BoundBlock3d), value); }
        public void LoadBoundBlock3d(string name, out BoundBlock3d value) { value = (BoundBlock3d)ReadValue(typeof(BoundBlock3d)); }

        public void SaveAttributeSets(string name, AttributeSets value) { WriteValue(typeof(AttributeSets), value); }
        public void LoadAttributeSets(string name, out AttributeSets value) { value = (AttributeSets)ReadValue(typeof(AttributeSets)); }

        /// <summary>
        /// Declaring object means that a tagged value of any other type carries its type name, so
        /// ReadValue can rebuild it without knowing it in advance.
        /// </summary>
        public void SaveUnknownObject(string name, object value) { WriteValue(typeof(object), value); }
        public void LoadUnknownObject(string name, out object value) { value = ReadValue(typeof(object)); }

        #endregion

        #region Storage objects and handles

        public void SaveStorageObject<T>(string name, T value) where T : class, IStorageObject
        {
            // The provider writes the reference, and ReadReference reads it back.
            mProvider.WriteReference(value);
        }

        public void LoadStorageObject<T>(string name, out T value) where T : class, IStorageObject
        {
            uint marker;
            // This passes true, where ReadHandle passes false, and the marker is not needed. The
            // as cast gives null when the loaded object is not a T.
            value = mProvider.ReadReference(this, true, out marker) as T;
        }

        public void SaveTrait<T>(string name, T value) where T : class, ITrait
        {
            mProvider.WriteReference(value);
        }

        public void LoadTrait<T>(string name, out T value) where T : class, ITrait
        {
            uint marker;
            value = mProvider.ReadReference(this, true, out marker) as T;
        }

        /// <summary>
        /// A handle is saved as the reference to its target; one to nothing loads as null.
        /// </summary>
        public void SaveHandle<T>(string name, StorageObjectHandle<T> value) where T : class, IStorageObject
        {
            mProvider.WriteReference(TargetOf(value));
        }

        /// <summary>
        /// The handle's target, bound from the handle's own provider when it is not yet loaded.
        /// </summary>
        static T TargetOf<T>(StorageObjectHandle<T> handle) where T : class, IStorageObject
        {
            if (handle == null)
            {
                return null;
            }
            // Only an unbound handle that has a handle value and a provider is bound. A handle
            // that still has no target after that saves a reference to nothing.
            if (!handle.HasTarget && handle.HasHandle && handle._StorageProvider != null)
            {
                handle._StorageProvider.BindHandle(handle);
            }
            return handle.HasTarget ? handle.Target : null;
        }

        /// <summary>
        /// The handle's target is loaded when asked for; a target in memory already is bound at
        /// once.
        /// </summary>
        public void LoadHandle<T>(string name, out StorageObjectHandle<T> value) where T : class, IStorageObject
        {
            value = ReadHandle<T>();
        }

        StorageObjectHandle<T> ReadHandle<T>() where T : class, IStorageObject
        {
            uint marker;
            // Passes false, unlike the direct loads, and keeps the marker for the handle.
            IStorageObject target = mProvider.ReadReference(this, false, out marker);
            if (target != null)
            {
                // A target that is already in memory gives a handle bound to it at once, built
                // from the target's provider and the marker just read.
                return new StorageObjectHandle<T>(target.StorageProvider, marker, target as T);
            }
            // Marker 0 is the reference to nothing and loads as null. Any other marker gives the
            // provider's pending handle for that marker.
            return marker == 0 ? null : mProvider.PendingHandle<T>(marker);
        }

        public void SavePathedObject<T>(string name, TypedPathedStorageObject<T> value) where T : class, IStorageObjectIdentified
        {
            // A null path is saved as count -1. Each element then takes 12 bytes: the import
            // identifier, the unique identifier and the version identifier. Example: a path of two
            // elements takes 4 + 24 bytes.
            T[] path = value == null ? null : value.Cast<T>().ToArray();
            Writer.Write(path == null ? -1 : path.Length);
            if (path != null)
            {
                IStorageProviderImports imports = mProvider;
                foreach (T element in path)
                {
                    StorageProviderImportRecord import = new StorageProviderImportRecord();
                    // 0 is saved when the element is null or the provider has no import for the
                    // element's provider.
                    uint importIdentifier = element != null && imports.GetImport(element.StorageProvider, out import) ? import.ImportIdentifier : 0;
                    // A null element saves the default identification.
                    StorageObjectIdentificationRecord identification = element == null ? default(StorageObjectIdentificationRecord) : element.Identification;
                    Writer.Write(importIdentifier);
                    Writer.Write(identification.UniqueIdentifier);
                    Writer.Write(identification.VersionIdentifier);
                }
            }
        }

        /// <summary>
        /// The path is bound again through the identifiers of this provider and its imports; a
        /// path whose objects are gone loads as null.
        /// </summary>
        public void LoadPathedObject<T>(string name, out TypedPathedStorageObject<T> value) where T : class, IStorageObjectIdentified
        {
            BinaryReader reader = Reader;
            int count = reader.ReadInt32();
            // A negative count gives no moniker, so the loop doesn't run and the value is null.
            PathedStorageObjectMoniker moniker = count < 0 ? null : new PathedStorageObjectMoniker();
            for (int i = 0; i < count; ++i)
            {
                PathedStorageObjectMonikerEntry entry = new PathedStorageObjectMonikerEntry();
                entry.ImportIdentifier = reader.ReadUInt32();
                StorageObjectIdentificationRecord identification;
                identification.UniqueIdentifier = reader.ReadUInt32();
                identification.VersionIdentifier = reader.ReadUInt32();
                entry.ObjectIdentifier = identification;
                // Entries are pushed in the order they were saved.
                moniker.Push(entry);
            }
            // All the reads above used one reader, so mPosition is moved once, past every entry.
            Read(count);
            value = moniker == null ? null : moniker.Bind<T>(mProvider);
        }

        #endregion

        #region Collections

        /// <summary>
        /// Each item is saved as a tagged value with T declared, so items of exactly type T carry
        /// no type name. The loads read items back with ReadValue and cast them to T.
        /// </summary>
        public void SaveList<T>(string name, List<T> value) { WriteCollection(value, item => WriteValue(typeof(T), item)); }
        public void LoadList<T>(string name, out List<T> value) { value = ReadCollection<T, List<T>>(ReadValue); }

        public void SaveListBase<T>(string name, List<T> value) { WriteCollection(value, item => WriteValue(typeof(T), item)); }
        public void LoadListBase<T>(string name, out List<T> value) { value = ReadCollection<T, List<T>>(ReadValue); }

        public void SaveLinkedListBase<T>(string name, LinkedList<T> value) { WriteCollection(value, item => WriteValue(typeof(T), item)); }
        /// <summary>
        /// The ref value is replaced with a new list, not added to.
        /// </summary>
        public void LoadLinkedListBase<T>(string name, ref LinkedList<T> value) { value = ReadLinkedList<T>(ReadValue); }

        public void SaveListHandles<T>(string name, List<StorageObjectHandle<T>> value) where T : class, IStorageObject
        {
            // Handles in a list are saved as bare references, not as tagged handle values, so they
            // are read back with ReadHandle rather than ReadValue.
            WriteCollection(value, handle => mProvider.WriteReference(TargetOf((StorageObjectHandle<T>)handle)));
        }

        public void LoadListHandles<T>(string name, out List<StorageObjectHandle<T>> value) where T : class, IStorageObject
        {
            // The type argument that ReadCollection passes is ignored, because ReadHandle already
            // knows T.
            value = ReadCollection<StorageObjectHandle<T>, List<StorageObjectHandle<T>>>(type => ReadHandle<T>());
        }

        public void SaveLinkedListHandles<T>(string name, LinkedList<StorageObjectHandle<T>> value) where T : class, IStorageObject
        {
            WriteCollection(value, handle => mProvider.WriteReference(TargetOf((StorageObjectHandle<T>)handle)));
        }

        public void LoadLinkedListHandles<T>(string name, out LinkedList<StorageObjectHandle<T>> value) where T : class, IStorageObject
        {
            value = ReadLinkedList<StorageObjectHandle<T>>(type => ReadHandle<T>());
        }

        public void SaveDictionary<K, V>(string name, Dictionary<K, V> value)
        {
            // A count of -1 marks null. After the count, each key is written before its value.
            Writer.Write(value == null ? -1 : value.Count);
            if (value != null)
            {
                foreach (KeyValuePair<K, V> pair in value)
                {
                    WriteValue(typeof(K), pair.Key);
                    WriteValue(typeof(V), pair.Value);
                }
            }
        }

        public void LoadDictionary<K, V>(string name, out Dictionary<K, V> value)
        {
            // Read moves mPosition past the count before the first ReadValue asks for a reader.
            int count = Read(Reader.ReadInt32());
            value = count < 0 ? null : new Dictionary<K, V>(count);
            for (int i = 0; i < count; ++i)
            {
                K key = (K)ReadValue(typeof(K));
                V item = (V)ReadValue(typeof(V));
                // Pairs with a null key are skipped, and a key that appears twice in the stream
                // keeps the last value read. Both halves of a skipped pair are still read, so the
                // values that follow stay aligned.
                if (key != null)
                {
                    value[key] = item;
                }
            }
        }

        /// <summary>
        /// Keys that handles hold are bound at once, so that they hash by their targets.
        /// </summary>
        public void SaveDictionaryHandles<K, V>(string name, Dictionary<StorageObjectHandle<K>, StorageObjectHandle<V>> value)
            where K : class, IStorageObject
            where V : class, IStorageObject
        {
            Writer.Write(value == null ? -1 : value.Count);
            if (value != null)
            {
                foreach (KeyValuePair<StorageObjectHandle<K>, StorageObjectHandle<V>> pair in value)
                {
                    // Each pair is the key, then the value, both as bare references. TargetOf
                    // binds unbound handles first.
                    mProvider.WriteReference(TargetOf(pair.Key));
                    mProvider.WriteReference(TargetOf(pair.Value));
                }
            }
        }

        public void LoadDictionaryHandles<K, V>(string name, out Dictionary<StorageObjectHandle<K>, StorageObjectHandle<V>> value)
            where K : class, IStorageObject
            where V : class, IStorageObject
        {
            int count = Read(Reader.ReadInt32());
            value = count < 0 ? null : new Dictionary<StorageObjectHandle<K>, StorageObjectHandle<V>>(count);
            for (int i = 0; i < count; ++i)
            {
                StorageObjectHandle<K> key = ReadHandle<K>();
                StorageObjectHandle<V> item = ReadHandle<V>();
                // A null key handle, which comes from a reference to nothing, is skipped together
                // with its value.
                if (key != null)
                {
                    mProvider.BindHandle(key);
                    value[key] = item;
                }
            }
        }

        /// <summary>
        /// Only the values are saved: the keys are derived from them when they load.
        /// </summary>
        public void SaveDictionaryBaseValue<K, V>(string name, Dictionary<K, V> value)
        {
            // Only the values go through WriteCollection, so a null dictionary is saved as count
            // -1, as for lists.
            WriteCollection(value == null ? null : value.Values, item => WriteValue(typeof(V), item));
        }

        public void LoadDictionaryBaseValue<K, V>(string name, out Dictionary<K, V> value)
        {
            List<V> values = ReadCollection<V, List<V>>(ReadValue);
            value = values == null ? null : new Dictionary<K, V>(values.Count);
            if (values != null)
            {
                foreach (V item in values)
                {
                    // Null values are dropped because no key can be derived from them. Two values
                    // that give equal keys keep the later one.
                    if (item != null)
                    {
                        value[KeyOf<K>(item)] = item;
                    }
                }
            }
        }

        /// <summary>
        /// The value itself when it is a key, else the key built from it (as a trait layer's key
        /// is built from its trait).
        /// </summary>
        static K KeyOf<K>(object value)
        {
            if (value is K)
            {
                return (K)value;
            }
            // Activator uses K's constructor that takes the value, and throws
            // MissingMethodException when K has no such constructor.
            return (K)Activator.CreateInstance(typeof(K), value);
        }

        void WriteCollection(System.Collections.IEnumerable value, Action<object> writeItem)
        {
            // The items are copied into an array first, so the count written always matches the
            // items that follow, even for a sequence that has no Count.
            object[] items = value == null ? null : value.Cast<object>().ToArray();
            Writer.Write(items == null ? -1 : items.Length);
            if (items != null)
            {
                foreach (object item in items)
                {
                    writeItem(item);
                }
            }
        }


        C ReadCollection<T, C>(Func<Type, object> readItem) where C : ICollection<T>, new()
        {
            // A negative count gives default(C), which is null for the collection classes used
            // here. A count of zero gives an empty collection.
            int count = Read(Reader.ReadInt32());
            if (count < 0)
            {
                return default(C);
            }
            C collection = new C();
            for (int i = 0; i < count; ++i)
            {
                // readItem is called once per item with T's type, and its result is cast to T, so
                // a stored value of another type throws InvalidCastException.
                collection.Add((T)readItem(typeof(T)));
            }
            return collection;
        }

        LinkedList<T> ReadLinkedList<T>(Func<Type, object> readItem)
        {
            List<T> items = ReadCollection<T, List<T>>(readItem);
            // The items are read through a List and copied in order, and null stays null.
            return items == null ? null : new LinkedList<T>(items);
        }

        #endregion

        #region Values of any type

        /// <summary>
        /// Writes a value behind a tag that tells its kind: a storage object (by reference), a
        /// handle, a primitive, an enumeration, an array, or any other value by its fields. The
        /// type is written too when it is not the declared one.
        /// </summary>
        internal void WriteValue(Type declared, object value)
        {
            BinaryWriter writer = Writer;
            Type type = value == null ? null : value.GetType();
            // The order of the checks matters, because the first branch that matches decides the
            // format.
            if (value == null)
            {
                writer.Write((byte)Tag.Null);
            }
            else if (value is IStorageObjectHandle)
            {
                // A handle gets its own tag and its type, so ReadValue knows which T to build. The
                // reference to the handle's Target follows.
                writer.Write((byte)Tag.Handle);
                WriteType(declared, type);
                mProvider.WriteReference(((IStorageObjectHandle)value).Target);
            }
            else if (value is IStorageObject)
            {
                // No tag is written here, because the reference itself starts with a tag in the
                // range Record to Import. That is how ReadValue tells a reference apart from a
                // tagged value.
                mProvider.WriteReference(value);
            }
            else if (type.IsEnum)
            {
                // Enums are checked before the primitive branch because GetTypeCode gives an enum
                // the code of its underlying integer, which would lose the enum type. The value is
                // widened to Int64 whatever its underlying type.
                writer.Write((byte)Tag.Enum);
                WriteType(declared, type);
                writer.Write(Convert.ToInt64(value));
            }
            else if (Type.GetTypeCode(type) != TypeCode.Object)
            {
                // The tag is Primitive plus the TypeCode. Example: an int has TypeCode.Int32,
                // which is 9, so its tag is Primitive + 9, and ReadValue subtracts Primitive to
                // get 9 back.
                TypeCode code = Type.GetTypeCode(type);
                writer.Write((byte)((int)Tag.Primitive + (int)code));
                switch (code)
                {
                    case TypeCode.Boolean: writer.Write((bool)value); break;
                    case TypeCode.Char: writer.Write((char)value); break;
                    case TypeCode.SByte: writer.Write((sbyte)value); break;
                    case TypeCode.Byte: writer.Write((byte)value); break;
                    case TypeCode.Int16: writer.Write((short)value); break;
                    case TypeCode.UInt16: writer.Write((ushort)value); break;
                    case TypeCode.Int32: writer.Write((int)value); break;
                    case TypeCode.UInt32: writer.Write((uint)value); break;
                    case TypeCode.Int64: writer.Write((long)value); break;
                    case TypeCode.UInt64: writer.Write((ulong)value); break;
                    case TypeCode.Single: writer.Write((float)value); break;
                    case TypeCode.Double: writer.Write((double)value); break;
                    case TypeCode.Decimal: writer.Write((decimal)value); break;
                    case TypeCode.DateTime: writer.Write(((DateTime)value).ToBinary()); break;
                    // No null flag is needed here, unlike SaveString, because null was handled by
                    // the first branch.
                    case TypeCode.String: writer.Write((string)value); break;
                    // Only DBNull can reach this, as the one remaining code that is not Object.
                    default: throw new NotSupportedException(type.FullName);
                }
            }
            else if (value is Guid)
            {
                // Guid and the drawing structs have TypeCode.Object, so they are tested after the
                // primitives. Each is written in its own fixed format without a type name.
                writer.Write((byte)Tag.Guid);
                writer.Write(((Guid)value).ToByteArray());
            }
            else if (value is Color)
            {
                writer.Write((byte)Tag.Color);
                writer.Write(((Color)value).ToArgb());
            }
            else if (value is Size)
            {
                writer.Write((byte)Tag.Size);
                writer.Write(((Size)value).Width);
                writer.Write(((Size)value).Height);
            }
            else if (value is SizeF)
            {
                writer.Write((byte)Tag.SizeF);
                writer.Write(((SizeF)value).Width);
                writer.Write(((SizeF)value).Height);
            }
            else if (value is Point)
            {
                writer.Write((byte)Tag.Point);
                writer.Write(((Point)value).X);
                writer.Write(((Point)value).Y);
            }
            else if (value is PointF)
            {
                writer.Write((byte)Tag.PointF);
                writer.Write(((PointF)value).X);
                writer.Write(((PointF)value).Y);
            }
            else if (value is Rectangle)
            {
                Rectangle rectangle = (Rectangle)value;
                writer.Write((byte)Tag.Rectangle);
                writer.Write(rectangle.X);
                writer.Write(rectangle.Y);
                writer.Write(rectangle.Width);
                writer.Write(rectangle.Height);
            }
            else if (value is RectangleF)
            {
                RectangleF rectangle = (RectangleF)value;
                writer.Write((byte)Tag.RectangleF);
                writer.Write(rectangle.X);
                writer.Write(rectangle.Y);
                writer.Write(rectangle.Width);
                writer.Write(rectangle.Height);
            }
            else if (value is Bitmap)
            {
                writer.Write((byte)Tag.Bitmap);
                HeaderInfoUtil.SaveBitmap(writer, (Bitmap)value);
            }
            else if (!type.IsValueType && mValuesBeingSaved.Any(saved => object.ReferenceEquals(saved, value)))
            {
                // A value that contains itself is cut where it comes round again.
                writer.Write((byte)Tag.Null);
            }
            else
            {
                // Only reference types are tracked, because a boxed struct is a new object each
                // time and can't be found by reference. The finally removes the entry even when a
                // nested write throws, so the path stays correct.
                mValuesBeingSaved.Add(value);
                try
                {
                    if (type.IsArray)
                    {
                        Array array = (Array)value;
                        writer.Write((byte)Tag.Array);
                        WriteType(declared, type);
                        // The length comes first, then each element with the element type
                        // declared, so elements of exactly that type carry no type name. Elements
                        // are written in enumeration order, and ReadValue fills the new array by
                        // index in the same order.
                        writer.Write(array.Length);
                        foreach (object item in array)
                        {
                            WriteValue(type.GetElementType(), item);
                        }
                    }
                    else
                    {
                        writer.Write((byte)Tag.Value);
                        WriteType(declared, type);
                        // Each field is written with its declared field type, in the order
                        // FieldsOf gives, and ReadValue follows that order when loading. A field
                        // holding a storage object is saved as a reference, and a field holding a
                        // value already on the path is saved as null.
                        foreach (FieldInfo field in FieldsOf(type))
                        {
                            WriteValue(field.FieldType, field.GetValue(value));
                        }
                    }
                }
                finally
                {
                    mValuesBeingSaved.RemoveAt(mValuesBeingSaved.Count - 1);
                }
            }
        }

        internal object ReadValue(Type declared)
        {
            BinaryReader reader = Reader;
            Tag tag = (Tag)reader.ReadByte();
            // Reference tags occupy the range Record to Import, which no value tag shares.
            // mPosition has not moved yet, because Read hasn't been called.
            if (tag >= Tag.Record && tag <= Tag.Import)
            {
                // The tag is read again with the reference.
                uint marker;
                return mProvider.ReadReference(this, true, out marker);
            }
            // This must happen before any case fetches a new reader, such as ReadType does, or
            // that reader would start at the tag again.
            Read(tag);
            object value;
            switch (tag)
            {
                case Tag.Null:
                    value = null;
                    break;
                case Tag.Handle:
                    {
                        Type type = ReadType(declared);
                        // ReadHandle is generic in the handle's target type, which is only known
                        // at run time here, so it is called through reflection with the type's
                        // first generic argument. ReadHandle moves mPosition itself, so its result
                        // is returned directly.
                        MethodInfo readHandle = typeof(StorageStream).GetMethod("ReadHandle", BindingFlags.Instance | BindingFlags.NonPublic);
                        return readHandle.MakeGenericMethod(type.GetGenericArguments()[0]).Invoke(this, null);
                    }
                case Tag.Enum:
                    {
                        Type type = ReadType(declared);
                        // Enum.ToObject rebuilds the enum value from the saved Int64, whatever the
                        // enum's underlying type.
                        value = Enum.ToObject(type, reader.ReadInt64());
                        break;
                    }
                case Tag.Guid: value = new Guid(reader.ReadBytes(16)); break;
                case Tag.Color: value = Color.FromArgb(reader.ReadInt32()); break;
                case Tag.Size: value = new Size(reader.ReadInt32(), reader.ReadInt32()); break;
                case Tag.SizeF: value = new SizeF(reader.ReadSingle(), reader.ReadSingle()); break;
                case Tag.Point: value = new Point(reader.ReadInt32(), reader.ReadInt32()); break;
                case Tag.PointF: value = new PointF(reader.ReadSingle(), reader.ReadSingle()); break;
                case Tag.Rectangle: value = new Rectangle(reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32()); break;
                case Tag.RectangleF: value = new RectangleF(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle()); break;
                case Tag.Bitmap:
                    {
                        Bitmap bitmap;
                        HeaderInfoUtil.ReadBitmap(reader, out bitmap);
                        value = bitmap;
                        break;
                    }
                case Tag.Array:
                    {
                        Type type = ReadType(declared);
                        // Reader is fetched again because ReadType has moved mPosition past the
                        // type. Read moves past the length before the elements, and each element
                        // read moves mPosition itself.
                        Array array = Array.CreateInstance(type.GetElementType(), Read(Reader.ReadInt32()));
                        for (int i = 0; i < array.Length; ++i)
                        {
                            array.SetValue(ReadValue(type.GetElementType()), i);
                        }
                        return array;
                    }
                case Tag.Value:
                    {
                        Type type = ReadType(declared);
                        // The object is created without running any constructor, and each field
                        // that FieldsOf lists is then set from the stream. Fields that FieldsOf
                        // leaves out keep their default values. For a struct, the fields are set
                        // on the box, which is what is returned.
                        value = FormatterServices.GetUninitializedObject(type);
                        foreach (FieldInfo field in FieldsOf(type))
                        {
                            field.SetValue(value, ReadValue(field.FieldType));
                        }
                        return value;
                    }
                default:
                    // Tags below Primitive that no case above handles are unknown. From Primitive
                    // upward, the difference from Primitive is the TypeCode that WriteValue wrote.
                    if (tag < Tag.Primitive)
                    {
                        throw new InvalidDataException("Unknown value tag " + tag + ".");
                    }
                    switch ((TypeCode)(tag - Tag.Primitive))
                    {
                        case TypeCode.Boolean: value = reader.ReadBoolean(); break;
                        case TypeCode.Char: value = reader.ReadChar(); break;
                        case TypeCode.SByte: value = reader.ReadSByte(); break;
                        case TypeCode.Byte: value = reader.ReadByte(); break;
                        case TypeCode.Int16: value = reader.ReadInt16(); break;
                        case TypeCode.UInt16: value = reader.ReadUInt16(); break;
                        case TypeCode.Int32: value = reader.ReadInt32(); break;
                        case TypeCode.UInt32: value = reader.ReadUInt32(); break;
                        case TypeCode.Int64: value = reader.ReadInt64(); break;
                        case TypeCode.UInt64: value = reader.ReadUInt64(); break;
                        case TypeCode.Single: value = reader.ReadSingle(); break;
                        case TypeCode.Double: value = reader.ReadDouble(); break;
                        case TypeCode.Decimal: value = reader.ReadDecimal(); break;
                        case TypeCode.DateTime: value = DateTime.FromBinary(reader.ReadInt64()); break;
                        case TypeCode.String: value = reader.ReadString(); break;
                        default: throw new InvalidDataException("Unknown value tag " + tag + ".");
                    }
                    break;
            }
            // Moves past the fixed-size value just read. The cases that return early have already
            // moved mPosition themselves.
            return Read(value);
        }

        /// <summary>
        /// Writes the value's type when it differs from the declared one.
        /// </summary>
        void WriteType(Type declared, Type type)
        {
            // A flag byte tells whether a name follows. The name is the full type name plus the
            // assembly's simple name, with no version, so the name does not tie the stored data to
            // one assembly version.
            Writer.Write(type != declared);
            if (type != declared)
            {
                Writer.Write(type.FullName + ", " + type.Assembly.GetName().Name);
            }
        }

        Type ReadType(Type declared)
        {
            BinaryReader reader = Reader;
            if (!Read(reader.ReadBoolean()))
            {
                // A false flag means the stored type is the declared one.
                return declared;
            }
            string name = Read(reader.ReadString());
            Type type;
            lock (gTypes)
            {
                if (!gTypes.TryGetValue(name, out type))
                {
                    // Type.GetType resolves the name when the assembly can be found by its simple
                    // name. Otherwise every loaded assembly is searched for one with that name.
                    type = Type.GetType(name, false);
                    if (type == null)
                    {
                        // The name is split at the last ", " because a generic type's full name
                        // contains assembly-qualified arguments with commas of their own. Example:
                        // "Ns.Foo, Lib" gives assembly Lib and type Ns.Foo.
                        int comma = name.LastIndexOf(", ");
                        string assemblyName = name.Substring(comma + 2);
                        foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                        {
                            if (assembly.GetName().Name == assemblyName)
                            {
                                type = assembly.GetType(name.Substring(0, comma), false);
                                break;
                            }
                        }
                    }
                    if (type == null)
                    {
                        // A name that can't be resolved isn't cached, so a later load tries again,
                        // for instance after the assembly has been loaded.
                        throw new TypeLoadException("The stored type " + name + " is not available.");
                    }
                    gTypes.Add(name, type);
                }
            }
            return type;
        }

        /// <summary>
        /// The instance fields of a type that make its value, base classes first, each in the
        /// order declared; delegates, pointers and fields marked NonSerialized are not part of it.
        /// </summary>
        static FieldInfo[] FieldsOf(Type type)
        {
            // The lock is held while the list is built, so two threads never build or add the same
            // type at once. Dictionary.Add would throw on a duplicate key.
            lock (gFields)
            {
                FieldInfo[] fields;
                if (!gFields.TryGetValue(type, out fields))
                {
                    List<FieldInfo> list = new List<FieldInfo>();
                    // The walk stops before object and ValueType. Each level's fields are inserted
                    // at the front, so for B deriving from A, with field a in A and field b in B,
                    // the result is a then b.
                    for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                    {
                        // DeclaredOnly keeps each level to its own fields, so inherited fields are
                        // not listed twice. It is also the only way private fields of base classes
                        // are reached.
                        list.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                            .Where(f => !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.FieldType.IsPointer
                                && f.FieldType != typeof(IntPtr) && f.FieldType != typeof(UIntPtr))
                            .OrderBy(f => f.MetadataToken));
                    }
                    fields = list.ToArray();
                    gFields.Add(type, fields);
                }
                return fields;
            }
        }

        #endregion
    }
}
