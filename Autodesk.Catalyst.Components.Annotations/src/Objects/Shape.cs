using System;
using System.Drawing;
using Autodesk.Catalyst.Components.Annotations.Graphics;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Profiles.Objects;
using Autodesk.Catalyst.Components.Shapes;
using Autodesk.Catalyst.Components.Shapes.Objects.Arrows;
using Annotation = Autodesk.Catalyst.Components.Model.Objects.Annotation;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    /// <summary>
    /// The outline of an annotation (a callout, label, detail view or arrow) and what it holds: a
    /// text block or an image block. The outline is a profile that the ShapeService builds for the
    /// shape chosen by its Guid, centred on the annotation's position. Fitted to the text, the
    /// text box is the inscribed box and the outline is built round it; otherwise the outline
    /// fills the circumscribed box and the text wraps inside the inscribed one.
    /// </summary>
    public class Shape : StorageObjectIdentified, IDisplayNode, ITraitOwner
    {
        /// <summary>
        /// The smallest circumscribed box a shape is given.
        /// </summary>
        public static readonly Size MINSIZE = new Size(20, 10);

        private StorageObjectHandle<Annotation> mAnnotation;
        private ShapeType mShapeType;
        private Point3d mPosition = Point3d.kOrigin;
        private Profile mProfile;
        private StorageObjectHandle<TextBlock> mTextBlock;
        private StorageObjectHandle<ImageBlock> mImageBlock;
        private StorageObjectHandle<IStorageObject> mGraphicsCache;

        public Shape(Annotation annotation, Point3d position, ShapeType shapeType)
            : base(annotation._StorageProvider)
        {
            mAnnotation = annotation;
            mPosition = position;
            ShapeType = shapeType;
        }

        public Shape(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// The annotation the shape outlines.
        /// </summary>
        public Annotation Annotation
        {
            get { return mAnnotation == null ? null : mAnnotation.Target; }
        }

        /// <summary>
        /// What the shape holds; a text or image block is made the first time it is asked for.
        /// </summary>
        public ShapeType ShapeType
        {
            get { return mShapeType; }
            set
            {
                mShapeType = value;
                if ((value & ShapeType.kUseTextBlock) != 0 && TextBlock == null)
                {
                    mTextBlock = new TextBlock(this, mPosition, Size.Empty);
                }
                if ((value & ShapeType.kUseImageBlock) != 0 && ImageBlock == null)
                {
                    mImageBlock = new ImageBlock(this, mPosition);
                }
            }
        }

        public TextBlock TextBlock
        {
            get { return mTextBlock == null ? null : mTextBlock.Target; }
        }

        public ImageBlock ImageBlock
        {
            get { return mImageBlock == null ? null : mImageBlock.Target; }
        }

        /// <summary>
        /// Where the shape stands; its text and image blocks move with it.
        /// </summary>
        public Point3d Position
        {
            get { return mPosition; }
            set
            {
                mPosition = value;
                if (TextBlock != null)
                    TextBlock.Position = value;
                if (ImageBlock != null)
                    ImageBlock.Position = value;
            }
        }

        public Profile Profile
        {
            get { return mProfile; }
            set { mProfile = value; }
        }

        /// <summary>
        /// True when the outline keeps its width to height ratio (a circle).
        /// </summary>
        public bool KeepRatio
        {
            get { return mProfile != null && mProfile.KeepRatio; }
        }

        /// <summary>
        /// Puts the text in the text block; fitted, the outline is rebuilt round it.
        /// </summary>
        public void SetText(string rtfString, bool autoFit, Guid shapeGuid)
        {
            if (TextBlock == null)
                ShapeType |= ShapeType.kUseTextBlock;
            TextBlock.Message = rtfString;
            if (autoFit)
            {
                UpdateShape(Size.Empty, true, shapeGuid);
            }
        }

        public void SetImage(Texture texture)
        {
            if (ImageBlock == null)
                ShapeType |= ShapeType.kUseImageBlock;
            ImageBlock.SetImage(texture);
        }

        /// <summary>
        /// The text wraps inside this box.
        /// </summary>
        public void UpdateEnvelop(Size envelope)
        {
            if (TextBlock != null)
                TextBlock.Envelope = envelope;
        }

        public void SetTextBlockPosition(Point2d position2d)
        {
            if (TextBlock != null)
                TextBlock.Position2d = position2d;
        }

        /// <summary>
        /// Rebuilds the outline: fitted, round the text (the size is not used); otherwise filling
        /// the given circumscribed box.
        /// </summary>
        public void UpdateShape(Size size, bool autoFit, Guid shapeGuid)
        {
            if (autoFit && TextBlock != null)
            {
                Size textSize = TextBlock.Size;
                UpdateSize(new Size(Math.Max(textSize.Width, MINSIZE.Width), Math.Max(textSize.Height, MINSIZE.Height)), false, shapeGuid);
                var callout = Annotation as Callout;
                if (callout != null)
                {
                    callout.CircumscribedBoundingBox = mProfile.CircumscribedBoundingBox;
                    callout.InscribedBoundingBox = mProfile.InscribedBoundingBox;
                }
                var label = Annotation as Label;
                if (label != null)
                {
                    label.CircumscribedBoundingBox = mProfile.CircumscribedBoundingBox;
                    label.InscribedBoundingBox = mProfile.InscribedBoundingBox;
                }
            }
            else
            {
                UpdateSize(size, true, shapeGuid);
            }
        }

        /// <summary>
        /// Rebuilds the outline so that the given box is its circumscribed box, or its inscribed
        /// box; the text wraps inside the inscribed box.
        /// </summary>
        public void UpdateSize(Size size, bool circumscribed, Guid shapeGuid)
        {
            Size otherSize;
            Profile profile = ShapeService.CreateShape(size, out otherSize, shapeGuid, circumscribed, _StorageProvider);
            SetProfile(profile);
            UpdateEnvelop(mProfile.InscribedBoundingBox);
        }

        /// <summary>
        /// Rebuilds the outline of a linear arrow.
        /// </summary>
        public void UpdateShape(ShapeInfo shapeInfo, bool autoFit, Guid shapeGuid)
        {
            SetProfile(ShapeService.CreateShape(shapeInfo, shapeGuid, _StorageProvider));
        }

        /// <summary>
        /// Rebuilds the outline of a circular arrow.
        /// </summary>
        public void UpdateShape(CircularArrowInfo shapeInfo, bool autoFit, Guid shapeGuid)
        {
            SetProfile(ShapeService.CreateShape(shapeInfo, shapeGuid, _StorageProvider));
        }

        private void SetProfile(Profile profile)
        {
            if (mProfile != null && mProfile != profile)
            {
                mProfile._StorageChangeState(StorageObjectStates.Deleted);
            }
            mProfile = profile;
        }

        private static ShapeService ShapeService
        {
            get
            {
                return Application.ApplicationInstance.ServiceManager.GetService(ShapeService.gShapeServiceType) as ShapeService;
            }
        }

        #region IDisplayNode

        public IStorageObject GraphicsCache
        {
            get { return mGraphicsCache == null ? null : mGraphicsCache.Target; }
            set
            {
                if (value == null)
                    mGraphicsCache = null;
                else if (mGraphicsCache == null || mGraphicsCache.Target != value)
                    mGraphicsCache = new StorageObjectHandle<IStorageObject>(value);
            }
        }

        public IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get { return ShapeGraphicsFactory.Instance; }
        }

        #endregion

        #region ITraitOwner

        private TraitDictionary mTraits;

        public TraitSystem TraitSystem
        {
            get { return TraitSystem.GetTraitSystem(this); }
        }

        /// <summary>
        /// The shape holds no traits of its own; it is the owner the detail views ask about.
        /// </summary>
        public TraitDictionary Traits
        {
            get { return mTraits ?? (mTraits = new TraitDictionary(this)); }
        }

        public void OnTraitChanged(TraitChangedContext context)
        {
        }

        #endregion

        #region IStorageObject

        protected override void _StorageStateChangedToDeleted()
        {
            base._StorageStateChangedToDeleted();
            if (TextBlock != null)
                TextBlock._StorageChangeState(StorageObjectStates.Deleted);
            if (ImageBlock != null)
                ImageBlock._StorageChangeState(StorageObjectStates.Deleted);
        }

        protected override void _StorageStateChangedFromDeleted()
        {
            base._StorageStateChangedFromDeleted();
            if (TextBlock != null)
                TextBlock._StorageChangeState(StorageObjectStates.None);
            if (ImageBlock != null)
                ImageBlock._StorageChangeState(StorageObjectStates.None);
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Save(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.SaveHandle("Annotation", mAnnotation);
            context.CurrentStream.SaveInt32("ShapeType", (int)mShapeType);
            context.CurrentStream.SavePoint3d("Position", mPosition);
            context.CurrentStream.SaveStorageObject("Profile", mProfile);
            context.CurrentStream.SaveHandle("TextBlock", mTextBlock);
            context.CurrentStream.SaveHandle("ImageBlock", mImageBlock);
            context.CurrentStream.SaveHandle("GraphicsCache", mGraphicsCache);
        }

        public override void Load(IStorageContext context)
        {
            int shapeType;
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Load(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.LoadHandle("Annotation", out mAnnotation);
            context.CurrentStream.LoadInt32("ShapeType", out shapeType);
            mShapeType = (ShapeType)shapeType;
            context.CurrentStream.LoadPoint3d("Position", out mPosition);
            context.CurrentStream.LoadStorageObject("Profile", out mProfile);
            context.CurrentStream.LoadHandle("TextBlock", out mTextBlock);
            context.CurrentStream.LoadHandle("ImageBlock", out mImageBlock);
            context.CurrentStream.LoadHandle("GraphicsCache", out mGraphicsCache);
        }

        #endregion
    }
}
