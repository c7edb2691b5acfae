/*
 * Exposes a framework snapshot to COM clients through a block of unmanaged memory that holds a
 * SnapshotRoot. The constructor allocates that block, initialises it and stores the snapshot in
 * it. Every getter then reads the snapshot back through ModuleGlobals.GetSnapshotRoot, and the
 * finalizer releases the block. PublishArea and TableAnnotations follow the snapshot's document to
 * its active sheet and wrap what they find in this assembly's PublishArea and TableAnnotation
 * types. They return null or an empty array wherever a link is missing.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using FrameworkSnapshot = Autodesk.Catalyst.Components.Framework.Objects.Snapshot;

namespace Autodesk.Catalyst.Novastar.Automation
{
    /// <summary>
    /// A snapshot of the program, kept in its root: its name, description, id, thumbnail, the
    /// publish area of its sheet and the table annotations it shows.
    /// </summary>
    [ComVisible(true), Guid("3E7B9C10-4F2A-4D86-A1C5-6B0E8D2F4A93"), ProgId("Catalyst.Snapshot")]
    public unsafe class Snapshot : SequenceEntry
    {
        /// <summary>
        /// Points at unmanaged memory that this object owns from construction until the finalizer
        /// runs; every member reads through it.
        /// </summary>
        private SnapshotRoot* mRoot;

        internal Snapshot(FrameworkSnapshot snapshot)
        {
            // Marshal.AllocHGlobal does not zero the block, so the root is initialised before the
            // snapshot is set into it.
            mRoot = (SnapshotRoot*)Marshal.AllocHGlobal(sizeof(SnapshotRoot));
            ModuleGlobals.InitSnapshotRoot(mRoot);
            ModuleGlobals.SetSnapshotRoot(mRoot, snapshot);
        }

        ~Snapshot()
        {
            // The root is released before its memory is freed, because FreeSnapshotRoot is handed
            // the pointer into that block.
            ModuleGlobals.FreeSnapshotRoot(mRoot);
            Marshal.FreeHGlobal((IntPtr)mRoot);
        }

        public string Name
        {
            get { return ModuleGlobals.GetSnapshotRoot(mRoot).DisplayName; }
        }

        public string Description
        {
            get { return ModuleGlobals.GetSnapshotRoot(mRoot).Description; }
        }

        public string UniqueID
        {
            get { return ModuleGlobals.GetSnapshotRoot(mRoot).UniqueID.ToString(); }
        }

        public bool Visible
        {
            get { return ModuleGlobals.GetSnapshotRoot(mRoot).Visible; }
        }

        /// <summary>
        /// The thumbnail as a PNG file's bytes; null while the snapshot has none.
        /// </summary>
        public byte[] Thumbnail
        {
            get
            {
                // The thumbnail is encoded anew on every read, so each call returns a fresh array.
                System.Drawing.Bitmap thumbnail = ModuleGlobals.GetSnapshotRoot(mRoot).Thumbnail;
                if (null == thumbnail)
                    return null;
                using (MemoryStream stream = new MemoryStream())
                {
                    thumbnail.Save(stream, ImageFormat.Png);
                    return stream.ToArray();
                }
            }
        }

        /// <summary>
        /// The publish area of the illustration the snapshot belongs to; null when it keeps none.
        /// </summary>
        public PublishArea PublishArea
        {
            get
            {
                // A document that is not an IllustrationDocument gives null, the same as no
                // document at all.
                Autodesk.Catalyst.Novastar.Components.Documents.Objects.IllustrationDocument document = ModuleGlobals.GetSnapshotDocument((CSnapshot*)mRoot) as Autodesk.Catalyst.Novastar.Components.Documents.Objects.IllustrationDocument;
                if (null == (object)document)
                    return null;
                Autodesk.Catalyst.Novastar.Components.Documents.Objects.IllustrationSheet sheet = document.ActiveModelSheet as Autodesk.Catalyst.Novastar.Components.Documents.Objects.IllustrationSheet;
                // Both the sheet and its publish area must exist; each read wraps the area in a
                // new PublishArea.
                if (null == (object)sheet || null == (object)sheet.PublishArea)
                    return null;
                return new PublishArea(sheet.PublishArea);
            }
        }

        /// <summary>
        /// The visible table annotations of the snapshot's 3D sheet, as SetTablesPublishingOffCanvas
        /// finds them.
        /// </summary>
        public object[] TableAnnotations
        {
            get
            {
                List<object> tables = new List<object>();
                // An empty array, never null, comes back when the document, its 3D sheet, the
                // component instance or that instance's child is missing.
                Autodesk.Catalyst.Components.Model.Objects.ModelDocument document = ModuleGlobals.GetSnapshotDocument((CSnapshot*)mRoot);
                if (null == (object)document)
                    return tables.ToArray();
                Autodesk.Catalyst.Components.Model.Objects.ModelSheet3D sheet = document.ActiveModelSheet as Autodesk.Catalyst.Components.Model.Objects.ModelSheet3D;
                if (null == (object)sheet || null == (object)sheet.Model.ComponentInstance || null == (object)sheet.Model.ComponentInstance.Child)
                    return tables.ToArray();
                foreach (Autodesk.Catalyst.Components.Model.Objects.Annotation annotation in (IEnumerable<Autodesk.Catalyst.Components.Model.Objects.Annotation>)sheet.Model.ComponentInstance.Child.Annotations)
                {
                    Autodesk.Catalyst.Components.Annotations.Objects.TableAnnotation table = annotation as Autodesk.Catalyst.Components.Annotations.Objects.TableAnnotation;
                    // Only TableAnnotation objects whose Visibility is true are wrapped; other
                    // kinds of annotation and hidden tables are skipped.
                    if ((null != (object)table) && table.Visibility)
                        tables.Add(new TableAnnotation(table));
                }
                return tables.ToArray();
            }
        }

        internal override ushort GetSequenceEntryType()
        {
            ushort value;
            // The type is written through a pointer to the local; the root pointer is passed as a
            // CSnapshot pointer, the same way GetSnapshotDocument receives it above.
            ModuleGlobals.GetSnapshotType((CSnapshot*)mRoot, &value);
            return value;
        }
    }
}
