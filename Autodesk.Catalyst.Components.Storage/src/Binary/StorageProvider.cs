/*
 * Reads and writes a document's objects as one binary image of header, body and tables. Saving
 * goes from SaveObject to WriteRecord, which calls each object's Save; references met along the
 * way come back through WriteReference as tags, nesting new records inside the current one, and
 * Close then emits the header, the buffered body and the tables. Loading reads the header and
 * tables up front; LoadObject, LoadRecord and ReadReference then seek one shared reader to marker
 * locations on demand, deferring handles until BindPendingHandles. The context's stream and object
 * stacks, the marker and object tables and two depth counters are shared across these nested
 * calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Storage.Base;
using Autodesk.Catalyst.Components.Storage.Utilities;

namespace Autodesk.Catalyst.Components.Storage.Binary
{
    /// <summary>
    /// The native storage of documents: a binary image made of a header, a body of object
    /// records and the tables that locate them.
    ///
    /// File layout: header (see <see cref="HeaderInfo"/>; left out under CONTEXT_REDUCED_HEADER),
    /// the body length (UInt64), the body, then the tables: markers, objects, the provider's
    /// unique identifier, named streams, identifiers, imports and embedded child storages.
    ///
    /// In the body every storage object is one record spanned by a marker: its marker identifier,
    /// its registered type's Guid and version, then what its Save wrote. A record is written where
    /// the object is first referenced, nested inside the referencing record; later references
    /// write the marker identifier only. Loading reads a record eagerly, or binds a handle to its
    /// marker and skips it until the handle's target is asked for.
    ///
    /// A provider is created in one of three ways: in memory for a new document
    /// (<see cref="StorageProvider(StorageContext)"/>), over a reader to load a saved image, or
    /// over a writer, from the provider the document lives in, to save an image.
    /// </summary>
    public class StorageProvider : IStorageProvider, IStorageProviderIdentifiers, IStorageProviderImports, IDisposable
    {
        #region Format

        /// <summary>
        /// The signature that opens every file; HeaderInfoUtil compares it before anything else.
        /// </summary>
        internal static readonly byte[] mHeader = new byte[] { 0x43, 0x53, 0x42, 0x46, 0x0D, 0x0A, 0x1A, 0x0A };

        /// <summary>
        /// Read back as a different number when the file was written with another byte order.
        /// </summary>
        internal static readonly long mEndian = 0x0102030405060708;

        /// <summary>
        /// Version 10: created info (8), thumbnails (9) and the backup version (10).
        /// </summary>
        internal const uint mHeaderVersion = 10;

        /// <summary>
        /// Tags in front of every reference or value in the body.
        /// </summary>
        internal enum Tag : byte
        {
            Null = 0,
            Record = 1,      // the object's record follows
            Reference = 2,   // the marker identifier of a record written before
            External = 3,    // an object in memory, looked up again (clones, undo images)
            Import = 4,      // an identified object of an imported provider
            Handle = 5,
            /// <summary>
            /// The value tags are numbered on from 30 (Color 31, Size 32 and so on), so inserting a
            /// name in the middle would renumber the ones after it and change what saved bytes
            /// mean.
            /// </summary>
            Guid = 30, Color, Size, SizeF, Point, PointF, Rectangle, RectangleF, Bitmap, Enum, Array, Value,
            /// <summary>
            /// A primitive's tag adds its TypeCode; TypeCode.Int32 (9), for example, is tagged 109.
            /// </summary>
            Primitive = 100, // + TypeCode
        }

        #endregion

        #region Members

        /// <summary>
        /// Attach also gives the context this provider; the context's stream and object stacks
        /// track which record and stream are being written or read.
        /// </summary>
        StorageContext mContext;
        HeaderInfo mHeaderInformation = new HeaderInfo();
        /// <summary>
        /// A new Guid per provider, replaced by the saved one when tables are read; a writer
        /// provider does not take its source's, so each saved image gets a fresh one.
        /// </summary>
        Guid mUniqueIdentifier = Guid.NewGuid();
        /// <summary>
        /// Maps marker identifiers to spans of the body: a location relative to the body start, and
        /// a length.
        /// </summary>
        MarkerTable mMarkers = new MarkerTable();
        ObjectTable mObjects = new ObjectTable();
        /// <summary>
        /// Named streams: the "scope/identifier" key from StreamKey, mapped to the marker
        /// identifier of the stream's data; root objects use scope 0.
        /// </summary>
        Dictionary<string, uint> mStreams = new Dictionary<string, uint>();
        /// <summary>
        /// Unique identifiers of identified objects, with the markers of their records, saved so
        /// that GetObjectFromUniqueIdentifier can load an object by its identifier.
        /// </summary>
        Pool<IdentifierEntry> mIdentifiers = new Pool<IdentifierEntry>();
        /// <summary>
        /// Keyed by import identifiers handed out from 1 by NextImportIdentifier; Import reference
        /// tags carry that key.
        /// </summary>
        Dictionary<uint, ImportEntry> mImports = new Dictionary<uint, ImportEntry>();
        List<EmbeddedEntry> mEmbedded = new List<EmbeddedEntry>();
        /// <summary>
        /// Bind actions queued by PendingHandle, run and replaced by BindPendingHandles.
        /// </summary>
        List<Action> mPendingHandles = new List<Action>();
        /// <summary>
        /// One state object per StorageObjectStates value, indexed by that value's byte.
        /// </summary>
        StorageObjectState[] mStates;
        /// <summary>
        /// RegisteredType copies for objects saved at another version, so each (Guid, version) pair
        /// gets one instance.
        /// </summary>
        Dictionary<KeyValuePair<Guid, ulong>, RegisteredType> mStoredTypes = new Dictionary<KeyValuePair<Guid, ulong>, RegisteredType>();
        /// <summary>
        /// Nesting depths of LoadRecord and WriteRecord: the metric timers start and stop only at
        /// the outermost call, and migrations run when the outermost load ends.
        /// </summary>
        int mLoadDepth;
        int mSaveDepth;
        IRegisteredTypeActivationContext mActivationContext;

        // Loading
        BinaryReader mReader;
        /// <summary>
        /// Absolute stream position where the body begins; marker locations and stream positions
        /// are relative to it.
        /// </summary>
        long mBodyStart;

        // Saving
        BinaryWriter mWriter;
        /// <summary>
        /// The body is buffered because Close writes its length before it and the tables after it.
        /// </summary>
        MemoryStream mBody;
        BinaryWriter mBodyWriter;
        /// <summary>
        /// The provider being saved from; its objects are written as records, not as imports (see
        /// IsImported).
        /// </summary>
        StorageProvider mSource;

        #endregion

        #region Constructors

        /// <summary>
        /// A provider in memory, for a document that has no storage yet.
        /// </summary>
        public StorageProvider(StorageContext context)
        {
            Attach(context);
        }

        /// <summary>
        /// A provider that loads from a saved image. A reader that holds no such image is reported
        /// through the outcome manager and leaves the provider empty.
        /// </summary>
        public StorageProvider(StorageContext context, BinaryReader reader)
        {
            Attach(context);
            mReader = reader;
            try
            {
                // With CONTEXT_REDUCED_HEADER the image starts directly with the body length, as
                // Close writes it under the same flag.
                if (!mContext.HasFlag(StorageContextFlags.CONTEXT_REDUCED_HEADER) && !ReadHeader(reader, mHeaderInformation))
                {
                    OutcomeManager.Instance.AddOutcome(new FileNotRecongnizedOutcome());
                    // Without a reader the provider stays empty: LoadObject returns null and
                    // ReaderAt throws.
                    mReader = null;
                    return;
                }
                ulong bodyLength = reader.ReadUInt64();
                mBodyStart = reader.BaseStream.Position;
                // The body is skipped rather than read; its records are read later, on demand,
                // through ReaderAt, and the tables behind it are needed first to find them.
                reader.BaseStream.Position = mBodyStart + (long)bodyLength;
                ReadTables(reader);
            }
            catch (EndOfStreamException)
            {
                // A truncated header, body length or table lands here; other exceptions propagate
                // to the caller.
                OutcomeManager.Instance.AddOutcome(new EndOfStreamOutcome());
                mReader = null;
            }
        }

        /// <summary>
        /// A provider that saves an image of the objects of <paramref name="source"/> (which may be
        /// null) into <paramref name="writer"/> when closed. It continues the source's identifiers,
        /// imports and embedded storages, and its header keeps the source's creation and thumbnails.
        /// </summary>
        public StorageProvider(StorageProvider source, StorageContext context, BinaryWriter writer)
        {
            Attach(context);
            mSource = source;
            mWriter = writer;
            mBody = new MemoryStream();
            mBodyWriter = new BinaryWriter(mBody);

            // Saved info always describes this run; created info is carried over from the source
            // when it has some, and otherwise is this save's.
            ApplicationVersion(out string productName, out Version version);
            mHeaderInformation.ProductName = productName;
            mHeaderInformation.MajorVersion = version.Major;
            mHeaderInformation.MinorVersion = version.Minor;
            mHeaderInformation.BuildVersion = version.Build;
            mHeaderInformation.RevisionVersion = version.Revision;
            mHeaderInformation.UserName = Environment.UserName;
            mHeaderInformation.SavedDate = DateTime.Now;

            HeaderInfo sourceHeader = source == null ? null : source.mHeaderInformation;
            if (sourceHeader != null && sourceHeader.HasCreatedInfo)
            {
                mHeaderInformation.CreatedDate = sourceHeader.CreatedDate;
                mHeaderInformation.CreatedUserName = sourceHeader.CreatedUserName;
                mHeaderInformation.CreatedProductName = sourceHeader.CreatedProductName;
                mHeaderInformation.CreatedMajorVersion = sourceHeader.CreatedMajorVersion;
                mHeaderInformation.CreatedMinorVersion = sourceHeader.CreatedMinorVersion;
                mHeaderInformation.CreatedBuildVersion = sourceHeader.CreatedBuildVersion;
                mHeaderInformation.CreatedRevisionVersion = sourceHeader.CreatedRevisionVersion;
            }
            else
            {
                mHeaderInformation.CreatedDate = mHeaderInformation.SavedDate;
                mHeaderInformation.CreatedUserName = mHeaderInformation.UserName;
                mHeaderInformation.CreatedProductName = productName;
                mHeaderInformation.CreatedMajorVersion = version.Major;
                mHeaderInformation.CreatedMinorVersion = version.Minor;
                mHeaderInformation.CreatedBuildVersion = version.Build;
                mHeaderInformation.CreatedRevisionVersion = version.Revision;
            }
            // Every image written from here on has created info.
            mHeaderInformation.HasCreatedInfo = true;
            if (sourceHeader != null)
            {
                // Each save moves the backup slot on by one; see DocumentStorage.BackupOldVersion.
                mHeaderInformation.BackupVersion = (ushort)(sourceHeader.BackupVersion + 1);
                mHeaderInformation.ThumbnailLarge = sourceHeader.ThumbnailLarge;
                mHeaderInformation.ThumbnailMedium = sourceHeader.ThumbnailMedium;
                mHeaderInformation.ThumbnailSmall = sourceHeader.ThumbnailSmall;

                // Identifiers acquired through this provider continue from the source's next
                // identifier.
                mIdentifiers.NextIdentifier = source.mIdentifiers.NextIdentifier;
                foreach (KeyValuePair<uint, ImportEntry> import in source.mImports)
                {
                    // These are the same ImportEntry objects the source holds, so their Provider
                    // and References are shared with it.
                    mImports.Add(import.Key, import.Value);
                }
                // Embedded entries are shared the same way; Close writes each of them through
                // GetImage.
                mEmbedded.AddRange(source.mEmbedded);
            }
        }

        /// <summary>
        /// Every constructor calls this first, so the context, the activation context and the state
        /// objects exist before any reading or writing.
        /// </summary>
        void Attach(StorageContext context)
        {
            mContext = context;
            // The context points back at this provider; a later provider attached to the same
            // context replaces it.
            mContext.Provider = this;
            mActivationContext = new ActivationContextForProvider(this);
            mStates = new StorageObjectState[4];
            // Indices 0 to 3 must cover StorageObjectStates, because GetStorageObjectState indexes
            // this array by the enum's value.
            for (byte index = 0; index < mStates.Length; index++)
            {
                mStates[index] = new StorageObjectState(this, (StorageObjectStates)index);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The context of this provider.
        /// </summary>
        public StorageContext Context
        {
            get { return mContext; }
        }

        /// <summary>
        /// The header read from the image, or the one that will be written with it; thumbnails and
        /// the backup version may be set before the provider is closed.
        /// </summary>
        public HeaderInfo HeaderInformation
        {
            get { return mHeaderInformation; }
        }

        /// <summary>
        /// The context that objects of this provider are activated with.
        /// </summary>
        public IRegisteredTypeActivationContext ActivationContext
        {
            get { return mActivationContext; }
        }

        /// <summary>
        /// The provider that activated objects belong to.
        /// </summary>
        internal virtual IStorageProvider ActivationProvider
        {
            get { return this; }
        }

        internal bool IsWriting
        {
            // True from the writer constructor until Close; the other constructors never set a
            // body writer.
            get { return mBodyWriter != null; }
        }

        internal BinaryWriter BodyWriter
        {
            get { return mBodyWriter; }
        }

        internal uint BodyWritePosition
        {
            // Relative to the body, the same base that marker locations use.
            get { return (uint)mBody.Position; }
        }

        /// <summary>
        /// The reader, positioned at the given place of the body.
        /// </summary>
        internal BinaryReader ReaderAt(uint position)
        {
            // Null before a successful read constructor, after a failed one, and after Close.
            if (mReader == null)
            {
                throw new InvalidOperationException("The storage is not open for loading.");
            }
            long target = mBodyStart + position;
            // The reader is shared by all streams and records, so every read goes through here to
            // seek to its own place first; the seek is skipped when the reader is already there.
            if (mReader.BaseStream.Position != target)
            {
                mReader.BaseStream.Position = target;
            }
            return mReader;
        }

        internal uint BodyReadPosition
        {
            // Only valid while loading; relative to the body, like marker locations.
            get { return (uint)(mReader.BaseStream.Position - mBodyStart); }
        }

        internal MarkerTableEntry GetMarker(uint identifier)
        {
            return mMarkers.Get(identifier);
        }

        #endregion

        #region Header

        /// <summary>
        /// Writes the header in the order that HeaderInfoUtil reads it.
        /// </summary>
        internal static void WriteHeader(BinaryWriter writer, HeaderInfo header)
        {
            // The signature is preceded by its length, so ReadHeader can reject a wrong length
            // before reading the bytes.
            writer.Write((uint)mHeader.Length);
            writer.Write(mHeader);
            // ReadHeader reads this back with ReadInt64 and compares it, which fails on an image
            // of the other byte order.
            writer.Write(mEndian);
            writer.Write(mHeaderVersion);
            // Eight reserved bytes, skipped on read for header version 1 and later.
            writer.Write((UInt64)0); // reserved
            // The type name here and the assembly name below are written for the record only;
            // ReadHeader reads and discards them.
            writer.Write(typeof(StorageProvider).FullName);
            writer.Write(header.MajorVersion);
            writer.Write(header.MinorVersion);
            writer.Write(header.BuildVersion);
            writer.Write(header.RevisionVersion);
            writer.Write(typeof(StorageProvider).Assembly.GetName().Name);
            writer.Write(header.ProductName ?? string.Empty);
            writer.Write(header.SavedDate.Ticks);
            writer.Write(header.UserName ?? string.Empty);
            // The machine and domain names are also read back and discarded.
            writer.Write(Environment.MachineName);
            writer.Write(Environment.UserDomainName);
            writer.Write(header.CreatedDate.Ticks);
            writer.Write(header.CreatedUserName ?? string.Empty);
            writer.Write(header.CreatedMajorVersion);
            writer.Write(header.CreatedMinorVersion);
            writer.Write(header.CreatedBuildVersion);
            writer.Write(header.CreatedRevisionVersion);
            writer.Write(header.CreatedProductName ?? string.Empty);
            // The backup version comes before the thumbnails; ReadHeader expects this order, and
            // only files of version 10 and later have both parts.
            writer.Write(header.BackupVersion);
            HeaderInfoUtil.SaveBitmap(writer, header.ThumbnailLarge);
            HeaderInfoUtil.SaveBitmap(writer, header.ThumbnailMedium);
            HeaderInfoUtil.SaveBitmap(writer, header.ThumbnailSmall);
        }

        /// <summary>
        /// Reads the whole header, leaving the reader behind it; false when it is not one.
        /// </summary>
        internal static bool ReadHeader(BinaryReader reader, HeaderInfo header)
        {
            // Each check fails fast: a wrong signature length, wrong signature bytes or a wrong
            // byte-order value return false without reading further.
            if (reader.ReadUInt32() != mHeader.Length)
            {
                return false;
            }
            byte[] signature = reader.ReadBytes(mHeader.Length);
            for (int i = 0; i < mHeader.Length; ++i)
            {
                // ReadBytes returns fewer bytes at the end of the stream, so the length check
                // guards the index.
                if (signature.Length != mHeader.Length || signature[i] != mHeader[i])
                {
                    return false;
                }
            }
            if (reader.ReadInt64() != mEndian)
            {
                return false;
            }
            // Fields added in later header versions are read only when the file's version has
            // them, and older files leave those fields at HeaderInfo's defaults. A version 8 file,
            // for example, gets created info but no backup version or thumbnails.
            header.HeaderVersion = reader.ReadUInt32();
            if (header.HeaderVersion >= 1)
            {
                reader.ReadUInt64();
            }
            reader.ReadString();
            header.MajorVersion = reader.ReadInt32();
            header.MinorVersion = reader.ReadInt32();
            header.BuildVersion = reader.ReadInt32();
            header.RevisionVersion = reader.ReadInt32();
            reader.ReadString();
            header.ProductName = reader.ReadString();
            if (header.HeaderVersion >= 4)
            {
                header.SavedDate = new DateTime(reader.ReadInt64());
                header.UserName = reader.ReadString();
                reader.ReadString();
                reader.ReadString();
            }
            if (header.HeaderVersion >= 8)
            {
                header.CreatedDate = new DateTime(reader.ReadInt64());
                header.CreatedUserName = reader.ReadString();
                header.CreatedMajorVersion = reader.ReadInt32();
                header.CreatedMinorVersion = reader.ReadInt32();
                header.CreatedBuildVersion = reader.ReadInt32();
                header.CreatedRevisionVersion = reader.ReadInt32();
                header.CreatedProductName = reader.ReadString();
                // A created date of 0 ticks means the writer had no created info.
                header.HasCreatedInfo = header.CreatedDate.Ticks > 0;
            }
            if (header.HeaderVersion >= 10)
            {
                header.BackupVersion = reader.ReadUInt16();
            }
            if (header.HeaderVersion >= 9)
            {
                System.Drawing.Bitmap bitmap;
                HeaderInfoUtil.ReadBitmap(reader, out bitmap);
                header.ThumbnailLarge = bitmap;
                HeaderInfoUtil.ReadBitmap(reader, out bitmap);
                header.ThumbnailMedium = bitmap;
                HeaderInfoUtil.ReadBitmap(reader, out bitmap);
                header.ThumbnailSmall = bitmap;
            }
            header.IsHeaderLoaded = true;
            return true;
        }

        /// <summary>
        /// The product that saves: the entry assembly's product name and version.
        /// </summary>
        static void ApplicationVersion(out string productName, out Version version)
        {
            // GetEntryAssembly can be null when no managed entry point started the process; this
            // assembly stands in for it then.
            Assembly assembly = Assembly.GetEntryAssembly() ?? typeof(StorageProvider).Assembly;
            version = assembly.GetName().Version;
            AssemblyProductAttribute product = System.Attribute.GetCustomAttribute(assembly, typeof(AssemblyProductAttribute)) as AssemblyProductAttribute;
            // The product attribute's text, or the assembly name when the attribute is missing or
            // empty, followed by a space and the four-part version.
            productName = (product != null && product.Product.Length > 0 ? product.Product : assembly.GetName().Name) + " " + version;
        }

        #endregion

        #region Tables

        static string StreamKey(uint scope, string identifier)
        {
            // Scope, then identifier: scope 12 and "Geometry" give "12/Geometry", so the same
            // identifier in different scopes stays distinct.
            return scope + "/" + identifier;
        }

        /// <summary>
        /// The order and field widths must mirror ReadTables: markers, objects, the Guid, streams,
        /// identifiers, imports and embedded storages, with each collection preceded by its count.
        /// </summary>
        void WriteTables(BinaryWriter writer)
        {
            mMarkers.Save(writer);
            mObjects.Save(writer);
            writer.Write(mUniqueIdentifier.ToByteArray());

            writer.Write(mStreams.Count);
            foreach (KeyValuePair<string, uint> stream in mStreams)
            {
                writer.Write(stream.Key);
                writer.Write(stream.Value);
            }

            mIdentifiers.Save(writer);

            writer.Write(mImports.Count);
            foreach (KeyValuePair<uint, ImportEntry> import in mImports)
            {
                writer.Write(import.Key);
                // Imports keep only what can find the provider again on load, the embedded Guid
                // and the file name; the provider object and its reference count are not written.
                writer.Write(import.Value.EmbeddedGuid.ToByteArray());
                writer.Write(import.Value.FileName ?? string.Empty);
            }

            writer.Write(mEmbedded.Count);
            foreach (EmbeddedEntry embedded in mEmbedded)
            {
                // A child whose document is open is imaged afresh at this point (see GetImage);
                // the others reuse their saved bytes.
                byte[] image = embedded.GetImage();
                writer.Write(embedded.Descriptor.Guid.ToByteArray());
                writer.Write((uint)embedded.Descriptor.StorageType);
                // A 64-bit length comes before the bytes, and ReadTables reads it the same way.
                writer.Write((long)image.Length);
                writer.Write(image);
            }
        }

        void ReadTables(BinaryReader reader)
        {
            mMarkers.Load(reader);
            mObjects.Load(reader);
            // Replaces the Guid made in Attach with the image's own.
            mUniqueIdentifier = new Guid(reader.ReadBytes(16));

            int streams = reader.ReadInt32();
            for (int i = 0; i < streams; ++i)
            {
                string key = reader.ReadString();
                mStreams[key] = reader.ReadUInt32();
            }

            mIdentifiers.Load(reader, mHeaderInformation.HeaderVersion);

            int imports = reader.ReadInt32();
            for (int i = 0; i < imports; ++i)
            {
                uint identifier = reader.ReadUInt32();
                // Imports read from the image have no provider yet; Resolve opens one on first
                // use, from the embedded Guid or the file name.
                ImportEntry import = new ImportEntry();
                import.EmbeddedGuid = new Guid(reader.ReadBytes(16));
                import.FileName = reader.ReadString();
                mImports.Add(identifier, import);
            }

            int embedded = reader.ReadInt32();
            for (int i = 0; i < embedded; ++i)
            {
                Guid guid = new Guid(reader.ReadBytes(16));
                EmbeddedStorageType type = (EmbeddedStorageType)reader.ReadUInt32();
                EmbeddedEntry entry = new EmbeddedEntry();
                // Only the image bytes are kept; LoadEmbeddedStorage opens a provider over them
                // when it is first asked.
                entry.Descriptor = new StorageProviderDescriptorEmbeddedChildStorage(guid, type);
                entry.Image = reader.ReadBytes((int)reader.ReadInt64());
                mEmbedded.Add(entry);
            }
        }

        #endregion

        #region Saving

        /// <summary>
        /// Writes the reference to an object: nothing for null, the marker of a record already
        /// written, or the object's record itself.
        /// </summary>
        internal void WriteReference(object value)
        {
            IStorageObject storageObject = value as IStorageObject;
            IStorageObjectIdentified identified = storageObject as IStorageObjectIdentified;
            IStorageObjectIdentified replacement;
            // When the context maps this object's unique identifier to a replacement, the
            // replacement is written in its place and is treated as the object from here on.
            if (identified != null && mContext.ObjectReplacements != null
                && mContext.ObjectReplacements.TryGetValue(identified.Identification.UniqueIdentifier, out replacement))
            {
                storageObject = replacement;
                identified = replacement;
            }

            if (storageObject == null)
            {
                mBodyWriter.Write((byte)Tag.Null);
                return;
            }
            // This check comes before External and Import, so an object already recorded in this
            // body is always written as a Reference, even under CONTEXT_LOCKUP.
            ObjectTableEntry entry = mObjects.GetEntryForObject(storageObject, true);
            if (entry != null && entry.MarkerIdentifier != 0)
            {
                mBodyWriter.Write((byte)Tag.Reference);
                mBodyWriter.Write(entry.MarkerIdentifier);
                return;
            }
            if (WriteExternal(storageObject))
            {
                return;
            }
            uint import;
            // An identified object from a provider registered as an import is stored as the import
            // key plus the object's unique identifier, to be looked up in that provider on load.
            if (identified != null && IsImported(storageObject.StorageProvider, out import))
            {
                mBodyWriter.Write((byte)Tag.Import);
                mBodyWriter.Write(import);
                mBodyWriter.Write(identified.Identification.UniqueIdentifier);
                return;
            }
            RegisteredType registeredType = Singletons.RegisteredTypeManager.Query(storageObject);
            if (registeredType == null)
            {
                // A class that no plug-in registered cannot be activated again, so it is not kept.
                mBodyWriter.Write((byte)Tag.Null);
                return;
            }
            // The Record tag is followed directly by the nested record, which WriteRecord opens
            // with the marker identifier that ReadReference reads next.
            mBodyWriter.Write((byte)Tag.Record);
            WriteRecord(storageObject, registeredType);
        }

        /// <summary>
        /// Under CONTEXT_LOCKUP only the objects saved by name are imaged: the others they refer
        /// to are written as references to the objects in memory, looked up again on load. (An
        /// undo image of one object so keeps pointing at the document's other objects.)
        /// </summary>
        internal virtual bool WriteExternal(IStorageObject storageObject)
        {
            if (!mContext.HasFlag(StorageContextFlags.CONTEXT_LOCKUP))
            {
                return false;
            }
            WriteExternalReference(storageObject);
            return true;
        }

        /// <summary>
        /// The objects in memory that images refer to, by object ID.
        /// </summary>
        static Dictionary<ulong, WeakReference> gExternals = new Dictionary<ulong, WeakReference>();
        /// <summary>
        /// The entry count left after the last sweep; the next sweep waits until the table grows
        /// past twice that count plus 1000.
        /// </summary>
        static int gExternalsAtLastCollect;

        internal void WriteExternalReference(IStorageObject storageObject)
        {
            // The table is static and shared by every provider, so access to it is locked.
            lock (gExternals)
            {
                // Dead weak references are swept only after enough growth. Starting from 0, the
                // first sweep comes past 1000 entries; if 500 entries survive it, the next comes
                // past 2000. This keeps the cost of sweeping in proportion to additions.
                if (gExternals.Count > 2 * gExternalsAtLastCollect + 1000)
                {
                    List<ulong> gone = new List<ulong>();
                    foreach (KeyValuePair<ulong, WeakReference> external in gExternals)
                    {
                        if (!external.Value.IsAlive)
                        {
                            gone.Add(external.Key);
                        }
                    }
                    gone.ForEach(objectID => gExternals.Remove(objectID));
                    gExternalsAtLastCollect = gExternals.Count;
                }
                // A weak reference, so the table does not keep the object alive; a later write of
                // the same ObjectID replaces the entry.
                gExternals[storageObject.ObjectID] = new WeakReference(storageObject);
            }
            mBodyWriter.Write((byte)Tag.External);
            mBodyWriter.Write(storageObject.ObjectID);
        }

        static IStorageObject ReadExternal(BinaryReader reader)
        {
            ulong objectID = reader.ReadUInt64();
            WeakReference external;
            lock (gExternals)
            {
                gExternals.TryGetValue(objectID, out external);
            }
            // Null when the ObjectID was never written as an external reference, or when its
            // object has since been collected.
            return external == null ? null : external.Target as IStorageObject;
        }

        /// <summary>
        /// Writes the record of an object inside its own marker and returns the marker identifier.
        /// </summary>
        internal uint WriteRecord(IStorageObject storageObject, RegisteredType registeredType)
        {
            // The marker begins at the current body position, before the marker identifier, so its
            // span covers the record's header and data; LoadRecord reads from that location.
            MarkerTableEntry marker = mMarkers.BeginMarker(BodyWritePosition);
            mMarkers.SetMarkerFlags(marker, MarkerTableEntryFlags.Object);
            // The object is linked to its marker before Save runs, which lets WriteReference find
            // the marker for references back to the object during its own Save instead of writing
            // a second record.
            mObjects.SetMarkerForObject(storageObject, marker);

            mBodyWriter.Write(marker.MarkerIdentifier);
            mBodyWriter.Write(registeredType.GlobalTypeIdentifier.ToByteArray());
            // Record header: marker identifier (uint), type Guid (16 bytes) and version;
            // LoadRecord reads the same three.
            mBodyWriter.Write(registeredType.Version);

            IStorageObjectIdentified identified = storageObject as IStorageObjectIdentified;
            // A unique identifier of 0 means the object is unidentified, so no identifier entry is
            // kept.
            if (identified != null && identified.Identification.UniqueIdentifier != 0)
            {
                IdentifierEntry identifier = new IdentifierEntry();
                identifier.Set(identified.Identification, marker.MarkerIdentifier);
                mIdentifiers.Add(identifier);
            }

            StorageStream stream = new StorageStream(this, marker.MarkerIdentifier, null, 0);
            // The record's stream and the object are pushed so that Save writes into this record
            // and nested calls can see what is being stored.
            mContext.PushStream(stream);
            mContext.PushObject(new StorageObjectInformation(storageObject, registeredType));
            // With the post-increment, the timer starts only for the outermost record.
            if (mSaveDepth++ == 0 && Core.Utility.ApplicationInformation.IsPerfMonActive)
            {
                Metrics.TimeSpentEncoding.Instance.Start();
            }
            try
            {
                storageObject.Save(mContext);
            }
            finally
            {
                if (--mSaveDepth == 0 && Core.Utility.ApplicationInformation.IsPerfMonActive)
                {
                    Metrics.TimeSpentEncoding.Instance.Stop();
                }
                mContext.PopObject();
                // Streams the object left open are closed with its record.
                while (mContext.CurrentStream != null && mContext.CurrentStream != stream)
                {
                    mContext.CurrentStream.Close();
                }
                mContext.PopStream(stream);
                // Committing at the current position gives the marker its length, which sets the
                // end ReadReference skips to; this runs even when Save throws.
                mMarkers.CommitMarker(marker, BodyWritePosition);
            }
            return marker.MarkerIdentifier;
        }

        /// <summary>
        /// Begins a named stream under the given scope; its marker is committed when it closes.
        /// </summary>
        StorageStream BeginStream(uint scope, string identifier)
        {
            // The stream's key is registered at once; a second stream with the same scope and
            // identifier replaces the entry.
            MarkerTableEntry marker = mMarkers.BeginMarker(BodyWritePosition);
            mMarkers.SetMarkerFlags(marker, MarkerTableEntryFlags.Stream);
            mStreams[StreamKey(scope, identifier)] = marker.MarkerIdentifier;
            return new StorageStream(this, marker.MarkerIdentifier, marker, 0);
        }

        internal void CommitStream(MarkerTableEntry marker)
        {
            mMarkers.CommitMarker(marker, BodyWritePosition);
        }

        /// <summary>
        /// Writes the image: header, body and tables. Embedded child storages are saved here.
        /// </summary>
        public virtual void Close()
        {
            // Writes only when this provider was created to save; a loading provider just drops
            // its reader.
            if (mBodyWriter != null)
            {
                // The body writer is flushed so that mBody holds every byte before its length is
                // taken.
                mBodyWriter.Flush();
                if (!mContext.HasFlag(StorageContextFlags.CONTEXT_REDUCED_HEADER))
                {
                    WriteHeader(mWriter, mHeaderInformation);
                }
                mWriter.Write((UInt64)mBody.Length);
                // GetBuffer returns the whole internal buffer, which can be longer than the data,
                // so only Length bytes are written.
                mWriter.Write(mBody.GetBuffer(), 0, (int)mBody.Length);
                WriteTables(mWriter);
                mWriter.Flush();
                // After this, IsWriting is false, and a second Close writes nothing.
                mBodyWriter = null;
                mBody = null;
            }
            // From here on, ReaderAt throws, and LoadRecord and LoadObject return null.
            mReader = null;
        }

        #endregion

        #region Loading

        /// <summary>
        /// The registered type that describes a stored object: the registered one, at the version
        /// the object was saved with, so that its Load can read that version.
        /// </summary>
        internal RegisteredType StoredType(Guid guid, ulong version)
        {
            RegisteredType registeredType = Singletons.RegisteredTypeManager.Query(guid);
            // An unregistered Guid gives null, and a matching version gives the registered type
            // itself.
            if (registeredType == null || registeredType.Version == version)
            {
                return registeredType;
            }
            if (version > registeredType.Version)
            {
                // A newer saved version is reported, but loading still goes on with a copy
                // carrying the saved version.
                OutcomeManager.Instance.AddOutcome(new TypeVersionNewerOutcome(registeredType.Type.Name, registeredType.Version, version));
            }
            RegisteredType stored;
            KeyValuePair<Guid, ulong> key = new KeyValuePair<Guid, ulong>(guid, version);
            if (!mStoredTypes.TryGetValue(key, out stored))
            {
                // Example: a type registered at version 3 and saved at version 2 gets a copy with
                // version 2, made once and cached for every later object of that type and version.
                stored = new RegisteredType(registeredType.Factory, registeredType.Type, version, guid, registeredType.FactoryTypeIdentifier);
                mStoredTypes.Add(key, stored);
            }
            return stored;
        }

        /// <summary>
        /// Loads the object whose record the marker spans, unless it is loaded already, or into
        /// the given object.
        /// </summary>
        internal IStorageObject LoadRecord(MarkerTableEntry marker, IStorageObject knownDestination = null)
        {
            // Null once the provider is closed, or when the read constructor failed.
            if (marker == null || mReader == null)
            {
                return null;
            }
            ObjectTableEntry entry = mObjects.GetEntryForMarker(marker);
            // An already loaded object is returned as it is; with a known destination, the record
            // is read again into that object.
            if (knownDestination == null && entry != null && entry.Object != null)
            {
                return entry.Object;
            }

            BinaryReader reader = ReaderAt(marker.Location);
            // Skips the marker identifier at the start of the record header.
            reader.ReadUInt32();
            Guid guid = new Guid(reader.ReadBytes(16));
            ulong version = reader.ReadUInt64();
            RegisteredType registeredType = StoredType(guid, version);
            if (registeredType == null)
            {
                // An unknown type Guid leaves the object unloaded; callers that read references
                // have already moved their streams past the record.
                return null;
            }
            // The object's stream starts right after the record header, where its Save began
            // writing.
            StorageStream stream = new StorageStream(this, marker.MarkerIdentifier, null, BodyReadPosition);

            IStorageObject storageObject = knownDestination ?? registeredType.Factory.Create(registeredType, mActivationContext) as IStorageObject;
            if (storageObject == null)
            {
                return null;
            }
            // Registered before Load, so references back to this object met while loading it
            // resolve to it instead of loading it again.
            mObjects.SetMarkerForObject(storageObject, marker, true);
            if (Core.Utility.ApplicationInformation.IsPerfMonActive)
            {
                Metrics.NumberOfActivations.Instance.Increment();
                if (mLoadDepth == 0)
                {
                    Metrics.TimeSpentActivating.Instance.Start();
                }
            }

            ++mLoadDepth;
            mContext.PushStream(stream);
            mContext.PushObject(new StorageObjectInformation(storageObject, registeredType));
            try
            {
                storageObject.Load(mContext);
            }
            finally
            {
                mContext.PopObject();
                mContext.PopStream(stream);
                if (--mLoadDepth == 0 && Core.Utility.ApplicationInformation.IsPerfMonActive)
                {
                    Metrics.TimeSpentActivating.Instance.Stop();
                }
            }

            IStorageObjectIdentified identified = storageObject as IStorageObjectIdentified;
            // Under the Clone flag, the identifier read is not entered in the object table.
            if (identified != null && !mContext.HasFlag(StorageContextFlags.Clone))
            {
                uint uniqueIdentifier = identified.Identification.UniqueIdentifier;
                if (uniqueIdentifier != 0)
                {
                    mObjects.SetIdentifierForObject(identified, uniqueIdentifier).ObjectIdentifier = uniqueIdentifier;
                }
            }
            // Migrations run once, after the outermost record and everything it loaded eagerly
            // have finished.
            if (mLoadDepth == 0)
            {
                mContext.RunMigrations();
            }
            return storageObject;
        }

        /// <summary>
        /// Reads a reference. Records are loaded at once when <paramref name="eager"/>, else they
        /// are skipped and only their marker identifier is returned.
        /// </summary>
        internal IStorageObject ReadReference(StorageStream stream, bool eager, out uint markerIdentifier)
        {
            markerIdentifier = 0;
            // The tag is read at this stream's own position, since other loads may have left the
            // shared reader anywhere.
            BinaryReader reader = ReaderAt(stream.Position);
            Tag tag = (Tag)reader.ReadByte();
            MarkerTableEntry marker = null;
            IStorageObject storageObject = null;
            switch (tag)
            {
                case Tag.Null:
                    // Each case sets the stream's position before anything else can move the
                    // reader.
                    stream.Position = BodyReadPosition;
                    return null;
                case Tag.Record:
                    markerIdentifier = reader.ReadUInt32();
                    marker = mMarkers.Get(markerIdentifier);
                    // The stream skips the whole nested record, whether or not it is loaded now;
                    // the record is reached later through its marker.
                    stream.Position = marker.Location + marker.Length;
                    break;
                case Tag.Reference:
                    markerIdentifier = reader.ReadUInt32();
                    // A Reference is only the tag and the identifier, so the stream continues
                    // right after them.
                    stream.Position = BodyReadPosition;
                    marker = mMarkers.Get(markerIdentifier);
                    break;
                case Tag.External:
                    storageObject = ReadExternal(reader);
                    stream.Position = BodyReadPosition;
                    return storageObject;
                case Tag.Import:
                    uint import = reader.ReadUInt32();
                    uint uniqueIdentifier = reader.ReadUInt32();
                    stream.Position = BodyReadPosition;
                    IStorageProvider provider = ((IStorageProviderImports)this).Resolve(import);
                    // An import is resolved to its provider, and then to the object by its unique
                    // identifier there; the result is null when either cannot be found.
                    return provider == null ? null : provider.Identifiers.GetObjectFromUniqueIdentifier(uniqueIdentifier);
                default:
                    // Value tags (30 and up) and Handle are not references, and meeting one here
                    // throws.
                    throw new InvalidDataException("Unknown reference tag " + tag + ".");
            }
            ObjectTableEntry entry = mObjects.GetEntryForMarker(marker);
            if (entry != null && entry.Object != null)
            {
                return entry.Object;
            }
            // When not eager, the caller gets null with markerIdentifier set, for example to make
            // a PendingHandle from it.
            return eager ? LoadRecord(marker) : null;
        }

        /// <summary>
        /// A handle to a marker of this provider whose target is bound later: on demand, or by
        /// <see cref="BindPendingHandles"/>.
        /// </summary>
        internal StorageObjectHandle<T> PendingHandle<T>(uint markerIdentifier) where T : class, IStorageObject
        {
            StorageObjectHandle<T> handle = new StorageObjectHandle<T>(this, markerIdentifier);
            // The action captures the handle; BindHandle does nothing if the handle has been bound
            // on demand in the meantime.
            mPendingHandles.Add(delegate { BindHandle(handle); });
            if (Core.Utility.ApplicationInformation.IsPerfMonActive)
            {
                Metrics.NumberOfHandlesLoaded.Instance.Increment();
            }
            return handle;
        }

        /// <summary>
        /// Binds the targets of every handle loaded so far, and of those that binding loads, so
        /// that nothing more needs to be read; closes the provider when <paramref name="bDetach"/>.
        /// </summary>
        public void BindPendingHandles(bool bDetach)
        {
            while (mPendingHandles.Count > 0)
            {
                // The list is swapped out before it runs, because binding loads records that may
                // queue further handles; the loop ends when a pass adds none.
                List<Action> pending = mPendingHandles;
                mPendingHandles = new List<Action>();
                foreach (Action bind in pending)
                {
                    bind();
                }
            }
            if (bDetach)
            {
                // Closes after binding; for a loading provider this drops the reader, so nothing
                // more can be loaded from the image.
                Close();
            }
        }

        /// <summary>
        /// The descriptors of the child storages of the given type that this one embeds.
        /// </summary>
        public StorageProviderDescriptorEmbeddedChildStorage[] GetImportEntryGuids(EmbeddedStorageType type)
        {
            // Returns an empty array when no embedded storage has that type.
            List<StorageProviderDescriptorEmbeddedChildStorage> descriptors = new List<StorageProviderDescriptorEmbeddedChildStorage>();
            foreach (EmbeddedEntry embedded in mEmbedded)
            {
                if (embedded.Descriptor.StorageType == type)
                {
                    descriptors.Add(embedded.Descriptor);
                }
            }
            return descriptors.ToArray();
        }

        #endregion

        #region IStorageProvider

        Guid IStorageProvider.UniqueIdentifier
        {
            get { return mUniqueIdentifier; }
        }

        IStorageContext IStorageProvider.Context
        {
            get { return mContext; }
        }

        /// <summary>
        /// Saves the object as the root of the named stream.
        /// </summary>
        public void SaveObject(string identifier, object o)
        {
            if (!IsWriting)
            {
                throw new InvalidOperationException("The storage is not open for saving.");
            }
            IStorageObject storageObject = o as IStorageObject;
            if (storageObject == null)
            {
                return;
            }
            // An object already written, whether as a nested record or by an earlier SaveObject,
            // is not written again; the name just points at its marker.
            ObjectTableEntry entry = mObjects.GetEntryForObject(storageObject, true);
            uint markerIdentifier = entry != null ? entry.MarkerIdentifier : 0;
            if (markerIdentifier == 0)
            {
                RegisteredType registeredType = Singletons.RegisteredTypeManager.Query(storageObject);
                if (registeredType == null)
                {
                    // Non-storage objects and unregistered types are skipped without notice, and
                    // the stream name is not set.
                    return;
                }
                markerIdentifier = WriteRecord(storageObject, registeredType);
            }
            // Names are root streams in scope 0; saving under a name already used replaces it.
            mStreams[StreamKey(0, identifier)] = markerIdentifier;
        }

        public object LoadObject(string identifier)
        {
            uint markerIdentifier;
            // Null when not loading, or when nothing was saved under the name.
            if (mReader == null || !mStreams.TryGetValue(StreamKey(0, identifier), out markerIdentifier))
            {
                return null;
            }
            IStorageObject storageObject = LoadRecord(mMarkers.Get(markerIdentifier));
            // With the Full flag, every deferred handle is bound before returning, so deferred
            // references are loaded as well.
            if (mContext.HasFlag(StorageContextFlags.Full))
            {
                BindPendingHandles(false);
            }
            return storageObject;
        }

        void IStorageProvider.LoadObject(string identifier, IStorageObject knownDestination)
        {
            uint markerIdentifier;
            // Does nothing when not loading or when the name is absent.
            if (mReader != null && mStreams.TryGetValue(StreamKey(0, identifier), out markerIdentifier))
            {
                LoadRecord(mMarkers.Get(markerIdentifier), knownDestination);
            }
        }

        public void BindHandle<T>(StorageObjectHandle<T> handle) where T : class, IStorageObject
        {
            // Null handles, bound handles and handles without a marker are left alone.
            if (handle == null || handle.HasTarget || !handle.HasHandle)
            {
                return;
            }
            T target = LoadRecord(mMarkers.Get(handle.Handle)) as T;
            // A record that does not load, or that loads as a type other than T, leaves the handle
            // unbound.
            if (target != null)
            {
                handle.Target = target;
                if (Core.Utility.ApplicationInformation.IsPerfMonActive)
                {
                    Metrics.NumberOfHandlesBound.Instance.Increment();
                }
            }
        }

        /// <summary>
        /// Tells the registered type of the handle's target without loading it.
        /// </summary>
        void IStorageProvider.BindHandle<T>(StorageObjectHandle<T> handle, out RegisteredType type)
        {
            type = null;
            MarkerTableEntry marker = handle == null ? null : mMarkers.Get(handle.Handle);
            if (marker != null && mReader != null)
            {
                // Skips the uint marker identifier that opens the record and reads only the type
                // Guid, so no object is created. The type returned is the currently registered
                // one, not a version copy, and the read moves the shared reader.
                BinaryReader reader = ReaderAt(marker.Location + sizeof(uint));
                type = Singletons.RegisteredTypeManager.Query(new Guid(reader.ReadBytes(16)));
            }
        }

        public IStorageProvider LoadEmbeddedStorage(StorageProviderDescriptorEmbeddedChildStorage descriptor)
        {
            foreach (EmbeddedEntry embedded in mEmbedded)
            {
                // Matched by Guid only; the first match is opened once and kept on its entry, so
                // later calls get the same provider.
                if (embedded.Descriptor.Guid == descriptor.Guid)
                {
                    if (embedded.Provider == null)
                    {
                        StorageContext context = new StorageContext(embedded.Descriptor);
                        // The child is loaded under the same flags as this provider.
                        context.Flags = mContext.Flags;
                        BinaryReader reader = new BinaryReader(new MemoryStream(embedded.Image));
                        embedded.Provider = new StorageProvider(context, reader);
                    }
                    return embedded.Provider;
                }
            }
            // Null for an unknown Guid.
            return null;
        }

        public bool FindHandle(object source, out StorageObjectHandle<IStorageObject> handle)
        {
            handle = null;
            // Only storage objects and handles can have entries.
            if (!(source is IStorageObject) && !(source is IStorageObjectHandle))
            {
                return false;
            }
            ObjectTableEntry entry = mObjects.GetEntryForObject(source);
            // False for objects that have no marker in this provider, that is, objects neither
            // written nor loaded through it.
            if (entry == null || entry.MarkerIdentifier == 0)
            {
                return false;
            }
            // The handle is already bound to the entry's object.
            handle = new StorageObjectHandle<IStorageObject>(this, entry.MarkerIdentifier, entry.Object);
            return true;
        }

        /// <summary>
        /// Pushes the named stream of the current scope: a new one when saving, the saved one
        /// (or null) when loading.
        /// </summary>
        public IStorageStream PushStream(string identifier)
        {
            StorageStream current = mContext.CurrentStream;
            // Streams are scoped by the current stream's Scope; at the root, with no stream
            // pushed, scope 0 is used, the same scope as SaveObject's names.
            return PushStream(current == null ? 0 : current.Scope, identifier);
        }

        internal StorageStream PushStream(uint scope, string identifier)
        {
            StorageStream stream;
            if (IsWriting)
            {
                // When saving, a stream always starts at the current body position.
                stream = BeginStream(scope, identifier);
            }
            else
            {
                uint markerIdentifier;
                MarkerTableEntry marker = mStreams.TryGetValue(StreamKey(scope, identifier), out markerIdentifier) ? mMarkers.Get(markerIdentifier) : null;
                // When loading, returns null and pushes nothing if the name was not saved in this
                // scope.
                if (marker == null || mReader == null)
                {
                    return null;
                }
                stream = new StorageStream(this, markerIdentifier, null, marker.Location);
                // A stream saved in the middle of the current one is stepped over by it.
                StorageStream current = mContext.CurrentStream;
                // The skip happens only on an exact match: the current stream must be at the named
                // stream's first byte, as it is when reading reaches the point where that stream
                // was written.
                if (current != null && current.Position == marker.Location)
                {
                    current.Position = marker.Location + marker.Length;
                }
            }
            mContext.PushStream(stream);
            return stream;
        }

        bool IStorageProvider.IsSavingObject(object o)
        {
            // Both methods ask the context whether the object is currently being stored; IsWriting
            // decides which direction counts.
            return IsWriting && mContext.IsCurrentlyStored(o);
        }

        bool IStorageProvider.IsLoadingObject(object o)
        {
            return !IsWriting && mContext.IsCurrentlyStored(o);
        }

        IStorageProviderImports IStorageProvider.Imports
        {
            get { return this; }
        }

        IStorageProviderIdentifiers IStorageProvider.Identifiers
        {
            get { return this; }
        }

        StorageObjectState IStorageProvider.GetStorageObjectState(StorageObjectStates state)
        {
            return mStates[(byte)state];
        }

        /// <summary>
        /// Objects are held by the object table weakly, so there are no references to count.
        /// </summary>
        void IStorageProvider.ReleaseReferences(IStorageObject storageObject)
        {
        }

        /// <summary>
        /// Empty as well; no references are counted.
        /// </summary>
        void IStorageProvider.AcquireReferences(IStorageObject storageObject)
        {
        }

        /// <summary>
        /// Drops the entries of objects that are gone; each counts as a zombie cleaned up.
        /// </summary>
        void IStorageProvider.GCObjectTable()
        {
            // The drop in the entry count after collection is counted as zombies, one increment
            // each: 120 entries falling to 115 adds 5.
            ulong count = mObjects.EntriesByObjectCount;
            mObjects.CollectObjectTableEntry();
            if (Core.Utility.ApplicationInformation.IsPerfMonActive)
            {
                for (ulong zombie = mObjects.EntriesByObjectCount; zombie < count; ++zombie)
                {
                    Metrics.NumberOfZombies.Instance.Increment();
                }
            }
        }

        #endregion

        #region IStorageProviderIdentifiers

        void IStorageProviderIdentifiers.AcquireIdentification(IStorageObjectIdentified identifiedObject)
        {
            StorageObjectIdentificationRecord record;
            // A new unique identifier from the pool, at version 0, entered in the object table so
            // that lookups by identifier find this object.
            record.UniqueIdentifier = mIdentifiers.AcquireIdentifier();
            record.VersionIdentifier = 0;
            identifiedObject.Identification = record;
            mObjects.SetIdentifierForObject(identifiedObject, record.UniqueIdentifier).ObjectIdentifier = record.UniqueIdentifier;
        }

        void IStorageProviderIdentifiers.RecycleIdentification(uint uniqueIdentifier)
        {
            // The identifier is dropped from the object table before it goes back to the pool for
            // reuse.
            mObjects.RemoveEntryByIdentifier(uniqueIdentifier);
            mIdentifiers.RecycleIdentifier(uniqueIdentifier);
        }

        bool IStorageProviderIdentifiers.GetIdentificationFromUniqueIdentifier(uint uniqueIdentifier, out StorageObjectIdentificationRecord identification)
        {
            // A live object's identification is preferred and the saved entry is used otherwise;
            // the result is false when neither exists.
            ObjectTableEntry entry = mObjects.GetEntryForIdentifier(uniqueIdentifier);
            IStorageObjectIdentified identified = entry == null ? null : entry.Object as IStorageObjectIdentified;
            if (identified != null)
            {
                identification = identified.Identification;
                return true;
            }
            IdentifierEntry stored = mIdentifiers.Get(uniqueIdentifier);
            identification = stored == null ? default(StorageObjectIdentificationRecord) : stored.Record;
            return stored != null;
        }

        /// <summary>
        /// The identified object, loaded from the image when it is not in memory.
        /// </summary>
        public IStorageObjectIdentified GetObjectFromUniqueIdentifier(uint uniqueIdentifier)
        {
            ObjectTableEntry entry = mObjects.GetEntryForIdentifier(uniqueIdentifier);
            IStorageObjectIdentified identified = entry == null ? null : entry.Object as IStorageObjectIdentified;
            // Loads only identifiers that were saved with a record; otherwise returns null.
            if (identified == null)
            {
                IdentifierEntry stored = mIdentifiers.Get(uniqueIdentifier);
                if (stored != null && stored.MarkerIdentifier != 0)
                {
                    identified = LoadRecord(mMarkers.Get(stored.MarkerIdentifier)) as IStorageObjectIdentified;
                }
            }
            return identified;
        }

        #endregion

        #region IStorageProviderImports

        bool IsImported(IStorageProvider provider, out uint import)
        {
            import = 0;
            // This provider and the source being saved from never count as imports, so their
            // objects are written into the body as records or references.
            if (provider == null || provider == this || provider == mSource)
            {
                return false;
            }
            // A linear scan that matches by provider object.
            foreach (KeyValuePair<uint, ImportEntry> entry in mImports)
            {
                if (entry.Value.Provider == provider)
                {
                    import = entry.Key;
                    return true;
                }
            }
            return false;
        }

        void IStorageProviderImports.IncrementImports(IStorageProvider importedProvider)
        {
            uint import;
            if (IsImported(importedProvider, out import))
            {
                // An existing import just counts one more reference.
                mImports[import].References++;
                return;
            }
            if (importedProvider == null || importedProvider == this)
            {
                return;
            }
            ImportEntry entry = new ImportEntry();
            entry.Provider = importedProvider;
            entry.References = 1;
            // A new import keeps what Resolve needs to reopen it after loading: the file name for
            // a file-based provider, or the child Guid for an embedded one; the other field stays
            // null or empty.
            StorageProviderDescriptorFile file = importedProvider.Context.Descriptor as StorageProviderDescriptorFile;
            entry.FileName = file == null ? null : file.FileName;
            StorageProviderDescriptorEmbeddedChildStorage child = importedProvider.Context.Descriptor as StorageProviderDescriptorEmbeddedChildStorage;
            entry.EmbeddedGuid = child == null ? Guid.Empty : child.Guid;
            mImports.Add(NextImportIdentifier(), entry);
        }

        uint NextImportIdentifier()
        {
            // The lowest free key starting from 1: with imports 1, 2 and 4, the next is 3. 0 is
            // never handed out.
            uint identifier = 1;
            while (mImports.ContainsKey(identifier))
            {
                ++identifier;
            }
            return identifier;
        }

        void IStorageProviderImports.DecrementImports(IStorageProvider importedProvider)
        {
            uint import;
            // The import is removed when its count reaches 0; unknown providers are ignored.
            if (IsImported(importedProvider, out import) && --mImports[import].References <= 0)
            {
                mImports.Remove(import);
            }
        }

        /// <summary>
        /// The imported provider's document is saved inside this storage, as a child storage that
        /// can be opened from it again.
        /// </summary>
        void IStorageProviderImports.EmbedChildImport(IStorageProvider importedProvider, EmbeddedStorageType storageType)
        {
            foreach (EmbeddedEntry embedded in mEmbedded)
            {
                // A provider is embedded only once.
                if (embedded.Provider == importedProvider)
                {
                    return;
                }
            }
            StorageProviderDescriptorEmbeddedChildStorage descriptor = importedProvider.Context.Descriptor as StorageProviderDescriptorEmbeddedChildStorage;
            EmbeddedEntry entry = new EmbeddedEntry();
            // A child that already has an embedded descriptor keeps its Guid; any other child gets
            // a new one of the given type.
            entry.Descriptor = descriptor ?? new StorageProviderDescriptorEmbeddedChildStorage(Guid.NewGuid(), storageType);
            entry.Provider = importedProvider;
            mEmbedded.Add(entry);
            ((IStorageProviderImports)this).IncrementImports(importedProvider);
            // Embedding also counts as an import reference, and the Guid is stamped on that import
            // so that Resolve can reopen it from the embedded image.
            foreach (ImportEntry import in mImports.Values)
            {
                if (import.Provider == importedProvider)
                {
                    import.EmbeddedGuid = entry.Descriptor.Guid;
                }
            }
        }

        void IStorageProviderImports.UnEmbedChildImport(IStorageProvider importedProvider)
        {
            // Removes the embedding, along with the reference that EmbedChildImport added.
            mEmbedded.RemoveAll(embedded => embedded.Provider == importedProvider);
            ((IStorageProviderImports)this).DecrementImports(importedProvider);
        }

        bool IStorageProviderImports.GetImport(IStorageProvider importedProvider, out StorageProviderImportRecord importRecord)
        {
            uint import;
            importRecord = new StorageProviderImportRecord();
            // Returns false with an empty record when the provider is not imported.
            if (!IsImported(importedProvider, out import))
            {
                return false;
            }
            importRecord.ImportIdentifier = import;
            importRecord.Provider = importedProvider;
            return true;
        }

        /// <summary>
        /// The provider of an import: an embedded child storage of this one, or a file that the
        /// host opens.
        /// </summary>
        IStorageProvider IStorageProviderImports.Resolve(uint importRecordId)
        {
            ImportEntry import;
            if (!mImports.TryGetValue(importRecordId, out import))
            {
                return null;
            }
            // The embedded image is tried first, then the file through the host; the opened
            // provider is kept on the entry for later calls.
            if (import.Provider == null && import.EmbeddedGuid != Guid.Empty)
            {
                foreach (EmbeddedEntry embedded in mEmbedded)
                {
                    if (embedded.Descriptor.Guid == import.EmbeddedGuid)
                    {
                        import.Provider = LoadEmbeddedStorage(embedded.Descriptor);
                    }
                }
            }
            if (import.Provider == null && !string.IsNullOrEmpty(import.FileName) && Singletons.StorageProviderHost != null)
            {
                import.Provider = Singletons.StorageProviderHost.Resolve(new StorageProviderDescriptorFile(import.FileName));
            }
            // Null when neither route opens a provider.
            return import.Provider;
        }

        #endregion

        #region Activation

        /// <summary>
        /// Hands the provider that activated objects belong to to their constructors.
        /// </summary>
        class ActivationContextForProvider : IRegisteredTypeActivationContext
        {
            StorageProvider mProvider;

            internal ActivationContextForProvider(StorageProvider provider)
            {
                mProvider = provider;
            }

            IStorageProvider IRegisteredTypeActivationContext.StorageProvider
            {
                // Read on each call, so a subclass that overrides ActivationProvider decides what
                // activated objects are given.
                get { return mProvider.ActivationProvider; }
            }
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            // Closes first, so a saving provider writes its image at this point.
            Close();
            mPendingHandles.Clear();
            foreach (EmbeddedEntry embedded in mEmbedded)
            {
                // Only children opened from saved bytes are disposed; providers embedded from live
                // documents have no Image and are not disposed here.
                if (embedded.Image != null && embedded.Provider is StorageProvider)
                {
                    ((StorageProvider)embedded.Provider).Dispose();
                }
            }
        }

        #endregion

        #region Table entries

        /// <summary>
        /// Where an identified object's record is, for loading it by its unique identifier.
        /// </summary>
        internal class IdentifierEntry : IPoolEntry
        {
            StorageObjectIdentificationRecord mRecord;
            uint mMarkerIdentifier;

            internal void Set(StorageObjectIdentificationRecord record, uint markerIdentifier)
            {
                mRecord = record;
                mMarkerIdentifier = markerIdentifier;
            }

            internal StorageObjectIdentificationRecord Record
            {
                get { return mRecord; }
            }

            internal uint MarkerIdentifier
            {
                get { return mMarkerIdentifier; }
            }

            /// <summary>
            /// Saved once the identifier has a record; Used while it holds a non-zero unique
            /// identifier.
            /// </summary>
            bool IPoolEntry.Saved
            {
                get { return 0 != mMarkerIdentifier; }
            }

            bool IPoolEntry.Used
            {
                get { return 0 != mRecord.UniqueIdentifier; }
            }

            uint IPoolEntry.Identifier
            {
                get { return mRecord.UniqueIdentifier; }
            }

            /// <summary>
            /// Three uints: the unique identifier, the version identifier and the marker
            /// identifier; Load reads them in the same order.
            /// </summary>
            void IPoolEntry.Save(BinaryWriter writer)
            {
                writer.Write(mRecord.UniqueIdentifier);
                writer.Write(mRecord.VersionIdentifier);
                writer.Write(mMarkerIdentifier);
            }

            void IPoolEntry.Load(BinaryReader reader, ulong fileVersion)
            {
                mRecord.UniqueIdentifier = reader.ReadUInt32();
                mRecord.VersionIdentifier = reader.ReadUInt32();
                mMarkerIdentifier = reader.ReadUInt32();
            }
        }

        /// <summary>
        /// Another provider that objects of this one refer to.
        /// </summary>
        class ImportEntry
        {
            /// <summary>
            /// Provider is null for entries read from an image until Resolve opens it; References
            /// counts IncrementImports calls minus DecrementImports calls.
            /// </summary>
            internal IStorageProvider Provider;
            internal int References;
            internal string FileName;
            internal Guid EmbeddedGuid;
        }

        /// <summary>
        /// A child storage saved inside this one: its provider once open, else its saved image.
        /// </summary>
        class EmbeddedEntry
        {
            /// <summary>
            /// Descriptor and Image come from the tables on load; Provider is set once the child is
            /// opened, or when it is embedded from a live provider.
            /// </summary>
            internal StorageProviderDescriptorEmbeddedChildStorage Descriptor;
            internal IStorageProvider Provider;
            internal byte[] Image;

            /// <summary>
            /// The child's image: its document saved afresh when it is open, else the saved bytes.
            /// </summary>
            internal byte[] GetImage()
            {
                StorageProvider provider = Provider as StorageProvider;
                // Needs a host that knows the provider's document; without one, the saved bytes
                // are returned.
                IDocument document = provider == null || Singletons.StorageProviderHost == null ? null : Singletons.StorageProviderHost.GetDocumentForStorageProvider(provider);
                if (document != null)
                {
                    MemoryStream image = new MemoryStream();
                    // A fresh writer provider with the child's provider as its source, so its
                    // header keeps the child's created info and thumbnails and its identifiers
                    // continue; the document is saved as the root object "Document".
                    StorageProvider journal = new StorageProvider(provider, new StorageContext(provider.Context), new BinaryWriter(image));
                    journal.SaveObject("Document", document);
                    journal.Close();
                    return image.ToArray();
                }
                return Image;
            }
        }

        #endregion
    }
}
