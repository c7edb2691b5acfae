/*
 * Stores a document's large, medium and small preview bitmaps as a storage object. It is built on
 * the document's storage provider but keeps no reference to the document. The bitmaps are assigned
 * from outside through the properties. Save writes the base object's data in a nested
 * "StorageObject" section and then each bitmap under its own name, and Load reads them back in the
 * same order into the fields.
 */
using System.Drawing;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// The preview images of a document, saved in its "Preview" stream so that a file list can
    /// show them without loading the document.
    /// </summary>
    public class DocumentPreviews : StorageObject
    {
        /// <summary>
        /// Each may be null until assigned or loaded; nothing here checks their sizes.
        /// </summary>
        private Bitmap mThumbnailLarge;
        private Bitmap mThumbnailMedium;
        private Bitmap mThumbnailSmall;

        public DocumentPreviews(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public DocumentPreviews(Document document)
            : base(document._StorageProvider)
        {
        }

        public Bitmap ThumbnailLarge
        {
            get { return mThumbnailLarge; }
            set { mThumbnailLarge = value; }
        }

        public Bitmap ThumbnailMedium
        {
            get { return mThumbnailMedium; }
            set { mThumbnailMedium = value; }
        }

        public Bitmap ThumbnailSmall
        {
            get { return mThumbnailSmall; }
            set { mThumbnailSmall = value; }
        }

        public override void Save(IStorageContext context)
        {
            // The section name and the three bitmap names must match those in Load exactly, or the
            // previews will not read back into the right fields.
            context.CurrentStream.PushBase("StorageObject");
            base.Save(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.SaveBitmap("ThumbnailLarge", mThumbnailLarge);
            context.CurrentStream.SaveBitmap("ThumbnailMedium", mThumbnailMedium);
            context.CurrentStream.SaveBitmap("ThumbnailSmall", mThumbnailSmall);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObject");
            base.Load(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.LoadBitmap("ThumbnailLarge", out mThumbnailLarge);
            context.CurrentStream.LoadBitmap("ThumbnailMedium", out mThumbnailMedium);
            context.CurrentStream.LoadBitmap("ThumbnailSmall", out mThumbnailSmall);
        }
    }
}
