/*
 * Places a texture image at a 3D position on a shape and can carry a separate SketchBookData byte
 * payload. All references are held as storage handles so the object can be saved and loaded.
 * Position lives in a position trait, which the trait dictionary exposes. When a trait has
 * finished changing, the object asks its graphics factory to update, flagging the transform as
 * dirty when the position changed. Save writes the base data inside a "StorageObjectIdentified"
 * scope and then the named fields. Load switches on the stored version, 0 to 5, each with its own
 * field layout. The texture is moved into and out of the deleted state together with the block.
 */
using Autodesk.Catalyst.Components.Annotations.Traits;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Graph;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Profiles.Objects;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    public class ImageBlock
        : StorageObjectIdentified,
          IDisplayNode, ITraitOwner
    {
        /// <summary>
        /// Creates the block in the shape's storage provider. Because mTraits is set here, the
        /// Traits getter does not take its lazy branch for blocks built this way.
        /// </summary>
        public ImageBlock(Shape shape, Point3d position)
            : base(shape._StorageProvider)
        {
            mShape = shape;
            mTraits = new TraitDictionary(this);
            mPositionTrait = new CalloutTraits.PositionTrait(this, position);
        }
        /// <summary>
        /// Activation constructor; all fields stay unset until Load reads them from the stream.
        /// </summary>
        public ImageBlock(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public Texture Texture
        {
            get
            {
                return mTexture;
            }
        }

        /// <summary>
        /// Checks the data itself rather than mHasSbp: it is false when there is no holder, the
        /// handle does not resolve, or the array is null or has zero length.
        /// </summary>
        public bool HaseSketchBookData
        {
            get
            {
                return mSbpData != null && mSbpData.Target != null && mSbpData.Target.Data != null && mSbpData.Target.Data.Length > 0;
            }
        }

        /// <summary>
        /// Delegates to the shape's target, so it needs mShape to be set and resolvable.
        /// </summary>
        public Profile Profile
        {
            get
            {
                return mShape.Target.Profile;
            }
            set
            {
                mShape.Target.Profile = value;
            }
        }

        public Point3d Position
        {
            get
            {
                return mPositionTrait.ActiveValue;
            }
            set
            {
                mPositionTrait.ActiveValue = value;
            }
        }

        /// <summary>
        /// Stores the texture through the handle field's implicit conversion from Texture.
        /// </summary>
        internal void SetImage(Texture texture)
        {
            mTexture = texture;
        }

        internal Texture GetTexture()
        {
            // Returns null when there is no handle; otherwise converts the handle back to a
            // Texture.
            return mTexture == null ? null : (Texture)mTexture;
        }

        internal Shape Shape
        {
            get
            {
                return mShape;
            }
        }

        /// <summary>
        /// Unlike HaseSketchBookData, this returns the stored array even when it is empty.
        /// </summary>
        public byte[] GetSketchBookData()
        {
            if (mSbpData == null || mSbpData.Target == null)
                return null;
            return mSbpData.Target.Data;
        }

        /// <summary>
        /// Creates the data holder on the first call, in this block's storage provider. For
        /// example, new byte[0] leaves mHasSbp false but still stores the empty array.
        /// </summary>
        public void SetSketchBookData(byte[] data)
        {
            if (mSbpData == null)
            {
                mSbpData = new SketchBookData(_StorageProvider);
            }
            mHasSbp = data != null && data.Length > 0;
            mSbpData.Target.Data = data;
        }

		/// <summary>
		/// When the block leaves the deleted state, its texture is returned to Default along with
		/// it.
		/// </summary>
		protected override void _StorageStateChangedFromDeleted()
		{
			base._StorageStateChangedFromDeleted();
            if (mTexture != null)
                ((Texture)mTexture)._StorageChangeState(StorageObjectStates.Default);
		}

		/// <summary>
		/// Marks the texture deleted together with the block.
		/// </summary>
		protected override void _StorageStateChangedToDeleted()
		{
			base._StorageStateChangedToDeleted();
            if (mTexture != null)
                ((Texture)mTexture)._StorageChangeState(StorageObjectStates.Deleted);
		}

		/// <summary>
		/// Field names and order match the version 5 branch of Load.
		/// </summary>
		public override void Save(IStorageContext context)
		{
			context.CurrentStream.PushBase("StorageObjectIdentified");
			base.Save(context);
			context.CurrentStream.PopBase();
			context.CurrentStream.SaveHandle ("Texture", mTexture);
            context.CurrentStream.SaveHandle ("Shape", mShape);
			context.CurrentStream.SaveHandle ("GraphicsCache", mGraphicsCache);
            context.CurrentStream.SaveTrait("PositionTrait", mPositionTrait);
            context.CurrentStream.SaveBoolean("HasSbp", mHasSbp);
            context.CurrentStream.SaveHandle("SketchBookData", mSbpData);
		}

		public override void Load(IStorageContext context)
		{
			// Versions above 5 match no branch, so nothing is read.
			ulong storageObjectVersion = context.CurrentObject.StorageObjectVersion;
			if ( storageObjectVersion <= 5L && storageObjectVersion >= 0L )
			{
				switch((int)storageObjectVersion)
				{
					// Version 0 has no base data, so a new identifier is acquired. The position is
					// a raw point, wrapped here in a new trait. The graphics cache is stored as a
					// full object, and its NodeHandle is kept only when it is a
					// DisplayNodeGraphicsCache.
					case 0:
					{
						AcquireIdentifier();
						Texture texture = null;
						context.CurrentStream.LoadStorageObject<Texture> ("Texture", out texture);
						mTexture = texture;
						Point3d origin = Point3d.kOrigin;
						context.CurrentStream.LoadPoint3d ("Position", out origin);
						context.CurrentStream.LoadHandle<Shape> ("Shape", out mShape);
						StorageObject storageObject = null;
						context.CurrentStream.LoadStorageObject<StorageObject> ("GraphicsCache", out storageObject);
						DisplayNodeGraphicsCache displayNodeGraphicsCache = storageObject as DisplayNodeGraphicsCache;
						if (displayNodeGraphicsCache != null)
							mGraphicsCache = displayNodeGraphicsCache.NodeHandle;
						else
							mGraphicsCache = null;
						mPositionTrait = new CalloutTraits.PositionTrait(this, origin);
						break;
					}
					case 1:
					{
						break;
					}
					// Same as version 0, except that the graphics cache is stored as a handle.
					case 2:
					{
						AcquireIdentifier();
						Texture texture2 = null;
						context.CurrentStream.LoadStorageObject<Texture> ("Texture", out texture2);
						mTexture = texture2;
						Point3d origin2 = Point3d.kOrigin;
						context.CurrentStream.LoadPoint3d ("Position", out origin2);
						context.CurrentStream.LoadHandle<Shape> ("Shape", out mShape);
						context.CurrentStream.LoadHandle<IStorageObject> ("GraphicsCache", out mGraphicsCache);
						mPositionTrait = new CalloutTraits.PositionTrait(this, origin2);
						break;
					}
					// From this version on, base data is read inside its own scope and the
					// position is stored as a trait.
					case 3:
					{
						context.CurrentStream.PushBase("StorageObjectIdentified");
						base.Load(context);
						context.CurrentStream.PopBase();
						Texture texture3 = null;
						context.CurrentStream.LoadStorageObject<Texture> ("Texture", out texture3);
						mTexture = texture3;
						context.CurrentStream.LoadHandle<Shape> ("Shape", out mShape);
						context.CurrentStream.LoadHandle<IStorageObject> ("GraphicsCache", out mGraphicsCache);
						context.CurrentStream.LoadTrait<CalloutTraits.PositionTrait> ("PositionTrait", out mPositionTrait);
						break;
					}
					// Adds the sketch-book flag and handle; the texture is still stored as a full
					// object.
					case 4:
					{
                        context.CurrentStream.PushBase("StorageObjectIdentified");
						base.Load(context);
						context.CurrentStream.PopBase();
						Texture texture4 = null;
						context.CurrentStream.LoadStorageObject<Texture> ("Texture", out texture4);
						mTexture = texture4;
						context.CurrentStream.LoadHandle<Shape> ("Shape", out mShape);
						context.CurrentStream.LoadHandle<IStorageObject> ("GraphicsCache", out mGraphicsCache);
						context.CurrentStream.LoadTrait<CalloutTraits.PositionTrait> ("PositionTrait", out mPositionTrait);
						context.CurrentStream.LoadBoolean("HasSbp", out mHasSbp);
						context.CurrentStream.LoadHandle<SketchBookData>("SketchBookData", out mSbpData);
						break;
					}
					// Reads every reference as a handle, mirroring Save.
					case 5:
					{
						context.CurrentStream.PushBase("StorageObjectIdentified");
						base.Load(context);
						context.CurrentStream.PopBase();
						context.CurrentStream.LoadHandle ("Texture", out mTexture);
						context.CurrentStream.LoadHandle ("Shape", out mShape);
						context.CurrentStream.LoadHandle ("GraphicsCache", out mGraphicsCache);
						context.CurrentStream.LoadTrait ("PositionTrait", out mPositionTrait);
						context.CurrentStream.LoadBoolean("HasSbp", out mHasSbp);
						context.CurrentStream.LoadHandle ("SketchBookData", out mSbpData);
						break;
					}
				}
			}
		}
        /// <summary>
        /// Looked up anew on each access for this owner.
        /// </summary>
        public virtual TraitSystem TraitSystem
		{
			get
			{
				return TraitSystem.GetTraitSystem(this);
			}
		}

		/// <summary>
		/// Built on first access when absent, for example after the activation constructor and
		/// Load. At that point the position trait is added if it exists.
		/// </summary>
		public virtual TraitDictionary Traits
		{
			get
			{
				if (mTraits == null)
				{
					mTraits = new TraitDictionary(this);
					if ( mPositionTrait != null)
						mTraits.Add(mPositionTrait);
				}
				return mTraits;
			}
		}

		/// <summary>
		/// Reacts only to notifications sent after a change. A position-trait change requests a
		/// transform update; any other trait sends the request with no flags. The request goes
		/// through GraphicsFactory.
		/// </summary>
		public virtual void OnTraitChanged(TraitChangedContext context)
		{
			if (context.Timing == ValueChangedTiming.After)
			{
				var updateFlags = UpdateFlags.None;
				if(mPositionTrait != null && context.Trait.Type==mPositionTrait.Type)
				{
					updateFlags = updateFlags | UpdateFlags.TransformDirty;
				}
				var typedNode = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
				var request = new DisplayNodeGraphicsFactoryUpdateRequest(typedNode, updateFlags);
				typedNode.Object.GraphicsFactory.Update(request);
			}
		}

		/// <summary>
		/// Every block shares the same singleton factory.
		/// </summary>
		public IDisplayNodeGraphicsFactory GraphicsFactory
		{
			get
			{
				return Graphics.ImageBlock.Instance;
			}
		}

		/// <summary>
		/// Returns null when there is no handle. Setting null clears the handle. A new handle is
		/// made only when the value differs from the current target, so assigning the same object
		/// keeps the existing handle.
		/// </summary>
		public virtual IStorageObject GraphicsCache
		{
			get
			{
				return (mGraphicsCache == null ? null : mGraphicsCache.Target);
			}
			set
			{
				if(value == null)
				{
					if(mGraphicsCache != null)
						mGraphicsCache = null;
				}
				else if(mGraphicsCache == null || mGraphicsCache.Target != value)
				{
					mGraphicsCache = new StorageObjectHandle<IStorageObject>(value);
				}
			}
		}

		protected StorageObjectHandle<Shape> mShape;
		StorageObjectHandle<Texture> mTexture;
		StorageObjectHandle<IStorageObject> mGraphicsCache;
		CalloutTraits.PositionTrait mPositionTrait;
		TraitDictionary mTraits;
        /// <summary>
        /// Persisted flag, set only by SetSketchBookData and by Load for versions 4 and 5.
        /// </summary>
        private bool mHasSbp;
        StorageObjectHandle<SketchBookData> mSbpData;
    }
}
