using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Display.Graph;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Cloning;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Model.PlugInImplementation;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Model.Graphics;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    /// <summary>
    /// Saved, clonable list of images owned by one component definition, which is also a display
    /// node whose children are the images.
    /// </summary>
    public class Images : StorageObject, IStorageObjectCloneable, IEnumerable<Image>, IDisplayNode
    {
		#region Members

		private StorageObjectHandle<ComponentDefinition> mComponentDefinition;
		private LinkedList<StorageObjectHandle<Image>> mImages;
		private StorageObjectHandle<IStorageObject> mGraphicsCache = null;
		private bool mVisible = false;
		#endregion

		#region Default Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="Images"/> class.
		/// </summary>
		/// <param name="context">The context.</param>
		public Images(IRegisteredTypeActivationContext context) : base(context)
		{
			// The activation constructor leaves the fields null, and Load fills them; until then
			// Add, Remove and enumeration throw.
			mComponentDefinition = null;
			mImages = null;
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="Images"/> class.
		/// </summary>
		/// <param name="componentDefinition">The component definition.</param>
		public Images(ComponentDefinition componentDefinition) : base(componentDefinition._StorageProvider)
		{
			mComponentDefinition = componentDefinition;
			mImages = new LinkedList<StorageObjectHandle<Image>>();
		}

		#endregion
		#region Visible

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="Images"/> is visible.
		/// </summary>
		/// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
		public bool Visible
		{
			get { return mVisible; }
			set 
			{
				mVisible = value;

				// A visibility change asks the factory to refresh the child collection, not just
				// this node.
				TypedPathedObject<IDisplayNode, IDisplayNode> pdn = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
				DisplayNodeGraphicsFactoryUpdateRequest request = new DisplayNodeGraphicsFactoryUpdateRequest(pdn,
				                                                                                               UpdateFlags.
				                                                                                               	ChildCollection);
				pdn.Object.GraphicsFactory.Update(request);
			}
		}
		#endregion
		#region ImageList

		/// <summary>
		/// Gets the image list.
		/// </summary>
		/// <value>The image list.</value>
		[CLSCompliant(false)]
		public LinkedList<StorageObjectHandle<Image>> ImageList
		{
			// The live list is returned; editing it directly skips the graphics attach and detach
			// done by Add and Remove.
			get { return mImages; }
		}

		#endregion
		#region Required implementation access properties

		/// <summary>
		/// Gets the application.
		/// </summary>
		/// <value>The application.</value>
		public Autodesk.Catalyst.Components.Framework.Objects.Application Application
		{
			get { return Document.Application; }
		}

		/// <summary>
		/// Gets the document.
		/// </summary>
		/// <value>The document.</value>
		public ModelDocument Document
		{
			// Throws when no component definition is set.
			get { return ComponentDefinition.Document; }
		}

		/// <summary>
		/// Gets the part.
		/// </summary>
		/// <value>The part.</value>
		public ComponentDefinition ComponentDefinition
		{
			get { return mComponentDefinition; }
		}

		#endregion

		#region IEnumerable<Image> Members

		/// <summary>
		/// Returns an enumerator that iterates through the collection.
		/// </summary>
		/// <returns>
		/// A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection.
		/// </returns>
		[CLSCompliant(false)]
		IEnumerator<Image> IEnumerable<Image>.GetEnumerator()
		{
			StorageObjectHandleEnumerator<Image> enumerator = new StorageObjectHandleEnumerator<Image>(mImages.GetEnumerator());
			return enumerator;
		}

		/// <summary>
		/// Returns an enumerator that iterates through a collection.
		/// </summary>
		/// <returns>
		/// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
		/// </returns>
		[CLSCompliant(false)]
		IEnumerator IEnumerable.GetEnumerator()
		{
			StorageObjectHandleEnumerator<Image> enumerator = new StorageObjectHandleEnumerator<Image>(mImages.GetEnumerator());
			return enumerator;
		}

		#endregion
		#region Add

		/// <summary>
		/// Add the specified image, and participate.
		/// </summary>
		/// <param name="image">The image.</param>
		public void Add(Image image)
		{
			// Duplicates are not checked, so adding the same image twice attaches it twice.
			mImages.AddLast(image);

			// The image is attached under this node so that it is drawn as a child.
			TypedPathedObject<IDisplayNode, IDisplayNode> parent = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
			TypedPathedObject<IDisplayNode, IDisplayNode> child = new TypedPathedObject<IDisplayNode, IDisplayNode>(image);
			DisplayNodeGraphicsFactoryAttachRequest request = new DisplayNodeGraphicsFactoryAttachRequest(parent, child);
			parent.Object.GraphicsFactory.Attach(request);
		}

		#endregion

		#region Add
		/// <summary>
		/// Adds a new image.  Creates a new image based on the resource.
		/// </summary>
		/// <param name="resource">The resource.</param>
		/// <returns>A new image based on the specified resource.</returns>
		[CLSCompliant(false)]
		public virtual Image Add(ResourceImage resource)
		{
			// The new image belongs to this collection's component definition.
			Image newImage = new Image(ComponentDefinition, resource);
            Add(newImage);
            return newImage;
		}
		#endregion

		#region Remove

		/// <summary>
		/// Removes the specified image from this collection of images.
		/// </summary>
		/// <param name="image">The image being removed.</param>
		public virtual void Remove(Image image)
		{
			// Only the first matching entry is removed; an image that is not in the list is still
			// sent a detach request.
			mImages.Remove(image);

			TypedPathedObject<IDisplayNode, IDisplayNode> parent = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
			TypedPathedObject<IDisplayNode, IDisplayNode> child = new TypedPathedObject<IDisplayNode, IDisplayNode>(image);
			DisplayNodeGraphicsFactoryDetachRequest request = new DisplayNodeGraphicsFactoryDetachRequest(parent, child);
			parent.Object.GraphicsFactory.Detach(request);
		}
		#endregion

		#region FireAddEvent
		/// <summary>
		/// Fires the add event.
		/// </summary>
		/// <param name="image">The image being added</param>
		public void FireAddEvent(Image image)
		{
			// Images without a component definition raise no event.
			if (image.ComponentDefinition != null)
			{
				Document doc = image.ComponentDefinition.Document;
				ImagesEventContext context = new ImagesEventContext(doc.Application, image.ComponentDefinition, doc, image);
				PlugIn.gImagesEvents.FireImageAdded(context);
			}
		}
		#endregion

		#region FireRemoveEvent

		/// <summary>
		/// Fires the remove event.
		/// </summary>
		/// <param name="image">The image being removed</param>
		public void FireRemoveEvent(Image image)
		{
			if (image.ComponentDefinition != null)
			{
				Document doc = image.ComponentDefinition.Document;
				ImagesEventContext context = new ImagesEventContext(doc.Application, image.ComponentDefinition, doc, image);
				PlugIn.gImagesEvents.FireImageRemoved(context);
			}
		}
		#endregion

		#region IStorage implementations

		/// <summary>
		/// Saves the object to the storage context.
		/// </summary>
		/// <param name="context">The context of where the object is saved.</param>
		public override void Save(IStorageContext context)
		{
			// The field names here must match the ones Load reads.
			context.CurrentStream.SaveHandle<ComponentDefinition>("ComponentDefinition", mComponentDefinition);
			context.CurrentStream.SaveLinkedListHandles<Image>("Images", mImages);
			context.CurrentStream.SaveHandle<IStorageObject>("GraphicsCache", mGraphicsCache);
			context.CurrentStream.SaveBoolean("Visibility", mVisible);
		}

		//Indentifing the version of this object:
		private enum Version
		{
			/// <summary>
			/// The numbers are the stored object versions; existing values must never change.
			/// </summary>
			_1_0 = 0,
			_1_1 = 1,
			_1_2 = 2
		};

		/// <summary>
		/// Loads the object from the storage context.
		/// </summary>
		/// <param name="context">The context of where the object is loaded.</param>
		public override void Load(IStorageContext context)
		{
			// An unknown version falls through every case and loads nothing.
			Version objectVersion = (Version)context.CurrentObject.StorageObjectVersion;

			switch (objectVersion)
			{
				case Version._1_0:
					{
						// Version 1.0 saved the cache as an object, and only its NodeHandle is
						// kept; visibility keeps its default of false.
						context.CurrentStream.LoadHandle<ComponentDefinition>("ComponentDefinition", out mComponentDefinition);
						context.CurrentStream.LoadLinkedListHandles<Image>("Images", out mImages);
						StorageObject tempObj = null;
						context.CurrentStream.LoadStorageObject<StorageObject>("GraphicsCache", out tempObj);
						DisplayNodeGraphicsCache cache = tempObj as DisplayNodeGraphicsCache;
						if (null != cache)
						{
							mGraphicsCache = cache.NodeHandle;
						}
						else
						{
							mGraphicsCache = null;
						}
					}
					break;
				// Version 1.1 has no visibility field, so images load hidden.
				case Version._1_1:
					{
						context.CurrentStream.LoadHandle<ComponentDefinition>("ComponentDefinition", out mComponentDefinition);
						context.CurrentStream.LoadLinkedListHandles<Image>("Images", out mImages);
						context.CurrentStream.LoadHandle<IStorageObject>("GraphicsCache", out mGraphicsCache);
					}
					break;
				case Version._1_2:
					{
						context.CurrentStream.LoadHandle<ComponentDefinition>("ComponentDefinition", out mComponentDefinition);
						context.CurrentStream.LoadLinkedListHandles<Image>("Images", out mImages);
						context.CurrentStream.LoadHandle<IStorageObject>("GraphicsCache", out mGraphicsCache);
						context.CurrentStream.LoadBoolean("Visibility", out mVisible);
					}
					break;
			}
		}

		#region GraphicsCache

		/// <summary>
		/// Gets or sets the graphics cache.
		/// </summary>
		/// <value>The graphics cache.</value>
		public virtual IStorageObject GraphicsCache
		{
			get
			{
				if (null != mGraphicsCache)
				{
					return mGraphicsCache.Target;
				}
				return null;
			}
			set
			{
				// Setting null clears the handle; setting the current target again keeps the
				// existing handle.
				if (null == value)
				{
					if (null != mGraphicsCache)
					{
						mGraphicsCache = null;
					}
				}
				else
				{
					if (null == mGraphicsCache || mGraphicsCache.Target != value)
					{
						mGraphicsCache = new StorageObjectHandle<IStorageObject>(value);
					}
				}
			}
		}

		#endregion

		#region GraphicsFactory
		/// <summary>
		/// Gets the graphics factory.
		/// </summary>
		/// <value>The graphics factory.</value>
		public virtual IDisplayNodeGraphicsFactory GraphicsFactory
		{
			get { return ImagesGraphicsFactory.Instance; }
		}

		#endregion
		#region IStorageObjectCloneable Members

		/// <summary>
		/// Prepares for cloning.
		/// </summary>
		/// <param name="context">The context.</param>
		public void PrepareForCloning(ClonePreparationContext context)
		{
			// The images are cloned, but cloning stops at the graphics cache, so a copy does not
			// share or copy the cache.
			context.PrepareForCloning(mImages);
			context.SetCutOff(mGraphicsCache);
		}

		/// <summary>
		/// Fixups the post paste of the context.
		/// </summary>
		/// <param name="context">The context.</param>
		public void PostPasteFixup(PasteContainerContext context)
		{
			// The image handles are fixed up after a paste so they point at the pasted copies.
			context.PostPasteFixup(mImages);
		}		
		#endregion
		#endregion

	}
}
