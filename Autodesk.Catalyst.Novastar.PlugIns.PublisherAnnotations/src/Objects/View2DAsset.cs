using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.Providers.Views;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Objects
{
	/// <summary>
	/// View assets used for annotations.  View assets are defined by a view data model and the path
	/// to its file.  The asset keeps track of the instances that depend on it.
	/// </summary>
	public class View2DAsset : AnnotationAsset
	{
		#region private variables

		/// <summary>
		/// The path to the view file.
		/// </summary>
		internal string mFileName;
		Catalyst.Components.Interfaces.Storage.StorageObjectHandle<ViewDataModel> mModel;
		List<StorageObject> mDependants;

		#endregion

		#region constructors

		/// <summary>
		/// Constructs a new blank 2D view asset.
		/// </summary>
		/// <param name="context">The registered type activation context.</param>
		public View2DAsset(IRegisteredTypeActivationContext context)
			: base(context)
		{
			// do nothing
		}

		/// <summary>
		/// Constructs a new filled 2D view asset.
		/// </summary>
		/// <param name="owner">The document that the asset will be placed within.</param>
		/// <param name="model">The view model, representing the file and annotated data.</param>
		/// <param name="key">The key that is being used for this asset within the document.</param>
		/// <param name="filePath">The path to the file location.</param>
		public View2DAsset(Catalyst.Components.Framework.Objects.Document owner, ViewDataModel model, string key, string filePath)
			: base(owner, model.Name, model.Name, key)
		{
			mModel = new Catalyst.Components.Interfaces.Storage.StorageObjectHandle<ViewDataModel>(model);
			mDependants = new List<StorageObject>();
			mFileName = filePath;
		}

		#endregion

		#region Assets

		/// <summary>
		/// Gets the number of instances assigned to thish 2d view.
		/// </summary>
		public override int InstanceCount
		{
			get 
			{
				// The blank constructor leaves the dependant list null until Load runs, so the
				// count reports zero instead of throwing.
				if (mDependants == null)
					return 0;

				return mDependants.Count;
			}
		}

		/// <summary>
		/// Gets the key that uniquely defines this annotation 
		/// for the document.  This key will be used to store
		/// an asset if the annotation model is added to the document.
		/// </summary>
		public override string Key
		{
			get
			{
				// The key is built once and cached. If the model or its block is missing at that
				// moment, "ERROR" is cached and never rebuilt, because the key is no longer empty.
				if (String.IsNullOrEmpty(mKey))
				{
					if (this.Model == null || this.Model.Block == null)
						mKey = "ERROR";
					else
						mKey = ViewBlockData.BuildKeyString(Model.FilePath, Model.Block.Name);
				}

				return mKey;
			}
			set
			{
				mKey = value;
			}
		}

		/// <summary>
		/// Returns the file storage status of this model.
		/// </summary>
		/// <param name="info">The info to check for storage of the model.</param>
		/// <returns>The storage status.</returns>
		public override StorageStatus GetStorageStatus(FileInfo info)
		{
			// Requires a model to be set; a null handle here throws.
			return mModel.Target.GetStorageStatus(info);
		}

		/// <summary>
		/// Access to the ViewModel provided to this asset.
		/// </summary>
		public ViewDataModel Model
		{
			get
			{
				if (mModel != null)
					return mModel.Target;
				return null;
			}
			set
			{
				// Assigning null clears the handle, so the getter then returns null.
				mModel = value == null ? null : new Catalyst.Components.Interfaces.Storage.StorageObjectHandle<ViewDataModel>(value);
			}
		}

		/// <summary>
		/// Returns all dependants of the given type T.
		/// </summary>
		/// <typeparam name="T">The instance object in which to search.</typeparam>
		/// <returns>An array of elements.</returns>
		public T[] GetDependants<T>() where T : class
		{
			List<T> retval = new List<T>();

			// Only dependants of type T are kept, and the result is a new array, so changing it
			// does not change the tracked list.
			foreach (StorageObject obj in mDependants)
				if (obj is T)
					retval.Add(obj as T);

			return retval.ToArray();
		}

		public string FileName
		{
			get { return mFileName; }
		}

		public override void AddInstance(StorageObject data)
		{
			// Adding the same object twice keeps a single entry, so InstanceCount counts distinct
			// instances.
			if (!mDependants.Contains(data))
				mDependants.Add(data);
		}

		public override void RemoveInstance(StorageObject data)
		{
			// Removing an object that is not tracked does nothing.
			if (mDependants.Contains(data))
				mDependants.Remove(data);
		}

		#endregion

		#region Persistence

		public override void Save(IStorageContext context)
		{
			// The base state is written inside a scope named after AnnotationAsset, and every Load
			// branch reads it back inside the same scope, so the name must match on both sides.
			context.CurrentStream.PushBase(typeof(AnnotationAsset).Name);
			base.Save(context);
			context.CurrentStream.PopBase();

			// The field order and names here must stay in step with the version 3 branch of Load.
			context.CurrentStream.SaveHandle<ViewDataModel>("Model", mModel);
			context.CurrentStream.SaveString("FileName", mFileName);
			context.CurrentStream.SaveList<StorageObject>("Dependants", mDependants);
		}

		public override void Load(IStorageContext context)
		{
			ulong version = context.CurrentObject.StorageObjectVersion;

			// Version 0 stored no file name, so FileName stays null for such assets; instance
			// tracking starts empty.
			if (0 == version)
			{
				context.CurrentStream.PushBase(typeof(AnnotationAsset).Name);
				base.Load(context);
				context.CurrentStream.PopBase();

				context.CurrentStream.LoadHandle<ViewDataModel>("Model", out mModel);
				mDependants = new List<StorageObject>();
			}
			else if (1 == version)
			{
                context.CurrentStream.PushBase(typeof(AnnotationAsset).Name);
                base.Load(context);
                context.CurrentStream.PopBase();

				context.CurrentStream.LoadHandle<ViewDataModel>("Model", out mModel);
				context.CurrentStream.LoadString("FileName", out mFileName);
                mDependants = new List<StorageObject>();
			}
			else if (2 == version)
			{
				context.CurrentStream.PushBase(typeof(AnnotationAsset).Name);
				base.Load(context);
				context.CurrentStream.PopBase();

				context.CurrentStream.LoadHandle<ViewDataModel>("Model", out mModel);
				context.CurrentStream.LoadString("FileName", out mFileName);
				List<StorageObjectHandle<StorageObject>> dependants;
				context.CurrentStream.LoadListHandles<StorageObject>("Dependants", out dependants);
                mDependants = new List<StorageObject>();
				
				foreach (StorageObjectHandle<StorageObject> dependant in dependants)
                	mDependants.Add(dependant.Target);
			}
			else if (3 == version)
			{
				context.CurrentStream.PushBase(typeof(AnnotationAsset).Name);
				base.Load(context);
				context.CurrentStream.PopBase();

				context.CurrentStream.LoadHandle<ViewDataModel>("Model", out mModel);
				context.CurrentStream.LoadString("FileName", out mFileName);
				context.CurrentStream.LoadList<StorageObject>("Dependants", out mDependants);
			}
		}

		#endregion
	}
}
