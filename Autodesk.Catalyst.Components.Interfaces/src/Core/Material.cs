/*
 * Holds a document material's colours, amounts, texture images and texture settings. It is owned
 * by a Materials collection through a storage handle. Save writes every field under a fixed key.
 * Load reads the same keys back and reads the newer fields only when the stored type version
 * includes them, so older data keeps those fields at their initial values. IsSimilar compares the
 * appearance values and leaves out the owner and the internal name. The base class gets
 * texture-cache capability.
 */
using System.Drawing;

using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Interfaces.Core
{
	/// <summary>
	/// A plain material of a document: colours, opacity, shine and its texture images. The
	/// renderer keeps its texture cache in it.
	/// </summary>
	public class Material : RenderCacheContainer
	{
		/// <summary>
		/// The handle converts implicitly to and from Materials, which the Owner getter and the
		/// owner constructor depend on. The same holds for the texture handles.
		/// </summary>
		private StorageObjectHandle<Materials> mOwner;
		private string mInternalName = string.Empty;
		/// <summary>
		/// These initial values are used by a new material, and by fields that older stored data
		/// does not contain. For example, data stored before the Decal version loads with mDecal
		/// false, and data stored before TextureAddress loads with Wrap.
		/// </summary>
		private Color mAmbientColor = Color.Gray;
		private Color mDiffuseColor = Color.Gray;
		private Color mSpecularColor = Color.Black;
		private Color mEmissiveColor = Color.Black;
		private double mOpacity = 1.0;
		private double mGlossiness;
		private double mRefraction;
		private double mBumpAmount;
		private StorageObjectHandle<ResourceImage> mDiffuseTexture;
		private StorageObjectHandle<ResourceImage> mBumpTexture;
		private Matrix3d mTextureMatrix = Matrix3d.Identity;
		private TextureAddress mTextureAddress = TextureAddress.Wrap;
		private bool mDecal;

		/// <summary>
		/// Leaves the owner unset; Load fills it from the stored handle.
		/// </summary>
		public Material(IRegisteredTypeActivationContext context)
			: base(context, RenderCacheContainerCapabilities.TextureCache)
		{
		}

		/// <summary>
		/// The owner must be non-null, since its storage provider is passed to the base class.
		/// </summary>
		public Material(Materials owner)
			: base(owner._StorageProvider, RenderCacheContainerCapabilities.TextureCache)
		{
			mOwner = owner;
		}

		public Materials Owner
		{
			get { return mOwner; }
		}

		public string InternalName
		{
			get { return mInternalName; }
			set { mInternalName = value; }
		}

		public Color AmbientColor
		{
			get { return mAmbientColor; }
			set { mAmbientColor = value; }
		}

		public Color DiffuseColor
		{
			get { return mDiffuseColor; }
			set { mDiffuseColor = value; }
		}

		public Color SpecularColor
		{
			get { return mSpecularColor; }
			set { mSpecularColor = value; }
		}

		public Color EmissiveColor
		{
			get { return mEmissiveColor; }
			set { mEmissiveColor = value; }
		}

		/// <summary>
		/// 1 is opaque, 0 fully transparent.
		/// </summary>
		public double Opacity
		{
			get { return mOpacity; }
			set { mOpacity = value; }
		}

		public double Glossiness
		{
			get { return mGlossiness; }
			set { mGlossiness = value; }
		}

		public double Refraction
		{
			get { return mRefraction; }
			set { mRefraction = value; }
		}

		public double BumpAmount
		{
			get { return mBumpAmount; }
			set { mBumpAmount = value; }
		}

		public ResourceImage DiffuseTexture
		{
			get { return mDiffuseTexture; }
			set { mDiffuseTexture = value; }
		}

		public ResourceImage BumpTexture
		{
			get { return mBumpTexture; }
			set { mBumpTexture = value; }
		}

		public Matrix3d TextureMatrix
		{
			get { return mTextureMatrix; }
			set { mTextureMatrix = value; }
		}

		public TextureAddress TextureAddress
		{
			get { return mTextureAddress; }
			set { mTextureAddress = value; }
		}

		/// <summary>
		/// A decal texture is laid over the colours instead of replacing them.
		/// </summary>
		public bool Decal
		{
			get { return mDecal; }
			set { mDecal = value; }
		}

		/// <summary>
		/// Two materials are similar when every colour, amount, texture setting and texture image
		/// is the same; the internal name does not count.
		/// </summary>
		public bool IsSimilar(Material other)
		{
			// The same instance is similar to itself even if it holds NaN, which the == checks
			// below would otherwise reject.
			if (ReferenceEquals(this, other))
			{
				return true;
			}

			// Colours are compared with ToArgb, so a named colour and an unnamed one with the same
			// channels, such as Color.Gray and Color.FromArgb(Color.Gray.ToArgb()), count as
			// equal. Texture images must be the same objects, not just hold equal content.
			return other != null
				&& mAmbientColor.ToArgb() == other.mAmbientColor.ToArgb()
				&& mDiffuseColor.ToArgb() == other.mDiffuseColor.ToArgb()
				&& mSpecularColor.ToArgb() == other.mSpecularColor.ToArgb()
				&& mEmissiveColor.ToArgb() == other.mEmissiveColor.ToArgb()
				&& mOpacity == other.mOpacity
				&& mGlossiness == other.mGlossiness
				&& mRefraction == other.mRefraction
				&& mBumpAmount == other.mBumpAmount
				&& mTextureAddress == other.mTextureAddress
				&& mDecal == other.mDecal
				&& mTextureMatrix.Equals(other.mTextureMatrix)
				&& ReferenceEquals(DiffuseTexture, other.DiffuseTexture)
				&& ReferenceEquals(BumpTexture, other.BumpTexture);
		}

		public override void Save(IStorageContext context)
		{
			// Every field is written, including the versioned ones, and under the keys that Load
			// reads.
			context.CurrentStream.SaveHandle("Owner", mOwner);
			context.CurrentStream.SaveString("InternalName", mInternalName);
			context.CurrentStream.SaveColor("AmbientColor", mAmbientColor);
			context.CurrentStream.SaveColor("DiffuseColor", mDiffuseColor);
			context.CurrentStream.SaveColor("SpecularColor", mSpecularColor);
			context.CurrentStream.SaveColor("EmissiveColor", mEmissiveColor);
			context.CurrentStream.SaveDouble("Opacity", mOpacity);
			context.CurrentStream.SaveDouble("Glossiness", mGlossiness);
			context.CurrentStream.SaveDouble("Refraction", mRefraction);
			context.CurrentStream.SaveDouble("BumpAmount", mBumpAmount);
			context.CurrentStream.SaveHandle("DiffuseTexture", mDiffuseTexture);
			context.CurrentStream.SaveHandle("BumpTexture", mBumpTexture);
			context.CurrentStream.SaveMatrix3d("TextureMatrix", mTextureMatrix);
			context.CurrentStream.SaveInt32("TextureAddress", (int)mTextureAddress);
			context.CurrentStream.SaveBoolean("Decal", mDecal);
		}

		/// <summary>
		/// Each version adds one field to the ones before it: the texture matrix, (reference
		/// counting, which keeps no data here), the texture address, the decal flag.
		/// </summary>
		public override void Load(IStorageContext context)
		{
			// The stored version of this object decides which of the later fields can be read.
			PlugIn.Globals.RegisteredTypeVersions.Material version = (PlugIn.Globals.RegisteredTypeVersions.Material)context.CurrentObject.StorageObjectVersion;
			context.CurrentStream.LoadHandle("Owner", out mOwner);
			context.CurrentStream.LoadString("InternalName", out mInternalName);
			context.CurrentStream.LoadColor("AmbientColor", out mAmbientColor);
			context.CurrentStream.LoadColor("DiffuseColor", out mDiffuseColor);
			context.CurrentStream.LoadColor("SpecularColor", out mSpecularColor);
			context.CurrentStream.LoadColor("EmissiveColor", out mEmissiveColor);
			context.CurrentStream.LoadDouble("Opacity", out mOpacity);
			context.CurrentStream.LoadDouble("Glossiness", out mGlossiness);
			context.CurrentStream.LoadDouble("Refraction", out mRefraction);
			context.CurrentStream.LoadDouble("BumpAmount", out mBumpAmount);
			context.CurrentStream.LoadHandle("DiffuseTexture", out mDiffuseTexture);
			context.CurrentStream.LoadHandle("BumpTexture", out mBumpTexture);
			// Each check is "at least this version", so newer data reads every field that older
			// versions had.
			if (version >= PlugIn.Globals.RegisteredTypeVersions.Material.TextureMatrix)
			{
				context.CurrentStream.LoadMatrix3d("TextureMatrix", out mTextureMatrix);
			}

			if (version >= PlugIn.Globals.RegisteredTypeVersions.Material.TextureAddress)
			{
				int address;
				context.CurrentStream.LoadInt32("TextureAddress", out address);
				// The stored integer is cast to TextureAddress without any range check.
				mTextureAddress = (TextureAddress)address;
			}

			if (version >= PlugIn.Globals.RegisteredTypeVersions.Material.Decal)
			{
				context.CurrentStream.LoadBoolean("Decal", out mDecal);
			}
		}
	}
}
