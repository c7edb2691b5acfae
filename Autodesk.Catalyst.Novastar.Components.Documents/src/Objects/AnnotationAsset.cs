using System.Drawing;
using System.IO;

using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Properties;
using Autodesk.Catalyst.Novastar.PlugIns.Providers;
using Autodesk.Catalyst.Novastar.PlugIns.Providers.Views;

namespace Autodesk.Catalyst.Novastar.Components.Documents.Objects
{
    /// <summary>
    /// Keyed asset for annotations that holds a preview image.
    /// </summary>
    public class AnnotationAsset : KeyedAsset
    {
        private Bitmap mImage;
        /// <summary>
        /// Called when the asset is created through the declarative manner.
        /// The asset can then load its configuration through another SetValue event.
        /// </summary>
        /// <param name="context">The configuration that created this object.</param>
        public AnnotationAsset(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Construct a new AnnotationAsset
        /// </summary>
        /// <param name="owner">The owner of the AnnotationAsset</param>
        /// <param name="name">Name of the AnnotationAsset</param>
        /// <param name="description">Decription of the AnnotationAsset</param>
        /// <param name="key">Key for the AnnotationAsset</param>
        public AnnotationAsset(Document owner, string name, string description, string key)
            : base(owner, name, description, key)
        {
            // Assets made in code start with the shared no-preview picture; assets that are loaded
            // take their image from the file instead.
            mImage = Resources.No_Preview;
        }

        /// <summary>
        /// Gets the PreviewBitmap for the AnnotationAsset
        /// </summary>
        public override Bitmap PreviewBitmap
        {
            get { return mImage; }
        }
        
        /// <summary>
        /// Returns the enum for FileInfo.
        /// </summary>
        /// <param name="info">File information.</param>
        /// <returns>The enum for FileInfo.</returns>
        public virtual StorageStatus GetStorageStatus(FileInfo info)
        {
            // Every file is reported as not existing, whatever info is passed.
            return StorageStatus.NotFound;
        }
        /// <summary>
        /// Saves the annotation asset to the storage context.
        /// </summary>
        /// <param name="context">The storage context.</param>
        public override void Save(IStorageContext context)
        {
            // The base state is written inside a "KeyedAsset" block and the image after it; Load's
            // version 1 branch reads them back in this order.
            context.CurrentStream.PushBase("KeyedAsset");

            base.Save(context);

            context.CurrentStream.PopBase();
            context.CurrentStream.SaveBitmap("Image", mImage);
        }
        /// <summary>
        /// Loads the annotation asset from the storage context.
        /// </summary>
        /// <param name="context">The storage context.</param>
        public override void Load(IStorageContext context)
        {
            // The stored version picks the layout; only versions 0 and 1 are read, any other
            // version leaves the fields untouched.
            ulong version = context.CurrentObject.StorageObjectVersion;

            switch (version)
            {
                case 0:
                    // Version 0 files wrote the base under "Asset" and kept the instance count and
                    // key beside the image, so they are read field by field here.
                    context.CurrentStream.PushBase("Asset");
                    LoadBase(context);
                    context.CurrentStream.PopBase();
                    context.CurrentStream.LoadBitmap("Image", out mImage);
                    context.CurrentStream.LoadInt32("InstanceCount", out mInstanceCount);
                    context.CurrentStream.LoadString("Key", out mKey);
                    break;
                case 1:
                    // Version 1 mirrors Save: the keyed base block first, then the image, so the
                    // two must keep the same order and base name.
                    context.CurrentStream.PushBase("KeyedAsset");
                    base.Load(context);
                    context.CurrentStream.PopBase();
                    context.CurrentStream.LoadBitmap("Image", out mImage);
                    break;
            }
        }
    }
}
