/*
 * Holds the shared state of the document's rendering styles and keeps an ordered, storable list of
 * handles to them. A RenderingStyle keeps a name, a description, two gallery bitmaps, a
 * classification and a bit mask of overrides. Derived kinds make copies through Clone, which fills
 * the new object with CopyTo. RenderingStyleHandles stores StorageObjectHandle references rather
 * than the objects and reads them back through Target. Both types save the base StorageObject part
 * first, inside a PushBase/PopBase pair, and then their own fields; Load reads the same names in
 * the same order.
 */
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// How objects of a document are rendered (shaded, with edges, colour and opacity...): a
    /// named style with its images for the gallery. The kinds of style derive from it; a style
    /// may override the colour or the opacity of what it is applied to.
    /// </summary>
    public abstract class RenderingStyle : StorageObject
    {
        private StorageObjectHandle<Document> mDocument;
        /// <summary>
        /// Every instance gets a fresh GUID string when it is constructed, including through the
        /// activation-context constructor. Load then replaces it with the stored value, and CopyTo
        /// leaves it alone, so a clone keeps its own new identifier.
        /// </summary>
        private string mUniqueIdentifier = System.Guid.NewGuid().ToString();
        private string mName = string.Empty;
        private string mDescription = string.Empty;
        private Bitmap mSmallImage;
        private Bitmap mLargeImage;
        private StyleClassification mStyleClassification = StyleClassification.Preset;
        /// <summary>
        /// Bit flags that SetOverride combines with | and ClearOverride removes with &amp;~. Save
        /// stores them as a single byte.
        /// </summary>
        private OverrideMask mOverrides = OverrideMask.None;

        protected RenderingStyle(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Uses the document's storage provider and keeps a handle to the document. The
        /// activation-context constructor leaves the handle empty until Load fills it.
        /// </summary>
        protected RenderingStyle(Document document)
            : base(document._StorageProvider)
        {
            mDocument = document;
        }

        public Document Document
        {
            get { return mDocument; }
        }

        public string UniqueIdentifier
        {
            get { return mUniqueIdentifier; }
            set { mUniqueIdentifier = value; }
        }

        /// <summary>
        /// The kind of style, by which its tooltips are found.
        /// </summary>
        public virtual string UniqueStyleType
        {
            // Defaults to the runtime class name, so each derived kind gets its own value unless
            // it overrides this.
            get { return GetType().Name; }
        }

        public string Name
        {
            get { return mName; }
            // Setting null stores the empty string, and Description below does the same.
            set { mName = value ?? string.Empty; }
        }

        public string Description
        {
            get { return mDescription; }
            set { mDescription = value ?? string.Empty; }
        }

        public Bitmap SmallImage
        {
            get { return mSmallImage; }
            set { mSmallImage = value; }
        }

        public Bitmap LargeImage
        {
            get { return mLargeImage; }
            set { mLargeImage = value; }
        }

        public StyleClassification StyleClassification
        {
            get { return mStyleClassification; }
            set { mStyleClassification = value; }
        }

        public bool IsOverride(OverrideMask mask)
        {
            // True when any flag of mask is set, not all of them. With one flag stored, asking for
            // that flag together with another still returns true. A mask with no bits always
            // returns false.
            return (mOverrides & mask) != 0;
        }

        public void SetOverride(OverrideMask mask)
        {
            mOverrides |= mask;
        }

        public void ClearOverride(OverrideMask mask)
        {
            // Clears only the flags in mask and leaves the others as they were. Clearing a flag
            // that is not set changes nothing.
            mOverrides &= ~mask;
        }

        /// <summary>
        /// A copy of the style, as a new style of the same document.
        /// </summary>
        public abstract RenderingStyle Clone();

        /// <summary>
        /// Copies the properties of this style to a copy made by Clone.
        /// </summary>
        protected void CopyTo(RenderingStyle other)
        {
            // Copies the document handle and the field values. The two bitmaps are the same
            // objects afterwards, not duplicates, so disposing one style's image affects the copy
            // as well.
            other.mDocument = mDocument;
            other.mName = mName;
            other.mDescription = mDescription;
            other.mSmallImage = mSmallImage;
            other.mLargeImage = mLargeImage;
            other.mStyleClassification = mStyleClassification;
            other.mOverrides = mOverrides;
        }

        public override void Save(IStorageContext context)
        {
            IStorageStream stream = context.CurrentStream;
            // The base part is written inside its own pushed scope before the style's fields. Load
            // pushes the same name in the same order, so changing one method without the other
            // would misread the stream.
            stream.PushBase("StorageObject");
            base.Save(context);
            stream.PopBase();
            stream.SaveHandle("Document", mDocument);
            stream.SaveString("UniqueIdentifier", mUniqueIdentifier);
            stream.SaveString("Name", mName);
            stream.SaveString("Description", mDescription);
            stream.SaveByte("StyleClassification", (byte)mStyleClassification);
            stream.SaveByte("Overrides", (byte)mOverrides);
        }

        public override void Load(IStorageContext context)
        {
            IStorageStream stream = context.CurrentStream;
            stream.PushBase("StorageObject");
            base.Load(context);
            stream.PopBase();
            byte classification;
            byte overrides;
            stream.LoadHandle("Document", out mDocument);
            stream.LoadString("UniqueIdentifier", out mUniqueIdentifier);
            stream.LoadString("Name", out mName);
            stream.LoadString("Description", out mDescription);
            // The enum values are read as raw bytes into locals and are cast only after every
            // field has been read.
            stream.LoadByte("StyleClassification", out classification);
            stream.LoadByte("Overrides", out overrides);
            mStyleClassification = (StyleClassification)classification;
            mOverrides = (OverrideMask)overrides;
        }
    }

    /// <summary>
    /// An ordered list of style handles (a document's styles, or the handles that refer to one
    /// style).
    /// </summary>
    public class RenderingStyleHandles : StorageObject, IEnumerable<RenderingStyleHandle>
    {
        private StorageObjectHandle<Document> mDocument;
        private List<StorageObjectHandle<RenderingStyleHandle>> mHandles = new List<StorageObjectHandle<RenderingStyleHandle>>();

        public RenderingStyleHandles(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public RenderingStyleHandles(Document document)
            : base(document._StorageProvider)
        {
            mDocument = document;
        }

        public Document Document
        {
            get { return mDocument; }
        }

        public int Count
        {
            get { return mHandles.Count; }
        }

        public void AddStyle(RenderingStyleHandle handle)
        {
            mHandles.Add((StorageObjectHandle<RenderingStyleHandle>)handle);
        }

        public void InsertBefore(RenderingStyleHandle handle, int index)
        {
            // The index is clamped to 0..Count, so it never raises an out-of-range error. With
            // three handles, 7 inserts at 3 (the end) and -2 inserts at 0.
            mHandles.Insert(System.Math.Max(0, System.Math.Min(index, mHandles.Count)), (StorageObjectHandle<RenderingStyleHandle>)handle);
        }

        public bool Remove(RenderingStyleHandle handle)
        {
            // Removes every handle whose target matches by ==, so a handle added twice goes in one
            // call. Returns whether any handle was removed.
            return mHandles.RemoveAll(existing => existing.Target == handle) > 0;
        }

        /// <summary>
        /// The position of the handle in the list, or -1.
        /// </summary>
        public int Indexof(RenderingStyleHandle handle)
        {
            // Compares each stored handle's Target with ==. The first match wins, so a handle
            // added twice reports its earlier position.
            return mHandles.FindIndex(existing => existing.Target == handle);
        }

        public RenderingStyleHandle First()
        {
            // Returns null on an empty list instead of throwing.
            return mHandles.Count > 0 ? mHandles[0].Target : null;
        }

        public IEnumerator<RenderingStyleHandle> GetEnumerator()
        {
            // Walks a copy of the list, so the caller may add or remove handles while enumerating
            // without the list throwing on a changed version.
            foreach (StorageObjectHandle<RenderingStyleHandle> handle in mHandles.ToArray())
            {
                yield return handle.Target;
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObject");
            base.Save(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.SaveHandle("Document", mDocument);
            context.CurrentStream.SaveListHandles("Handles", mHandles);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObject");
            base.Load(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.LoadHandle("Document", out mDocument);
            // Replaces the list object with the one read from the stream rather than adding to the
            // current list.
            context.CurrentStream.LoadListHandles("Handles", out mHandles);
        }
    }
}
