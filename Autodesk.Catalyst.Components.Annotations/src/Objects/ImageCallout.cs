/*
 * Defines a callout that shows a texture in an image block instead of text, and the style for it.
 * The callout keeps a lock-aspect-ratio trait whose first value comes from its image callout
 * style, or true when there is none. While the lock is on, a new texture refits the box to the
 * texture's width over height. The style offers that lock as an attribute, hands out a new trait
 * for it when asked, and copies it from other image callout styles. Both types store their base
 * under a named section, followed by the lock value.
 */
using System.Drawing;
using Autodesk.Catalyst.Components.Annotations.Interface;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Interfaces.Actions;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Objects;
using static Autodesk.Catalyst.Components.Annotations.Traits.CalloutTraits;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    /// <summary>
    /// A callout that shows an image instead of a text; the image keeps its aspect ratio unless
    /// that is unlocked.
    /// </summary>
    public class ImageCallout : Callout, IActionOwner, IRasterAnnotation
    {
        /// <summary>
        /// Null after activation from storage until Load reads it; the other constructors create
        /// it.
        /// </summary>
        private ImageCalloutLockAspectRatioTrait mLockAspectRatioTrait;

        public ImageCallout(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public ImageCallout(ComponentDefinition componentDefinition, Point3d anchorPosition, Point3d calloutPosition, Texture texture)
            : base(componentDefinition, anchorPosition, calloutPosition)
        {
            ImageCalloutStyle style = StyleHandle == null ? null : StyleHandle.Style as ImageCalloutStyle;
            // Locked by default when there is no image callout style.
            mLockAspectRatioTrait = new ImageCalloutLockAspectRatioTrait(this, style == null || style.LockAspectRatio);
            Shape.ShapeType = ShapeType.kUseImageBlock;
            Shape.SetImage(texture);
            AutoFit = false;
            // Starts from the default image label size; when locked and a texture is given, the
            // size is fitted to the texture ratio, such as 2.0 for a 400 by 200 texture.
            Size size = ImageLabel.DEFAULTSIZE;
            if (LockAspectRatio && texture != null)
                size = AnnotationUtility.ComputerSizeUsingAspectRatioFit((float)texture.Bitmap.Width / texture.Bitmap.Height, size);
            // The same size becomes the box, then the default box, then the shape outline, in that
            // order.
            CircumscribedBoundingBox = size;
            SetDefaultCircumscribedBoundingBox(size);
            Shape.UpdateShape(size, false, ShapeGuid);
            // The name is made from the resource default, checked against the definition's
            // existing annotations.
            DisplayName = DefaultNameGenerator.GetDefaultName(componentDefinition.Annotations, Properties.Resources.ImageCalloutDefaultName);
        }

        protected ImageCallout(ImageCallout imageCallout, bool isTransient)
            : base(imageCallout, isTransient)
        {
            // The copy takes the source's shape type, texture and lock state; everything else
            // comes from the base copy constructor.
            Shape.ShapeType = imageCallout.Shape.ShapeType;
            Shape.SetImage(imageCallout.GetTexture());
            mLockAspectRatioTrait = new ImageCalloutLockAspectRatioTrait(this, imageCallout.LockAspectRatio);
        }

        public bool LockAspectRatio
        {
            get { return mLockAspectRatioTrait.ActiveValue; }
            // Writes the trait only when the value really changes.
            set { if (mLockAspectRatioTrait.ActiveValue != value) mLockAspectRatioTrait.ActiveValue = value; }
        }

        /// <summary>
        /// The width of the picture over its height.
        /// </summary>
        public float AspectRatio
        {
            get
            {
                Texture texture = GetTexture();
                // Falls back to 1 when there is no texture or bitmap; otherwise width over height,
                // so 300 by 150 gives 2.0.
                return texture == null || texture.Bitmap == null ? 1f : (float)texture.Bitmap.Width / texture.Bitmap.Height;
            }
        }

        #region IRasterAnnotation

        public void SetImage(Texture texture)
        {
            // Size.Empty means no explicit size, so this overload sizes by the lock rule.
            SetImage(texture, Size.Empty);
        }

        public void SetImage(Texture texture, Size size)
        {
            Shape.SetImage(texture);
            // An explicit size wins over the lock; otherwise a locked callout refits its current
            // box to the new texture ratio, and an unlocked one keeps its box.
            if (size != Size.Empty)
                CircumscribedBoundingBox = size;
            else if (LockAspectRatio && texture != null)
                CircumscribedBoundingBox = AnnotationUtility.ComputerSizeUsingAspectRatioFit((float)texture.Bitmap.Width / texture.Bitmap.Height, CircumscribedBoundingBox);
        }

        public Size GetSize()
        {
            return CircumscribedBoundingBox;
        }

        public Texture GetTexture()
        {
            // Null when the shape has no image block.
            return Shape.ImageBlock == null ? null : Shape.ImageBlock.Texture;
        }

        public Annotation Annotation
        {
            get { return this; }
        }

        #endregion

        Bitmap IActionOwner.DisplayImage
        {
            get { return PlugIn.Statics.IconAttachedImage; }
        }

        public override Annotation CloneForCopy(bool isTransient)
        {
            // The copy's name is made from the current name, checked against the owner's
            // annotations.
            return new ImageCallout(this, isTransient) { DisplayName = DefaultNameGenerator.GetCopyDefaultName(Owner.Annotations, DisplayName) };
        }

        public override TraitDictionary Traits
        {
            get
            {
                // Adds the lock trait to the base dictionary on every read, and skips it while it
                // is null.
                if (mLockAspectRatioTrait != null)
                    base.Traits.Add(mLockAspectRatioTrait);
                return base.Traits;
            }
        }

        public override void Save(IStorageContext context)
        {
            // The base state goes under the Callout section first, and Load reads in the same
            // order.
            context.CurrentStream.PushBase("Callout");
            base.Save(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.SaveTrait("LockAspectRatio", mLockAspectRatioTrait);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("Callout");
            base.Load(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.LoadTrait("LockAspectRatio", out mLockAspectRatioTrait);
        }
    }

    /// <summary>
    /// The style of image callouts: a callout style whose image keeps its aspect ratio or not.
    /// </summary>
    public class ImageCalloutStyle : CalloutStyle
    {
        /// <summary>
        /// True until the style is loaded or the value is set, so styles start locked.
        /// </summary>
        private bool mLockAspectRatio = true;

        public ImageCalloutStyle(IRegisteredTypeActivationContext context) : base(context) { }

        public ImageCalloutStyle(IStyleAsset styleAsset, string name, string description)
            : base(styleAsset, name, description)
        {
            // New image callout styles start without auto fit and with the custom image callout
            // icon.
            AutoFit = false;
            Icon = new Bitmap(Properties.Resources.ImageCallout_Custom);
        }

        public bool LockAspectRatio
        {
            get { return mLockAspectRatio; }
            set { mLockAspectRatio = value; }
        }

        public override string CollectionName
        {
            get { return Properties.Resources.ImageCalloutDefaultName; }
        }

        public override IStyleHandle CreateStyleHandle(IStorageProvider provider)
        {
            return new ImageCalloutStyleHandle(provider, this);
        }

        public override bool HasAttribute(ITraitType type)
        {
            // The lock counts as an attribute of this style, on top of whatever the callout style
            // base reports.
            return type == ImageCalloutLockAspectRatioTraitType.Instance || base.HasAttribute(type);
        }

        public override ITrait GetAttributeValue(ITrait referenceTrait)
        {
            // Answers with a new trait for the reference trait's owner, holding this style's lock
            // value.
            if (referenceTrait.Type == ImageCalloutLockAspectRatioTraitType.Instance)
                return new ImageCalloutLockAspectRatioTrait(referenceTrait.Owner, LockAspectRatio);
            return base.GetAttributeValue(referenceTrait);
        }

        public override void CopyFrom(Style sourceStyle)
        {
            base.CopyFrom(sourceStyle);
            var source = sourceStyle as ImageCalloutStyle;
            // The lock is copied only from another image callout style; any other source leaves it
            // as it was.
            if (source != null)
                LockAspectRatio = source.LockAspectRatio;
        }

        protected override Style NewInstance(IStyleAsset asset)
        {
            // Passes on only the display name and description; the lock starts at true in the new
            // instance.
            return new ImageCalloutStyle(asset, DisplayName, Description);
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("CalloutStyle");
            base.Save(context);
            context.CurrentStream.PopBase();
            // The lock value is saved after the CalloutStyle section and read back from the same
            // place.
            context.CurrentStream.SaveBoolean("LockAspectRatio", mLockAspectRatio);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("CalloutStyle");
            base.Load(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.LoadBoolean("LockAspectRatio", out mLockAspectRatio);
        }
    }
}
