using System;
using System.Drawing;
using System.Linq;

using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Interfaces.Actions;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using A = Autodesk.Catalyst.Components.Model.Objects;
using I = Autodesk.Catalyst.Components.Interfaces;
using B = Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Annotations.Traits.LabelTraits;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Annotations.Interface;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Shapes.Objects.BaseShapes;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    /// <summary>
    /// Represents an image inserted into a component definition's project space
    /// </summary>
    public class ImageLabel : Label, IActionOwner, IRasterAnnotation
    {
        /// <summary>
        /// The default size of the image.
        /// </summary>
        public static readonly Size DEFAULTSIZE = new Size(50, 50);

        /// <summary>
        /// Under this tolerance, the scaled size computed dynamically is considered equal to the original size. 
        /// </summary>
        public static readonly int SIZE_TOLERANCE = 1;

        /// <summary>
        /// Holds the active and original lock state; it is added to the label's trait layer, so
        /// changes to it come back through OnTraitChanged.
        /// </summary>
        private Autodesk.Catalyst.Components.Annotations.Traits.LabelTraits.ImageLabelLockAspectRatioTrait mTraitLockAspectRatio;

        /// <summary>
        /// Constructor for a new image used on a DetailView
        /// </summary>
        /// <param name="componentDefinition">Project space target of this image</param>
        /// <param name="position">Initial position in the project space</param>
        /// <param name="texture">Texture representing this image</param>
        public ImageLabel(Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition componentDefinition, Point3d position, Texture texture)
            : base(componentDefinition, position)
        {
            // Without a style handle the image starts with its aspect ratio locked.
            ImageLabelStyle style = null;
            bool activeLockState = true;

            if (null != this.StyleHandle)
            {
                style = this.StyleHandle.Style as ImageLabelStyle;
                // The style's lock setting becomes the starting value of the lock trait.
                activeLockState = style.LockAspectRatio;
            }

            // The shape must use an image block before SetImage can put the texture into it.
            Shape.ShapeType = ShapeType.kUseImageBlock;
            this.Shape.SetImage(texture);

            // Created before LockAspectRatio is read below, since that property reads this trait.
            mTraitLockAspectRatio = new ImageLabelLockAspectRatioTrait(this, activeLockState);

            // The box starts at 50x50 and, when locked, shrinks to fit the bitmap's width/height
            // ratio inside that square.
            Size circumboundingBoxSize = DEFAULTSIZE;
            if (this.LockAspectRatio)
            {
                // A zero-height bitmap makes this ratio infinite or NaN, since float division does
                // not throw.
                circumboundingBoxSize = AnnotationUtility.ComputerSizeUsingAspectRatioFit((float)texture.Bitmap.Width / (float)texture.Bitmap.Height, circumboundingBoxSize);
            }
            this.CircumscribedBoundingBox = circumboundingBoxSize;
            // Kept apart from the current box, so the default stays set even if the box is changed
            // later.
            SetDefaultCircumscribedBoundingBox(circumboundingBoxSize);

            // Builds the shape geometry at the new size.
            this.Shape.UpdateShape(circumboundingBoxSize, false, this.ShapeGuid);
            this.DisplayName = DefaultNameGenerator.GetDefaultName(componentDefinition.Annotations, Properties.Resources.ImageDefaultName);
        }

        /// <summary>
        /// Register type constructor
        /// </summary>
        /// <param name="context">Registered type creation context</param>
        public ImageLabel(Autodesk.Catalyst.Components.Interfaces.Types.IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Constructor for a new copy image
        /// </summary>
        /// <param name="imageLabel">Source image to copy</param>
        /// <param name="isTransient">Indicate is the copy is made in a transaction or not</param>
        protected ImageLabel(ImageLabel imageLabel, bool isTransient)
            : base(imageLabel, isTransient)
        {
            // Copies the shape type first so that the image block exists before the texture is
            // set.
            this.Shape.ShapeType = imageLabel.Shape.ShapeType;
            Shape.SetImage(imageLabel.Shape.ImageBlock.Texture);
            ImageLabelStyle style = null == StyleHandle ? null : StyleHandle.Style as ImageLabelStyle;

            // Transient copies keep the source's active lock value; copies made for the document
            // take the style's value instead.
            bool isLocking = imageLabel.LockAspectRatio;
            if (null != style && !isTransient)
            {
                isLocking = style.LockAspectRatio;
            }

            mTraitLockAspectRatio = new ImageLabelLockAspectRatioTrait(this, isLocking);

            // When the style disagrees with the source's original value, that value is set as an
            // override, so the copy matches what the source had on its own.
            if ((null != style) && (!isTransient) && (style.LockAspectRatio != imageLabel.mTraitLockAspectRatio.OriginalValue))
            {
                LockAspectRatio = imageLabel.mTraitLockAspectRatio.OriginalValue;
            }
        }

        /// <summary>
        /// Indicate if the aspect ratio of this image will be kept when the circumscribedBoundingBox dimension changes
        /// </summary>
        public bool LockAspectRatio
        {
            get
            {
                // Reads the active value, which may differ from the trait's original value.
                return mTraitLockAspectRatio.ActiveValue;
            }
            set
            {
                // Only real changes are written, so setting the same value raises no trait change.
                if (mTraitLockAspectRatio.ActiveValue != value)
                {
                    mTraitLockAspectRatio.ActiveValue = value;
                }
            }
        }

        /// <summary>
        /// Get the aspect ratio of this image. Aspect ratio = width/height of the circumscribed bounding box. 
        /// If height is negative, consider the width of the original image as width and the height of the 
        /// original image as height.
        /// </summary>
        public float AspectRatio
        {
            get
            {
                // When the box has no usable height, the bitmap's own ratio is used, which avoids
                // dividing by zero or a negative height.
                return (CircumscribedBoundingBox.Height <= 0) ?
                    (float)Shape.ImageBlock.Texture.Bitmap.Width / (float)Shape.ImageBlock.Texture.Bitmap.Height :
                    (float)CircumscribedBoundingBox.Width / (float)CircumscribedBoundingBox.Height;
            }
        }

        /// <summary>
        /// Replace the image in a DetailView and set its circumscribed bounding box to the image original size
        /// </summary>
        /// <param name="texture">The texture of the new image in the DetailView</param>
        public void SetImage(Texture texture)
        {
            // Size.Empty means no explicit size, so the box is fitted to the new image.
            SetImage(texture, Size.Empty);
        }

        /// <summary>
        /// Get the size of this imageLabel
        /// </summary>
        /// <returns>The size of this imageLabel</returns>
        public Size GetSize()
        {
            return CircumscribedBoundingBox;
        }

        /// <summary>
        /// Replace the image in a DetailView and set its circumscribed bounding box to the given size
        /// </summary>
        /// <param name="texture">The texture of the new image in the DetailView</param>
        /// <param name="size">The size of the image</param>
        public void SetImage(Texture texture, Size size)
        {
            this.Shape.SetImage(texture);
            // An explicit size wins: it is applied as given, and the default box is left
            // unchanged.
            if (size != Size.Empty)
            {
                this.CircumscribedBoundingBox = size;
                return;
            }
            else if (this.LockAspectRatio && !IsCircleShape())
            {
                // Please not upper scale the image when "fit to aspect ratio" option is activated. 
                // Use a new bounding box which keeps the same aspect ratio in the circumscribedBoundingBox.
                this.CircumscribedBoundingBox = AnnotationUtility.ComputerSizeUsingAspectRatioFit((float)texture.Bitmap.Width / (float)texture.Bitmap.Height, this.CircumscribedBoundingBox);
            }
            else if (IsCircleShape())
            {
                // A circle shape keeps its box, but its graphics are redrawn to show the new
                // image.
                this.UpdateGraphics(this.Shape.ImageBlock, UpdateFlags.kGraphics);
            }
            // The default box is always reset to the new image's ratio inside 50x50; for a 200x100
            // bitmap that gives about 50x25.
            SetDefaultCircumscribedBoundingBox(AnnotationUtility.ComputerSizeUsingAspectRatioFit((float)texture.Bitmap.Width / (float)texture.Bitmap.Height, DEFAULTSIZE));
        }

        /// <summary>
        ///  Clone this image for copy operations
        /// </summary>
        /// <param name="isTransient">Indicate if the copy is made in a transaction or not</param>
        /// <returns>The new cloned image</returns>
        public override A.Annotation CloneForCopy(bool isTransient)
        {
            ImageLabel cloneImageLabel = new ImageLabel(this, isTransient);
            // The copy gets a name that is unique among the owner's annotations.
            cloneImageLabel.DisplayName = DefaultNameGenerator.GetCopyDefaultName(this.Owner.Annotations, this.DisplayName);
            return cloneImageLabel;
        }

        /// <summary>
        /// IRasterAnnotation interface. 
        /// </summary>
        public A.Annotation Annotation
        {
            get { return this; }
        }

        /// <summary>
        /// Callback for trait changed system.  The function will be called only if trait in our TraitLayer changes.
        /// </summary>
        /// <param name="context">The reaction context for when a trait changes</param>
        public override void OnTraitChanged(TraitChangedContext context)
        {
            // The base reacts first; the checks below handle the image-specific traits.
            base.OnTraitChanged(context);

            // We should not continue if it has not been created yet.
            if (null == this.mTraitLockAspectRatio)
            {
                // The base constructor can raise trait changes before the lock trait exists.
                return;
            }

            // Only acts after the value has changed, and only while a trait layer is active.
            if ((context.Timing == ValueChangedTiming.kAfter) && (null != context.Trait.Owner.TraitSystem) &&
                (null != context.Trait.Owner.TraitSystem.ActiveTraitLayer))
            {
                // get the type of the trait that changed
                var traitType = context.Trait.Type;

                if (null != mTraitLockAspectRatio && traitType == mTraitLockAspectRatio.Type)
                {
                    // Turning the lock on refits the box to its current ratio; turning it off
                    // leaves the size as it is.
                    if (!IsCircleShape() && mTraitLockAspectRatio.ActiveValue)
                    {
                        CircumscribedBoundingBox = AnnotationUtility.ComputerSizeUsingAspectRatioFit(AspectRatio, CircumscribedBoundingBox);
                    }
                    else if (IsCircleShape()) //Update the graphics to show for both true and false
                    {
                        this.UpdateGraphics(Shape.ImageBlock, UpdateFlags.kGraphics);
                    }
                }
                else if (traitType is LabelShapeGuidTraitType && LockAspectRatio)
                {
                    if (!IsCircleShape())
                    {
                        // After a shape change, a non-circle shape is fitted again to keep the
                        // locked ratio.
                        CircumscribedBoundingBox = AnnotationUtility.ComputerSizeUsingAspectRatioFit(AspectRatio, CircumscribedBoundingBox);
                    }
                }
                else if (traitType is LabelCircumscribedBoundingBoxTraitType && LockAspectRatio)
                {
                    // Reacts to a resize while locked by fitting the new box to the ratio.
                    Size newSize = AnnotationUtility.ComputerSizeUsingAspectRatioFit(AspectRatio, CircumscribedBoundingBox);

                    if (!IsCircleShape())
                    {
                        // when adjusting the new size, we should not do anything if the computed
                        // size is in the neighborhood of the current size.
                        if (Math.Abs(newSize.Height - CircumscribedBoundingBox.Height) > SIZE_TOLERANCE ||
                            Math.Abs(newSize.Width - CircumscribedBoundingBox.Width) > SIZE_TOLERANCE)
                        {
                            CircumscribedBoundingBox = newSize;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the trait layer that is owned by this label and consists of Traits that represent 
        /// properties of the label.  When properties of the label are changed they are set on this trait 
        /// layer first and then they are applied to the label in a callback within which this trait layer 
        /// is the current trait layer on the trait system owned by the label.
        /// </summary>
        public override TraitDictionary Traits
        {
            get
            {
                // The lock trait is added on each read so that it is always in the dictionary once
                // it exists.
                if (null != mTraitLockAspectRatio)
                {
                    base.Traits.Add(mTraitLockAspectRatio);
                }

                return base.Traits;
            }
        }

        /// <summary>
        /// Triggers the object to save its internal state to the provided storage context
        /// </summary>
        /// <param name="context">The context in which to store the object</param>
        public override void Save(I.Storage.IStorageContext context)
        {
            // The base state goes into its own "Label" section, kept apart from this class's
            // members.
            context.CurrentStream.PushBase("Label");
            base.Save(context);
            context.CurrentStream.PopBase();

            // Save component object members
            context.CurrentStream.SaveTrait<ImageLabelLockAspectRatioTrait>("LockAspectRatio", mTraitLockAspectRatio);
        }

        /// <summary>
        /// Loads the state of the object from the storage context
        /// </summary>
        /// <param name="context">The storage context containing the objects state</param>
        public override void Load(I.Storage.IStorageContext context)
        {
            UInt64 version = context.CurrentObject.StorageObjectVersion;

            // Only version 0 is read here; any other version loads nothing.
            if (0 == version)
            {
                context.CurrentStream.PushBase("Label");
                base.Load(context);
                context.CurrentStream.PopBase();

                context.CurrentStream.LoadTrait("LockAspectRatio", out mTraitLockAspectRatio);
            }
        }

        /// <summary>
        /// Update the graphics of a given display node with a given update flag
        /// </summary>
        /// <param name="id">The display node to be updated</param>
        /// <param name="flag">The update flag</param>
        internal void UpdateGraphics(IDisplayNode id, UpdateFlags flag)
        {
            // A display node is wrapped in a typed path so that its graphics factory can be asked
            // to redraw it.
            TypedPathedObject<IDisplayNode, IDisplayNode> displayNode = new TypedPathedObject<IDisplayNode, IDisplayNode>(id);
            DisplayNodeGraphicsFactoryUpdateRequest request = new DisplayNodeGraphicsFactoryUpdateRequest(displayNode, flag);
            displayNode.Object.GraphicsFactory.Update(request);
        }

        /// <summary>
        /// Whether the shape of the image label is circle
        /// </summary>
        /// <returns>true if the shape is circle, false otherwise</returns>
        internal bool IsCircleShape()
        {
            // Circle shapes are never refit to the aspect ratio; the lock only changes how the
            // image is drawn inside them.
            return (this.ShapeGuid == Circle.gUniqueIdentifier);
        }

        /// <summary>
        /// Get the texture of the image. 
        /// </summary>
        /// <returns>The texture in the image block. If the shape does not use image block, return null.</returns>
        public Texture GetTexture()
        {
            if ((null != Shape) && (null != Shape.ImageBlock))
            {
                return Shape.ImageBlock.GetTexture();
            }
            return null; // If the shape does not use image block, return null.
        }

        #region IActionOwner Members
        string IActionOwner.DisplayName
        {
            get { return DisplayName; }
        }

        Bitmap IActionOwner.DisplayImage
        {
            // Every image label shows the same plug-in icon in actions.
            get { return PlugIn.Statics.IconImage; }
        }

        #endregion

        /// <summary>
        /// Migrate know style related traits into active user traits
        /// </summary>
        /// <param name="layer">Layer to merge trait into</param>
        public override void MigrateStyleTraitValues(TraitLayer layer)
        {
            base.MigrateStyleTraitValues(layer);
            // The document's default style for this type is compared, not the label's own style.
            Autodesk.Catalyst.Components.Interfaces.Core.IStyleHandle styleHandle = this.Document.GetDefaultStyleHandle(this.GetType());

            ImageLabelStyle style = styleHandle.Style as ImageLabelStyle;
            // With no image style, there is nothing to compare and no trait to move over.
            if (null == style)
            {
                return;
            }
            ITrait foundTrait = null;

            bool lockAspectRatio = this.mTraitLockAspectRatio.OriginalValue;
            // A trait is added only where the original value differs from the style, and never
            // when the layer already has one.
            if (lockAspectRatio != style.LockAspectRatio)
            {
                ImageLabelLockAspectRatioTrait kTrait = new ImageLabelLockAspectRatioTrait(this, lockAspectRatio);
                if (!layer.TryGetValue(kTrait, out foundTrait))
                {
                    layer.Add(kTrait);
                }
            }
        }

        /// <summary>
        /// Generates a flattened style from this instance of annotation.
        /// </summary>
        /// <returns>The flattened style.</returns>
        public override Autodesk.Catalyst.Components.Interfaces.Core.Style GenerateFlattenedStyle()
        {
            // A cast that fails gives null and the next line throws.
            Autodesk.Catalyst.Components.Interfaces.Core.IStyleAssetProvider styleAssetProvider = this.Parent.Document as Autodesk.Catalyst.Components.Interfaces.Core.IStyleAssetProvider;
            Autodesk.Catalyst.Components.Interfaces.Core.IStyleAsset styleAsset = styleAssetProvider.GetActiveStyleAsset();

            ImageLabelStyle style = null;
            if (null != base.StyleHandle)
            {
                // The style's name and description are kept; without a style, the default name and
                // an empty description are used.
                style = new ImageLabelStyle(styleAsset, base.StyleHandle.Style.DisplayName, base.StyleHandle.Style.Description);
            }
            else
            {
                style = new ImageLabelStyle(styleAsset, Autodesk.Catalyst.Components.Interfaces.Core.Style.DEFAULT_DISPLAYNAME, string.Empty);
            }

            InitializeStyle(style);

            // The active value is written after InitializeStyle, so it is the one the new style
            // keeps.
            style.LockAspectRatio = this.LockAspectRatio;

            style.UpdateDescription();
            return style;
        }

        /// <summary>
        /// StyleUpdated callback. Triggered when the reation to the style is loaded at the opening of the document.
        /// </summary>
        public override void StyleUpdated()
        {
            base.StyleUpdated();

            // recompute circumscribedBounding box size
            if (LockAspectRatio && !IsCircleShape())
            {
                CircumscribedBoundingBox = AnnotationUtility.ComputerSizeUsingAspectRatioFit(AspectRatio, CircumscribedBoundingBox);
            }

            // Graphics are always redrawn, circle or not.
            this.UpdateGraphics(Shape.ImageBlock, UpdateFlags.kGraphics);
        }

        public override void OnStyleUpdate(UpdateStyleFlags flag)
        {
            base.OnStyleUpdate(flag);
        }

        #region IRasterAnnotation Members

        /// <summary>
        /// Get the document which this image belongs to.
        /// </summary>
        Autodesk.Catalyst.Components.Model.Objects.ModelDocument IRasterAnnotation.Document
        {
            get { return base.Document; }
        }

        /// <summary>
        /// Internal use only.
        /// </summary>
        Autodesk.Catalyst.Components.Interfaces.Storage.IStorageProvider IRasterAnnotation._StorageProvider
        {
            get { return base._StorageProvider; }
        }

        #endregion
    }
}
