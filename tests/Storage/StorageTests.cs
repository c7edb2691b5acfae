/*
 * Saves a small tree of storage objects to a project file and loads it back to test headers,
 * handles, migration, cloning and undo images. Part writes a base section, a name, a handle, an
 * owned Part, a named notes stream and an end marker. Load reads them back in the same order.
 * PartFactory is registered once, so loading can create Parts. Save and Open work on temporary
 * files. Streams opened for reading stay open until Dispose, because handles can be bound after
 * loading.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using MemoryFileStream = Autodesk.Catalyst.Components.IO.MemoryFileStream;
using Autodesk.Catalyst.Components.Interfaces.Cloning;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Storage.Binary;
using Autodesk.Catalyst.Components.Storage.Cloning;
using Autodesk.Catalyst.Components.Storage.Utilities;
using Xunit;

namespace Tests.Storage
{
    /// <summary>
    /// A storage object as documents are made of: a base section, a name, a part shared by
    /// handle, a part of its own, and notes in a named stream.
    /// </summary>
    public class Part : StorageObjectIdentified
    {
        /// <summary>
        /// Static, so Dispose resets it to null. While it is set, every Part load asks its context
        /// to run this migrator.
        /// </summary>
        public static Migrator MigrateOnLoad;
        public string Name;
        public string Notes;
        public StorageObjectHandle<Part> Shared;
        public Part Own;

        public Part(IStorageProvider provider, string name) : base(provider) { Name = name; }
        public Part(IRegisteredTypeActivationContext context) : base(context) { }

        /// <summary>
        /// Load must read these entries in exactly this order. The base section sits between
        /// PushBase and PopBase, and the notes go into their own named sub-stream.
        /// </summary>
        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Save(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.SaveString("Name", Name);
            context.CurrentStream.SaveHandle("Shared", Shared);
            context.CurrentStream.SaveStorageObject("Own", Own);
            IStorageStream notes = context.CurrentStream.PushStream("Notes");
            notes.SaveString("Notes", Notes);
            notes.Close();
            context.CurrentStream.SaveInt32("End", 42);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Load(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.LoadString("Name", out Name);
            context.CurrentStream.LoadHandle("Shared", out Shared);
            context.CurrentStream.LoadStorageObject("Own", out Own);
            IStorageStream notes = context.CurrentStream.PushStream("Notes");
            notes.LoadString("Notes", out Notes);
            notes.Close();
            int end;
            context.CurrentStream.LoadInt32("End", out end);
            // The marker 42 is checked last. If Load drifts out of step with Save, this check
            // fails.
            Assert.Equal(42, end);
            if (MigrateOnLoad != null)
            {
                // Each loaded Part makes this call. The counting test checks that each Part is
                // migrated once.
                context.RequiresMigration(MigrateOnLoad);
            }
        }
    }

    public class PartFactory : RegisteredTypeFactory
    {
        public static readonly Guid TypeGuid = new Guid("5e0e2a49-9b6f-4a8e-8c51-2f9d0c7a6b13");
        public static readonly PartFactory Instance = new PartFactory();
        RegisteredTypes mTypes = new RegisteredTypes();

        public PartFactory()
        {
            // Registers Part under TypeGuid, so a saved Part can be created again by the loader.
            mTypes.Register(new RegisteredType(this, typeof(Part), 1, TypeGuid, 1));
        }

        public override Guid UniqueIdentifier { get { return new Guid("0b6a3f55-1d7c-4f0e-9a43-77c1e2d9b0aa"); } }
        public override RegisteredTypes RegisteredTypes { get { return mTypes; } }
        /// <summary>
        /// Uses the activation-context constructor, which sets no fields. Load then fills them in
        /// from the stream.
        /// </summary>
        public override object Create(RegisteredType registeredType, IRegisteredTypeActivationContext context) { return new Part(context); }
    }

    public class CountingMigrator : Migrator
    {
        /// <summary>
        /// Kept in call order, so the test can check both how many objects were migrated and in
        /// what order.
        /// </summary>
        public List<IStorageObject> Migrated = new List<IStorageObject>();
        public override void Migrate(IStorageObject storageObject) { Migrated.Add(storageObject); }
    }

    public class StorageTests : IDisposable
    {
        /// <summary>
        /// The second file is this path plus "2". It is needed when the first file is still held
        /// open.
        /// </summary>
        readonly string mFile = Path.Combine(Path.GetTempPath(), "storage-" + Guid.NewGuid().ToString("N") + ".ipb");
        /// <summary>
        /// Read streams stay open because handles bind on demand. They are closed before the files
        /// are deleted, since deleting a file that another stream holds open without delete sharing
        /// fails.
        /// </summary>
        readonly List<Stream> mOpen = new List<Stream>();

        static StorageTests()
        {
            // A static constructor runs once per class, so the factory is registered once, however
            // many tests run.
            Singletons.RegisteredTypeManager.RegisterTypeFactory(PartFactory.Instance);
        }

        public void Dispose()
        {
            Part.MigrateOnLoad = null;
            mOpen.ForEach(stream => stream.Close());
            File.Delete(mFile);
            File.Delete(mFile + "2");
        }

        static StorageProvider NewDocumentStorage()
        {
            return new StorageProvider(new StorageContext(new StorageProviderDescriptorMemory()));
        }

        /// <summary>
        /// Saves as DocumentStorage.SaveNative does: a provider over the file, made from the one
        /// the document lives in.
        /// </summary>
        static StorageProvider Save(StorageProvider source, string file, Part document, Action<StorageProvider> beforeClose = null)
        {
            using (MemoryFileStream stream = new MemoryFileStream(file, FileMode.Create, FileAccess.ReadWrite))
            {
                // The file provider is built over the document's provider, with a context copied
                // from it.
                StorageProvider journal = new StorageProvider(source, new StorageContext(source.Context), new Autodesk.Catalyst.Components.IO.BinaryWriter(stream));
                ((IStorageProvider)journal).SaveObject("Document", document);
                // Runs after the object is saved but before Close, so header values set here, such
                // as thumbnails, end up in the file.
                beforeClose?.Invoke(journal);
                journal.Close();
                // Writes the stream's cached bytes to the file before the stream is disposed. The
                // header tests then read that file from disk.
                stream.SaveCacheToDisk();
                return journal;
            }
        }

        /// <summary>
        /// Opens as DocumentStorage.OpenNew does.
        /// </summary>
        StorageProvider Open(string file, StorageContextFlags flags = StorageContextFlags.None)
        {
            // The stream is not disposed here. Handles loaded later still read from it, so it is
            // added to mOpen.
            MemoryFileStream stream = new MemoryFileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read);
            mOpen.Add(stream);
            StorageContext context = new StorageContext(new StorageProviderDescriptorFile(file));
            // With Full, all handles are bound during the load. With None, they stay unbound until
            // BindHandle is called.
            context.Flags = flags;
            return new StorageProvider(context, new Autodesk.Catalyst.Components.IO.BinaryReader(stream));
        }

        static Part Document(StorageProvider storage)
        {
            Part document = new Part(storage, "document") { Notes = "notes" };
            Part shared = new Part(storage, "shared");
            document.Shared = new StorageObjectHandle<Part>(shared);
            // Both the document and its own Part hold handles to one shared Part. That Part has no
            // owner of its own, so it is saved only through these handles.
            document.Own = new Part(storage, "own") { Shared = new StorageObjectHandle<Part>(shared) };
            return document;
        }

        [Fact]
        public void ProjectFileHeaderIsReadBackWithoutOpeningTheFile()
        {
            Save(NewDocumentStorage(), mFile, Document(NewDocumentStorage()), journal =>
            {
                journal.HeaderInformation.ThumbnailLarge = new Bitmap(64, 48);
                journal.HeaderInformation.ThumbnailSmall = new Bitmap(16, 12);
            });

            HeaderInfo header;
            // Passing true reads the thumbnails too. The call at 451 passes false and gets no
            // thumbnail.
            Assert.True(HeaderInfoUtil.LoadFileHeaderInfo(mFile, out header, true));
            Assert.True(header.IsHeaderLoaded && header.HasCreatedInfo && header.HasThumbnail());
            Assert.Equal(new Size(64, 48), header.ThumbnailLarge.Size);
            // Only the large and small thumbnails were set, so the medium one reads back as null.
            Assert.Null(header.ThumbnailMedium);
            Assert.Equal(new Size(16, 12), header.ThumbnailSmall.Size);
            Assert.Equal(Environment.UserName, header.UserName);
            // On a first save, the created and saved dates are the same, and the backup version is
            // 1.
            Assert.Equal(header.SavedDate, header.CreatedDate);
            Assert.Equal(1, header.BackupVersion);

            Assert.True(HeaderInfoUtil.LoadFileHeaderInfo(mFile, out header, false));
            Assert.False(header.HasThumbnail());
        }

        [Fact]
        public void FileThatIsNotAProjectGivesFalseNotAThrow()
        {
            HeaderInfo header;
            File.WriteAllText(mFile, "not a project file");
            Assert.False(HeaderInfoUtil.LoadFileHeaderInfo(mFile, out header, true));

            Save(NewDocumentStorage(), mFile + "2", Document(NewDocumentStorage()));
            byte[] cut = File.ReadAllBytes(mFile + "2");
            // Cutting a valid project to 30 bytes leaves a file with a real start but no complete
            // header.
            Array.Resize(ref cut, 30);
            File.WriteAllBytes(mFile, cut);
            Assert.False(HeaderInfoUtil.LoadFileHeaderInfo(mFile, out header, true));

            // A text file, a cut file and a missing path must each give false rather than throw.
            Assert.False(HeaderInfoUtil.LoadFileHeaderInfo(mFile + ".missing", out header, true));
        }

        [Fact]
        public void ResavingKeepsCreationAndThumbnailsAndMovesTheBackupSlot()
        {
            Save(NewDocumentStorage(), mFile, Document(NewDocumentStorage()), journal => journal.HeaderInformation.ThumbnailLarge = new Bitmap(8, 8));
            StorageProvider opened = Open(mFile);
            Part document = (Part)((IStorageProvider)opened).LoadObject("Document");
            // The resave goes to the second file, because the first is still open for reading.
            // Starting from the opened provider keeps the creation date and the large thumbnail,
            // while the backup version goes from 1 to 2.
            Save(opened, mFile + "2", document);

            HeaderInfo first, second;
            HeaderInfoUtil.LoadFileHeaderInfo(mFile, out first);
            HeaderInfoUtil.LoadFileHeaderInfo(mFile + "2", out second);
            Assert.Equal(first.CreatedDate, second.CreatedDate);
            Assert.Equal(2, second.BackupVersion);
            Assert.Equal(new Size(8, 8), second.ThumbnailLarge.Size);
        }

        [Fact]
        public void LoadingKeepsSharingBindsHandlesOnDemandAndRunsMigrationsOnce()
        {
            StorageProvider storage = NewDocumentStorage();
            Part saved = Document(storage);
            Save(storage, mFile, saved);
            CountingMigrator migrator = new CountingMigrator();
            // Registered as the migration plug-in registers its migrators: only those are run.
            new Migrators(true).Add(migrator);
            // From here on, every Part load requests this migrator, including Parts loaded later
            // through BindHandle.
            Part.MigrateOnLoad = migrator;

            StorageProvider opened = Open(mFile);
            IStorageProvider provider = opened;
            Part document = (Part)provider.LoadObject("Document");

            Assert.Equal("document", document.Name);
            Assert.Equal("notes", document.Notes);
            Assert.Equal("own", document.Own.Name);
            // The handle is loaded but stays unbound until BindHandle is called.
            Assert.False(document.Shared.HasTarget);
            provider.BindHandle(document.Shared);
            provider.BindHandle(document.Own.Shared);
            // Both handles point to the same Part, so sharing survives the load and the shared
            // Part is not loaded twice.
            Assert.Same(document.Own.Shared.Target, document.Shared.Target);
            // The loaded object is found by the unique identifier the original had, so identifiers
            // are kept through save and load.
            Assert.Same(document.Own, provider.Identifiers.GetObjectFromUniqueIdentifier(saved.Own.Identification.UniqueIdentifier));
            // Three entries for three Parts, even though the shared Part is reached by two
            // handles. The shared Part comes last because the binding at 506 loaded it.
            Assert.Equal(new IStorageObject[] { document.Own, document, document.Shared.Target }, migrator.Migrated);

            // The notes can also be read straight from the file, through the stream named
            // "Document" and its "Notes" sub-stream.
            IStorageStream notes = provider.PushStream("Document").PushStream("Notes");
            string text;
            notes.LoadString("Notes", out text);
            Assert.Equal("notes", text);
        }

        [Fact]
        public void FullLoadBindsEveryHandleSoTheFileCanBeClosed()
        {
            StorageProvider storage = NewDocumentStorage();
            Save(storage, mFile, Document(storage));

            StorageProvider opened = Open(mFile, StorageContextFlags.Full);
            Part document = (Part)((IStorageProvider)opened).LoadObject("Document");
            // The provider and its streams are closed before the handle is checked, so a Full load
            // must not need the file afterwards.
            opened.Close();
            mOpen.ForEach(stream => stream.Close());

            Assert.True(document.Shared.HasTarget);
            Assert.Equal("shared", document.Shared.Target.Name);
        }

        [Fact]
        public void LoadedHandleIsFoundInAHashedCollectionByAHandleToItsTarget()
        {
            StorageProvider storage = NewDocumentStorage();
            Save(storage, mFile, Document(storage));

            Part document = (Part)((IStorageProvider)Open(mFile, StorageContextFlags.Full)).LoadObject("Document");
            Assert.True(document.Shared.HasHandle && document.Shared.HasTarget);
            HashSet<StorageObjectHandle<Part>> keys = new HashSet<StorageObjectHandle<Part>> { document.Shared };
            // A handle loaded from the file and a new handle to the same target must count as
            // equal, with equal hashes; otherwise the set lookup fails.
            Assert.True(keys.Contains(new StorageObjectHandle<Part>(document.Shared.Target)));
        }

        [Fact]
        public void CloneCopiesPreparedObjectsAndSharesTheOthers()
        {
            StorageProvider storage = NewDocumentStorage();
            Part document = Document(storage);
            ClonePreparationContext preparation = new ClonePreparationContext();
            preparation.PrepareForCloning(document);
            // Only the document and its own Part are prepared. The shared Part is not, so the copy
            // should point to the same shared object.
            preparation.PrepareForCloning(document.Own);

            MemoryStream image = new MemoryStream();
            StorageContext context = new StorageContext(new StorageProviderDescriptorMemory()) { Flags = StorageContextFlags.Clone };
            CloneStorageProvider writer = new CloneStorageProvider(storage, context, new BinaryWriter(image), preparation);
            ((IStorageProvider)writer).SaveObject("Ser0", document);
            writer.Close();

            image.Position = 0;
            context = new StorageContext(new StorageProviderDescriptorMemory()) { Flags = StorageContextFlags.Clone };
            // The reader gets no source provider, yet the copy must end up with the original
            // storage as its provider.
            Part copy = (Part)((IStorageProvider)new CloneStorageProvider(context, new BinaryReader(image))).LoadObject("Ser0");

            Assert.NotSame(document, copy);
            Assert.NotSame(document.Own, copy.Own);
            // The unprepared shared Part is not duplicated. The copy's handle points to the very
            // same object.
            Assert.Same(document.Shared.Target, copy.Shared.Target);
            Assert.Same(storage, copy._StorageProvider);
        }

        /// <summary>
        /// As TransactionForObject keeps undo states: the object's image only, pointing at the
        /// other objects in memory, restored into the same object.
        /// </summary>
        [Fact]
        public void UndoImageRestoresAnObjectInPlaceAndKeepsItsReferences()
        {
            // The undo test saves and restores the object with these two flags.
            const StorageContextFlags undo = StorageContextFlags.CONTEXT_LOCKUP | StorageContextFlags.CONTEXT_REDUCED_HEADER;
            StorageProvider storage = NewDocumentStorage();
            Part shared = new Part(storage, "shared");
            Part part = new Part(storage, "before") { Shared = new StorageObjectHandle<Part>(shared) };
            MemoryStream image = new MemoryStream();
            StorageProvider writer = new StorageProvider(storage, new StorageContext(storage.Context) { Flags = undo }, new BinaryWriter(image));
            ((IStorageProvider)writer).SaveObject("State", part);
            writer.Close();

            part.Name = "after";
            // Both fields are changed after the image is taken. The restore must bring back the
            // name and the handle.
            part.Shared = null;
            image.Position = 0;
            StorageContext context = new StorageContext(storage.Context) { Flags = undo };
            ((IStorageProvider)new StorageProvider(context, new BinaryReader(image))).LoadObject("State", part);
            Assert.Equal("before", part.Name);
            // The handle is restored to the shared Part that is still in memory, not to a copy of
            // it.
            Assert.Same(shared, part.Shared.Target);
        }
    }
}
