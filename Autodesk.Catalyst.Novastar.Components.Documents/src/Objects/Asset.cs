using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Security.Cryptography;

using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Novastar.Components.Documents.Events;
using Autodesk.Catalyst.Novastar.Components.Documents.Properties;

namespace Autodesk.Catalyst.Novastar.Components.Documents.Objects
{
    /// <summary>
    /// Something an illustration document holds for use in its model: an inserted model document,
    /// an image, a style set.
    /// </summary>
    public abstract class Asset : StorageObjectIdentified
    {
        private StorageObjectHandle<Document> mDocument;
        private string mName = string.Empty;
        private string mDescription = string.Empty;

        protected Asset(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        protected Asset(Document owner, string name, string description)
            : base(owner._StorageProvider)
        {
            mDocument = owner;
            mName = name ?? string.Empty;
            mDescription = description ?? string.Empty;
        }

        /// <summary>
        /// The document the asset belongs to; a document asset's is the inserted document.
        /// </summary>
        public virtual Document Document
        {
            get { return mDocument; }
        }

        public virtual string Name
        {
            get { return mName; }
            set { mName = value ?? string.Empty; }
        }

        public virtual string Description
        {
            get { return mDescription; }
            set { mDescription = value ?? string.Empty; }
        }

        public virtual Bitmap PreviewBitmap
        {
            get { return null; }
        }

        /// <summary>
        /// Called once the asset was added to its document.
        /// </summary>
        public virtual void Prepare()
        {
        }

        /// <summary>
        /// Called once the asset left its document for good.
        /// </summary>
        public virtual void CleanUp()
        {
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveHandle("Document", mDocument);
            context.CurrentStream.SaveString("Name", mName);
            context.CurrentStream.SaveString("Description", mDescription);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Load(context);
            context.CurrentStream.PopBase();

            LoadAsset(context);
        }

        /// <summary>
        /// Reads the fields of the asset itself, for the formats that kept them beside those of a
        /// derived class.
        /// </summary>
        protected void LoadAsset(IStorageContext context)
        {
            context.CurrentStream.LoadHandle("Document", out mDocument);
            context.CurrentStream.LoadString("Name", out mName);
            context.CurrentStream.LoadString("Description", out mDescription);
        }
    }

    /// <summary>
    /// An asset found by a key (a style set's id, an image's hash) and shared by the objects that
    /// use it: each user is counted, and the document drops the asset when the last one goes,
    /// unless it is part of the asset library.
    /// </summary>
    public class KeyedAsset : Asset
    {
        protected string mKey = string.Empty;
        protected int mInstanceCount;
        private bool mLibrary;
        private List<StorageObjectHandle<StorageObject>> mDependants = new List<StorageObjectHandle<StorageObject>>();

        public KeyedAsset(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public KeyedAsset(Document owner, string name, string description, string key)
            : base(owner, name, description)
        {
            mKey = key;
        }

        public virtual string Key
        {
            get { return mKey; }
            set { mKey = value; }
        }

        public virtual int InstanceCount
        {
            get { return mInstanceCount; }
        }

        /// <summary>
        /// True for an asset of the asset library: it stays when nothing uses it.
        /// </summary>
        public bool Library
        {
            get { return mLibrary; }
            set { mLibrary = value; }
        }

        public virtual void AddInstance(StorageObject dependant)
        {
            mInstanceCount++;
            if (dependant != null)
                mDependants.Add(dependant);
        }

        public virtual void RemoveInstance(StorageObject dependant)
        {
            if (mInstanceCount > 0)
                mInstanceCount--;
            StorageObjectHandle<StorageObject> handle = mDependants.FirstOrDefault(d => d.Target == dependant);
            if (handle != null)
                mDependants.Remove(handle);
        }

        /// <summary>
        /// The objects using the asset that are T's, each once.
        /// </summary>
        public IEnumerable<T> GetDependants<T>() where T : class
        {
            return mDependants.Select(handle => handle.Target as T).Where(dependant => dependant != null).Distinct().ToList();
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("Asset");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveString("Key", mKey);
            context.CurrentStream.SaveInt32("InstanceCount", mInstanceCount);
            context.CurrentStream.SaveBoolean("Library", mLibrary);
            context.CurrentStream.SaveListHandles("Dependants", mDependants);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("Asset");
            base.Load(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.LoadString("Key", out mKey);
            context.CurrentStream.LoadInt32("InstanceCount", out mInstanceCount);
            context.CurrentStream.LoadBoolean("Library", out mLibrary);
            context.CurrentStream.LoadListHandles("Dependants", out mDependants);
        }

        /// <summary>
        /// Reads the asset part alone, for the formats that kept the key fields beside those of a
        /// derived class.
        /// </summary>
        protected void LoadBase(IStorageContext context)
        {
            base.Load(context);
        }
    }

    /// <summary>
    /// A model document inserted into the illustration: the document is embedded in the
    /// illustration, and its model placed as an instance of the top definition.
    /// </summary>
    public class DocumentAsset : Asset
    {
        private StorageObjectHandle<Document> mAsset;
        private StorageObjectHandle<StoryboardSequenceEntry> mTopStoryboard;
        private string mId = string.Empty;

        public DocumentAsset(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public DocumentAsset(Document owner, string name, string description, Document asset)
            : base(owner, name, description)
        {
            mAsset = asset;
        }

        /// <summary>
        /// The inserted document.
        /// </summary>
        public Document Asset
        {
            get { return mAsset; }
        }

        public override Document Document
        {
            get { return mAsset; }
        }

        /// <summary>
        /// The storyboard that holds a copy of the inserted document's storyboards, if one was
        /// made.
        /// </summary>
        public StoryboardSequenceEntry TopStoryboard
        {
            get { return mTopStoryboard; }
            set { mTopStoryboard = value; }
        }

        /// <summary>
        /// The id older documents kept on the graphics resources of the inserted model.
        /// </summary>
        public string Id
        {
            get { return mId; }
            set { mId = value ?? string.Empty; }
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("Asset");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveHandle("Asset", mAsset);
            context.CurrentStream.SaveHandle("TopStoryboard", mTopStoryboard);
            context.CurrentStream.SaveString("Id", mId);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("Asset");
            base.Load(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.LoadHandle("Asset", out mAsset);
            context.CurrentStream.LoadHandle("TopStoryboard", out mTopStoryboard);
            context.CurrentStream.LoadString("Id", out mId);
        }
    }

    /// <summary>
    /// The data of an image as an image editor last saved it, kept beside the image so that it
    /// can be edited again.
    /// </summary>
    public class ImageDocument : StorageObject
    {
        private byte[] mImageEditData = new byte[0];
        private ImageDataType mSaveType = ImageDataType.None;

        public ImageDocument(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public ImageDocument(IStorageProvider provider)
            : base(provider)
        {
        }

        public byte[] ImageEditData
        {
            get { return mImageEditData; }
            set { mImageEditData = value ?? new byte[0]; }
        }

        public ImageDataType SaveType
        {
            get { return mSaveType; }
            set { mSaveType = value; }
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.SaveByteArray("ImageEditData", mImageEditData);
            context.CurrentStream.SaveInt32("SaveType", (int)mSaveType);
        }

        public override void Load(IStorageContext context)
        {
            int saveType;
            context.CurrentStream.LoadByteArray("ImageEditData", out mImageEditData);
            context.CurrentStream.LoadInt32("SaveType", out saveType);
            mSaveType = (ImageDataType)saveType;
        }
    }

    /// <summary>
    /// An image of the document, keyed by the hash of its pixels so that one image is kept once.
    /// </summary>
    public class ImageAsset : KeyedAsset
    {
        private Texture mTexture;
        private ImageDocument mImageDocument;

        public ImageAsset(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public ImageAsset(Document owner, Texture texture, string name, string description)
            : base(owner, name, description, GetHash(texture))
        {
            mTexture = texture;
            mImageDocument = new ImageDocument(owner._StorageProvider);
        }

        public Texture Texture
        {
            get { return mTexture; }
        }

        public ImageDocument ImageDocument
        {
            get { return mImageDocument; }
        }

        public override Bitmap PreviewBitmap
        {
            get { return mTexture != null ? mTexture.Bitmap : null; }
        }

        public static string GetHash(Texture texture)
        {
            return GetHash(texture.Bitmap);
        }

        /// <summary>
        /// The hash of the size and pixels of the image: equal images give equal hashes.
        /// </summary>
        public static string GetHash(Bitmap bitmap)
        {
            using (Bitmap pixels = new Bitmap(bitmap.Width, bitmap.Height, PixelFormat.Format32bppArgb))
            {
                using (Graphics graphics = Graphics.FromImage(pixels))
                    graphics.DrawImage(bitmap, 0, 0, bitmap.Width, bitmap.Height);
                BitmapData data = pixels.LockBits(new Rectangle(0, 0, pixels.Width, pixels.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                byte[] bytes = new byte[data.Stride * data.Height];
                System.Runtime.InteropServices.Marshal.Copy(data.Scan0, bytes, 0, bytes.Length);
                pixels.UnlockBits(data);
                using (SHA1 sha = SHA1.Create())
                    return pixels.Width + "x" + pixels.Height + ":" + BitConverter.ToString(sha.ComputeHash(bytes)).Replace("-", "");
            }
        }

        public static string DefaultName()
        {
            return Resources.ImageAssetDefaultName;
        }

        /// <summary>
        /// The name if no image of the document has it, else the name with the lowest free number.
        /// </summary>
        public static string ValidateName(IllustrationDocument document, string name)
        {
            IEnumerable<string> names = document.GetKeyAssetArray<ImageAsset>().Select(asset => asset.Name);
            return Autodesk.Catalyst.Components.Framework.Utilities.DefaultNameGenerator.GetDefaultName(names, name, 0);
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("KeyedAsset");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveStorageObject("Texture", mTexture);
            context.CurrentStream.SaveStorageObject("ImageDocument", mImageDocument);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("KeyedAsset");
            base.Load(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.LoadStorageObject("Texture", out mTexture);
            context.CurrentStream.LoadStorageObject("ImageDocument", out mImageDocument);
        }
    }

    /// <summary>
    /// The assets of an illustration document. Adding and removing tell the document's asset
    /// events before and after.
    /// </summary>
    public class Assets : StorageObjectIdentified, IEnumerable<Asset>
    {
        private StorageObjectHandle<IllustrationDocument> mOwner;
        private List<StorageObjectHandle<Asset>> mAssets = new List<StorageObjectHandle<Asset>>();

        public Assets(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public Assets(IllustrationDocument owner)
            : base(owner._StorageProvider)
        {
            mOwner = owner;
        }

        public int Count
        {
            get { return mAssets.Count; }
        }

        public bool Contains(Asset asset)
        {
            return mAssets.Any(handle => handle.Target == asset);
        }

        public void Add(Asset asset)
        {
            if (asset == null || Contains(asset))
                return;
            Fire(asset, EventContextTiming.Before, true);
            mAssets.Add(asset);
            Fire(asset, EventContextTiming.After, true);
        }

        public bool Remove(Asset asset)
        {
            StorageObjectHandle<Asset> handle = mAssets.FirstOrDefault(h => h.Target == asset);
            if (handle == null)
                return false;
            Fire(asset, EventContextTiming.Before, false);
            mAssets.Remove(handle);
            Fire(asset, EventContextTiming.After, false);
            return true;
        }

        private void Fire(Asset asset, EventContextTiming timing, bool added)
        {
            IllustrationDocument owner = mOwner;
            if (owner == null || owner.AssetEvents == null)
                return;
            AssetEventContext context = new AssetEventContext(owner, this, asset, timing);
            if (added)
                owner.AssetEvents.FireAssetAdded(context);
            else
                owner.AssetEvents.FireAssetRemoved(context);
        }

        public IEnumerator<Asset> GetEnumerator()
        {
            return mAssets.Select(handle => handle.Target).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveHandle("Owner", mOwner);
            context.CurrentStream.SaveListHandles("Assets", mAssets);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Load(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.LoadHandle("Owner", out mOwner);
            context.CurrentStream.LoadListHandles("Assets", out mAssets);
        }
    }
}
