/*
 * Shows a sandwich asset as an image label whose picture is composed from the asset's underlay and
 * overlay bitmaps. Two traits, one per layer, choose which layers are drawn. When either trait
 * changes, OnTraitChanged composes the picture again and sets it at the label's current size. The
 * image registers itself with its asset through AddInstance. The traits are saved after the base
 * image label's data and read back in the same order.
 */
using System.Drawing;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Objects;
using static Autodesk.Catalyst.Novastar.PlugIns.SketchBook.Traits.SandwichTraits;

namespace Autodesk.Catalyst.Novastar.PlugIns.SketchBook.Objects
{
    /// <summary>
    /// An image annotation that shows a sandwich asset: its underlay with its overlay drawn on top,
    /// each shown as the ShowUnderlay and ShowOverlay traits say.
    /// </summary>
    public class SandwichImage : ImageLabel
    {
        private SandwichAsset mAsset;
        private ShowOverlayTrait mShowOverlay;
        private ShowUnderlayTrait mShowUnderlay;

        /// <summary>
        /// Used when the object is created for loading. The fields are set only by Load or not at
        /// all, which the null checks in Traits and OnTraitChanged allow for.
        /// </summary>
        public SandwichImage(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// The first picture is composed with both layers shown, matching the two traits created
        /// true below.
        /// </summary>
        public SandwichImage(ComponentDefinition componentDefinition, Point3d position, SandwichAsset asset)
            : base(componentDefinition, position, new Texture(componentDefinition._StorageProvider, Compose(asset, true, true)))
        {
            mAsset = asset;
            mShowOverlay = new ShowOverlayTrait(this, true);
            mShowUnderlay = new ShowUnderlayTrait(this, true);
            asset.AddInstance(this);
        }

        public SandwichAsset Asset
        {
            get { return mAsset; }
        }

        public bool ShowOverlay
        {
            get { return mShowOverlay.ActiveValue; }
            set { mShowOverlay.ActiveValue = value; }
        }

        public bool ShowUnderlay
        {
            get { return mShowUnderlay.ActiveValue; }
            set { mShowUnderlay.ActiveValue = value; }
        }

        /// <summary>
        /// The asset's pictures changed: the image is composed again at the asset's new size.
        /// </summary>
        public void AssetUpdate(Size size)
        {
            SetImage(new Texture(_StorageProvider, Compose(mAsset, ShowOverlay, ShowUnderlay)), size);
        }

        /// <summary>
        /// The underlay, then the overlay over it, each at the top left of a picture of the asset's size.
        /// </summary>
        public static Bitmap Compose(SandwichAsset asset, bool showOverlay, bool showUnderlay)
        {
            // Layers are drawn at their own sizes from the top left, so parts larger than the
            // asset's size are cut off. With both layers hidden, the result is a blank bitmap of
            // the asset's size.
            Bitmap picture = new Bitmap(asset.GetSize().Width, asset.GetSize().Height);
            using (Graphics graphics = Graphics.FromImage(picture))
            {
                // The underlay is drawn first, so the overlay covers it where both have pixels.
                if (showUnderlay)
                    graphics.DrawImage(asset.Underlay, 0, 0, asset.Underlay.Width, asset.Underlay.Height);
                if (showOverlay)
                    graphics.DrawImage(asset.Overlay, 0, 0, asset.Overlay.Width, asset.Overlay.Height);
            }
            return picture;
        }

        public override void OnTraitChanged(TraitChangedContext context)
        {
            base.OnTraitChanged(context);
            // Recomposes only after the change has taken effect, so ShowOverlay and ShowUnderlay
            // already hold the new values, and only for the two layer traits.
            if (mShowOverlay != null && mShowUnderlay != null && mAsset != null && context.Timing == ValueChangedTiming.kAfter &&
                (context.Trait.Type == mShowOverlay.Type || context.Trait.Type == mShowUnderlay.Type))
            {
                AssetUpdate(GetSize());
            }
        }

        public override TraitDictionary Traits
        {
            get
            {
                // The traits are added to the base dictionary on every read of this property.
                if (mShowOverlay != null)
                    base.Traits.Add(mShowOverlay);
                if (mShowUnderlay != null)
                    base.Traits.Add(mShowUnderlay);
                return base.Traits;
            }
        }

        public override void Save(IStorageContext context)
        {
            // The base label's data is written inside an ImageLabel base section, and Load reads
            // it back from the same section.
            context.CurrentStream.PushBase("ImageLabel");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveTrait<ShowOverlayTrait>("ShowOverlay", mShowOverlay);
            context.CurrentStream.SaveTrait<ShowUnderlayTrait>("ShowUnderlay", mShowUnderlay);
        }

        public override void Load(IStorageContext context)
        {
            // Data is read only when the stored object version is 0. The traits follow in the
            // order Save writes them.
            if (0 == context.CurrentObject.StorageObjectVersion)
            {
                context.CurrentStream.PushBase("ImageLabel");
                base.Load(context);
                context.CurrentStream.PopBase();

                context.CurrentStream.LoadTrait("ShowOverlay", out mShowOverlay);
                context.CurrentStream.LoadTrait("ShowUnderlay", out mShowUnderlay);
            }
        }
    }
}
