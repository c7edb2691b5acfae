/*
 * Holds an overlay and underlay bitmap pair under a key, together with the SandwichImage instances
 * that use it. Instances register through AddInstance and RemoveInstance, and InstanceCount
 * reports how many are registered. Update swaps both bitmaps and pushes the combined size to every
 * registered instance. Save writes the base KeyedAsset section, then the two bitmaps, then the
 * instance list; Load reads them back in the same order, but only for storage version 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.SketchBook.Objects
{
    public class SandwichAsset : KeyedAsset
    {
        private System.Drawing.Bitmap mOverlay;
        private System.Drawing.Bitmap mUnderlay;

        /// <summary>
        /// Registered users of this asset; it is persisted with the asset and receives size changes
        /// from Update.
        /// </summary>
        private List<SandwichImage> sandwiches = new List<SandwichImage>();

        public SandwichAsset(IRegisteredTypeActivationContext context) : base(context) { }

        public SandwichAsset(Document owner, string name, string description, string key, System.Drawing.Bitmap overlay, System.Drawing.Bitmap underlay)
            : base(owner, name, description, key)
        { 
            mOverlay = overlay; 
            mUnderlay = underlay; 
        }

        public override int InstanceCount
        {
            get { return sandwiches.Count(); }
        }

        public override void RemoveInstance(StorageObject data)
        {
            SandwichImage sandwich = data as SandwichImage;

            if (sandwich != null)
                sandwiches.Remove(sandwich);
        }

        public override void AddInstance(StorageObject data)
        {
            SandwichImage sandwich = data as SandwichImage;

            // Objects that are not a SandwichImage, and ones already present, are ignored, so the
            // list holds no duplicates.
            if (sandwich != null && !sandwiches.Contains(sandwich))
                sandwiches.Add(sandwich);
        }

        public System.Drawing.Bitmap Overlay
        {
            get { return mOverlay; }
        }

        public System.Drawing.Bitmap Underlay
        {
            get { return mUnderlay; }
        }

        public override void Save(IStorageContext context)
        {
            // The base state is wrapped in a named "KeyedAsset" section that Load must push by the
            // same name.
            context.CurrentStream.PushBase("KeyedAsset");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveBitmap("overlay", mOverlay);
            context.CurrentStream.SaveBitmap("underlay", mUnderlay);
            context.CurrentStream.SaveList<SandwichImage>("sandwiches", sandwiches);
        }

        public override void Load(IStorageContext context)
        {
            ulong version = context.CurrentObject.StorageObjectVersion;

            // For any other version nothing is read, leaving the bitmaps null and the list empty.
            if (version == 0)
            {
                context.CurrentStream.PushBase("KeyedAsset");
                base.Load(context);
                context.CurrentStream.PopBase();

                context.CurrentStream.LoadBitmap("overlay", out mOverlay);
                context.CurrentStream.LoadBitmap("underlay", out mUnderlay);
                context.CurrentStream.LoadList<SandwichImage>("sandwiches", out sandwiches);
            }
        }

        public void Update(System.Drawing.Bitmap overlay, System.Drawing.Bitmap underlay)
        {
            mOverlay = overlay;
            mUnderlay = underlay;

            // The size is computed after both bitmaps are replaced, so instances see the new
            // dimensions.
            System.Drawing.Size size = GetSize();

            foreach (SandwichImage sandwich in sandwiches)
                sandwich.AssetUpdate(size);
        }

        /// <summary>
        /// Each dimension is the larger of the two bitmaps: an underlay of 100x50 and an overlay of
        /// 80x70 give 100x70. Either bitmap being null throws.
        /// </summary>
        public System.Drawing.Size GetSize()
        {
            System.Drawing.Size underlay_size = mUnderlay.Size;

            return new System.Drawing.Size(
                underlay_size.Width > mOverlay.Size.Width ? mUnderlay.Size.Width : mOverlay.Size.Width, 
                mUnderlay.Size.Height > mOverlay.Size.Height ? mUnderlay.Size.Height : mOverlay.Size.Height);
        }
    }
}
