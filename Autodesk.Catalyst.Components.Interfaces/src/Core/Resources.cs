using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Interfaces.Core
{
	/// <summary>
	/// The resources (the texture images) that a document's objects refer to.
	/// </summary>
	public class Resources : StorageObject, IEnumerable<ResourceImage>
	{
		private StorageObjectHandle<IStorageObject> mOwner;
		private List<StorageObjectHandle<ResourceImage>> mResources = new List<StorageObjectHandle<ResourceImage>>();

		public Resources(IRegisteredTypeActivationContext context)
			: base(context)
		{
		}

		public Resources(IStorageObject owner)
			: base(owner.StorageProvider)
		{
			mOwner = new StorageObjectHandle<IStorageObject>(owner);
		}

		public IStorageObject Owner
		{
			get { return mOwner; }
		}

		internal void Add(ResourceImage resource)
		{
			mResources.Add(resource);
		}

		/// <summary>
		/// Keeps the image among the resources.
		/// </summary>
		public ResourceImage AddImage(Bitmap image)
		{
			return new ResourceImage(this, image);
		}

		/// <summary>
		/// Keeps the image of the file among the resources; it is read when first used.
		/// </summary>
		public ResourceImage AddImage(string fileName)
		{
			return new ResourceImage(this, fileName);
		}

		public IEnumerator<ResourceImage> GetEnumerator()
		{
			return new StorageObjectHandleEnumerator<ResourceImage>(mResources.GetEnumerator());
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public override void Save(IStorageContext context)
		{
			context.CurrentStream.SaveHandle("Owner", mOwner);
			context.CurrentStream.SaveListHandles("Resources", mResources);
		}

		public override void Load(IStorageContext context)
		{
			context.CurrentStream.LoadHandle("Owner", out mOwner);
			context.CurrentStream.LoadListHandles("Resources", out mResources);
		}
	}

	/// <summary>
	/// An image resource of a document: the file it came from and the image itself, read from the
	/// file on first use and stored with the document so it is kept when the file goes. Creating
	/// one adds it to its owner.
	/// </summary>
	public class ResourceImage : StorageObject
	{
		private StorageObjectHandle<Resources> mOwner;
		private string mFilename = string.Empty;
		private Bitmap mImage;

		public ResourceImage(IRegisteredTypeActivationContext context)
			: base(context)
		{
		}

		public ResourceImage(Resources owner, string filename)
			: base(owner._StorageProvider)
		{
			mOwner = owner;
			mFilename = filename ?? string.Empty;
			owner.Add(this);
		}

		public ResourceImage(Resources owner, Bitmap image)
			: base(owner._StorageProvider)
		{
			mOwner = owner;
			mImage = image;
			owner.Add(this);
		}

		public Resources Owner
		{
			get { return mOwner; }
		}

		public string Filename
		{
			get { return mFilename; }
		}

		/// <summary>
		/// The image; null when there is none and the file cannot be read.
		/// </summary>
		public Bitmap Image
		{
			get
			{
				if (mImage == null && mFilename.Length > 0 && File.Exists(mFilename))
				{
					using (Bitmap fromFile = new Bitmap(mFilename))
					{
						mImage = new Bitmap(fromFile);
					}
				}

				return mImage;
			}
			set { mImage = value; }
		}

		public override void Save(IStorageContext context)
		{
			context.CurrentStream.SaveHandle("Owner", mOwner);
			context.CurrentStream.SaveString("Filename", mFilename);
			context.CurrentStream.SaveBitmap("Image", Image);
		}

		public override void Load(IStorageContext context)
		{
			context.CurrentStream.LoadHandle("Owner", out mOwner);
			context.CurrentStream.LoadString("Filename", out mFilename);
			context.CurrentStream.LoadBitmap("Image", out mImage);
		}
	}
}
