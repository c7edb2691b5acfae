using System;

using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Interfaces.Core
{
	/// <summary>
	/// A material of the material library, known by its asset definition in a library. Its asset
	/// instance is the native asset while one is loaded (IntPtr.Zero otherwise); the renderer
	/// keeps its protein cache in it.
	/// </summary>
	public class ProteinMaterial : RenderCacheContainer
	{
		private StorageObjectHandle<ProteinMaterials> mOwner;
		private string mAssetDefinitionName = string.Empty;
		private string mLibraryName = string.Empty;
		private string mGenericName = string.Empty;
		private byte[] mProteinBlob;
		private IntPtr mAssetInstance = IntPtr.Zero;

		public ProteinMaterial(IRegisteredTypeActivationContext context)
			: base(context, RenderCacheContainerCapabilities.ProteinCache)
		{
		}

		public ProteinMaterial(ProteinMaterials owner, string assetDefinitionName, string libraryName)
			: base(owner._StorageProvider, RenderCacheContainerCapabilities.ProteinCache)
		{
			mOwner = owner;
			mAssetDefinitionName = assetDefinitionName ?? string.Empty;
			mLibraryName = libraryName ?? string.Empty;
		}

		public ProteinMaterials Owner
		{
			get { return mOwner; }
		}

		public string AssetDefinitionName
		{
			get { return mAssetDefinitionName; }
			set { mAssetDefinitionName = value; }
		}

		public string LibraryName
		{
			get { return mLibraryName; }
			set { mLibraryName = value; }
		}

		/// <summary>
		/// The name of the generic material the asset derives from.
		/// </summary>
		public string GenericName
		{
			get { return mGenericName; }
			set { mGenericName = value; }
		}

		/// <summary>
		/// The asset's data as the material library writes it.
		/// </summary>
		public byte[] ProteinBlob
		{
			get { return mProteinBlob; }
			set { mProteinBlob = value; }
		}

		public IntPtr AssetInstance
		{
			get { return mAssetInstance; }
			set { mAssetInstance = value; }
		}

		/// <summary>
		/// Two materials are similar when they name the same asset of the same library with the
		/// same generic material; the names compare ordinally.
		/// </summary>
		public bool IsSimilar(ProteinMaterial other)
		{
			return AreSimilar(this, other);
		}

		public static bool AreSimilar(ProteinMaterial first, ProteinMaterial second)
		{
			if (ReferenceEquals(first, second))
			{
				return true;
			}

			if (first == null || second == null)
			{
				return false;
			}

			return first.mAssetDefinitionName == second.mAssetDefinitionName
				&& first.mLibraryName == second.mLibraryName
				&& first.mGenericName == second.mGenericName;
		}

		public override void Save(IStorageContext context)
		{
			context.CurrentStream.SaveHandle("Owner", mOwner);
			context.CurrentStream.SaveString("AssetDefinitionName", mAssetDefinitionName);
			context.CurrentStream.SaveString("LibraryName", mLibraryName);
			context.CurrentStream.SaveByteArray("ProteinBlob", mProteinBlob);
			context.CurrentStream.SaveString("GenericName", mGenericName);
		}

		/// <summary>
		/// Initial files hold the names only, ProteinBlob adds the asset data, PropertyOverride the
		/// generic name.
		/// </summary>
		public override void Load(IStorageContext context)
		{
			PlugIn.Globals.RegisteredTypeVersions.ProteinMaterial version = (PlugIn.Globals.RegisteredTypeVersions.ProteinMaterial)context.CurrentObject.StorageObjectVersion;
			context.CurrentStream.LoadHandle("Owner", out mOwner);
			context.CurrentStream.LoadString("AssetDefinitionName", out mAssetDefinitionName);
			context.CurrentStream.LoadString("LibraryName", out mLibraryName);
			if (version >= PlugIn.Globals.RegisteredTypeVersions.ProteinMaterial.ProteinBlob)
			{
				context.CurrentStream.LoadByteArray("ProteinBlob", out mProteinBlob);
			}

			if (version >= PlugIn.Globals.RegisteredTypeVersions.ProteinMaterial.PropertyOverride)
			{
				context.CurrentStream.LoadString("GenericName", out mGenericName);
			}
		}
	}
}
